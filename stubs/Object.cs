// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour and ScriptableObject:
// destroyed objects compare equal to null, Instantiate clones as Unity's serializer does, Destroy takes
// effect at the end of the frame, and the lifecycle messages are sent through EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName;
        public virtual string name { get => objName; set => objName = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => IsNull(this) ? "null" : $"{name} ({GetType().Name})";

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
            => (T)Cloner.Clone(original, t => t.SetParent(parent, worldPositionStays));
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Cloner.Clone(original, t => { t.position = position; t.rotation = rotation; });
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)Cloner.Clone(original, t => { t.SetParent(parent, false); t.position = position; t.rotation = rotation; });

        /// <summary>Takes effect at the end of the frame (or after t seconds).</summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (IsNull(obj)) return;
            if (t > 0) EngineLoop.DestroyLater(obj, t); else EngineLoop.pendingDestroy.Add(obj);
        }
        public static T[] FindObjectsOfType<T>() where T : Object =>
            EngineLoop.SceneComponents().OfType<T>().Where(c => !(c is Component comp) || comp.gameObject.activeInHierarchy).ToArray();
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type t)
        {
            var so = (ScriptableObject)Activator.CreateInstance(t);
            so.name = "";
            Cloner.FillDefaults(so);
            return so;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        /// <summary>Prefab assets live outside any scene: no lifecycle, not found by Find.</summary>
        internal bool isAsset;
        internal int sceneId;
        /// <summary>
        /// Any string is accepted here, while Unity throws when a tag that is not defined in its
        /// Tags and Layers settings is assigned.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        /// <summary>A bare object for clones: no components, not yet a root.</summary>
        internal GameObject(int scene) { sceneId = scene; }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isAsset = EngineLoop.creatingAssets;
            sceneId = EngineLoop.sceneId;
            components = components.Length > 0 && components[0] == typeof(RectTransform) ? components : components.Prepend(typeof(Transform)).ToArray();
            foreach (var t in components) AddComponent(t);
            if (!isAsset) EngineLoop.AddRoot(this);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => !destroyed && activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => !isAsset && !destroyed;

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            if (!InScene || EngineLoop.loadingScene) return;
            if (!was && activeInHierarchy) EngineLoop.Activate(this);
            else if (was && !activeInHierarchy) EngineLoop.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            var c = (Component)Activator.CreateInstance(t);
            c.go = this;
            components.Add(c);
            Cloner.FillDefaults(c);
            if (c is MonoBehaviour mb && InScene) EngineLoop.Register(mb);
            return c;
        }
        /// <summary>
        /// On a destroyed GameObject this gives default instead of throwing
        /// MissingReferenceException as Unity does, while GetComponents below still returns the
        /// destroyed object's components.
        /// </summary>
        public T GetComponent<T>() => destroyed ? default : components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => transform.GetComponentInChildren<T>();

        public static GameObject Find(string name)
        {
            foreach (var root in EngineLoop.roots.ToArray())
            {
                var t = name.Contains('/') ? (root.name == name.Split('/')[0] ? root.transform.Find(name.Substring(name.IndexOf('/') + 1)) : null)
                    : root.transform.Self().Concat(root.transform.Descendants()).FirstOrDefault(x => x.name == name && x.gameObject.activeInHierarchy);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            EngineLoop.roots.SelectMany(r => r.transform.Self().Concat(r.transform.Descendants()))
                .Select(t => t.gameObject).Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public bool CompareTag(string t) => go.tag == t;
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour mb && go.InScene && go.activeInHierarchy && mb.awoken)
                {
                    if (value && !mb.enabledSent) { mb.enabledSent = true; EngineLoop.Send(mb, "OnEnable"); EngineLoop.QueueStart(mb); }
                    else if (!value && mb.enabledSent) { mb.enabledSent = false; EngineLoop.Send(mb, "OnDisable"); }
                }
            }
        }
        public bool isActiveAndEnabled => enabled && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, startQueued, enabledSent;
        internal int order;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine);
        }
        public void StopAllCoroutines() => EngineLoop.StopCoroutines(this);
        /// <summary>
        /// An empty body: Unity cancels this behaviour's pending Invoke calls, but here nothing is
        /// cancelled.
        /// </summary>
        public void CancelInvoke() { }
        public static void print(object message) => Debug.Log(message);
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } }
}

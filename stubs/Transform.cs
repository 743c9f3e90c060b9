// Stand-in for UnityEngine.Transform and RectTransform: a hierarchy of local position, rotation and
// scale, with world values composed through the parents. RectTransform keeps anchoredPosition and
// sizeDelta as plain values (no layout engine).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        internal IEnumerable<Transform> Self() { yield return this; }
        internal IEnumerable<Transform> Descendants() => children.SelectMany(c => c.Self().Concat(c.Descendants()));

        public void SetParent(Transform p) => SetParent(p, true);
        internal void SetParentRaw(Transform p) { parentT = p; p.children.Add(this); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentT != null) parentT.children.Remove(this);
            else EngineLoop.roots.Remove(gameObject);
            parentT = p;
            if (p != null) p.children.Add(this);
            else if (gameObject.InScene) EngineLoop.roots.Add(gameObject);
            if (worldPositionStays) { position = pos; rotation = rot; SetLossyScale(scale); }
            if (gameObject.InScene && !EngineLoop.loadingScene)
            {
                if (!wasActive && gameObject.activeInHierarchy) EngineLoop.Activate(gameObject);
                else if (wasActive && !gameObject.activeInHierarchy) EngineLoop.Deactivate(gameObject);
            }
        }

        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
        void SetLossyScale(Vector3 s)
        {
            var ps = parentT == null ? Vector3.one : parentT.lossyScale;
            localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public void Translate(Vector3 v) => Translate(v, Space.Self);
        public void Translate(Vector3 v, Space space) => position += space == Space.Self ? rotation * v : v;

        /// <summary>Path of child names separated by '/'; inactive children are found too.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        /// <summary>
        /// Self is returned even when its GameObject is inactive; Unity's GetComponentInChildren
        /// without includeInactive skips an inactive self too.
        /// </summary>
        internal T GetComponentInChildren<T>() =>
            Self().Concat(Descendants()).Where(t => t == this || t.gameObject.activeInHierarchy)
                .Select(t => t.gameObject.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// Maps straight onto localPosition, ignoring anchors and pivot; in Unity anchoredPosition
        /// is measured from the anchor reference point, so the two differ unless anchors and pivot
        /// line up.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        /// <summary>
        /// Centred on sizeDelta alone; Unity's rect also grows with the parent size when anchorMin
        /// and anchorMax differ, and follows the pivot.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}

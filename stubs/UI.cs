// Stand-in for UnityEngine.Events (UnityEvent with persistent calls the host wires like the inspector,
// and runtime listeners), UnityEngine.EventSystems (pointer and drag interfaces, what the pointer is
// over) and UnityEngine.UI (Text, Image, Button, Toggle, Dropdown with its item list, InputField,
// ContentSizeFitter). No layout and no drawing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>An inspector-wired call: method on target, with a fixed argument (text or object) or the event's own.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public string argument;
        public Object objectArgument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        /// <summary>Host wiring, as the inspector does: argument is text parsed to the method's parameter type, or an Object.</summary>
        public void AddPersistentListener(Object target, string method, object argument = null) =>
            persistentCalls.Add(new PersistentCall { target = target, methodName = method, argument = argument is Object ? null : argument?.ToString(), objectArgument = argument as Object });

        protected void InvokePersistent(object[] dynamicArgs)
        {
            foreach (var pc in persistentCalls.ToList())
            {
                if (!pc.target) continue;
                var methods = pc.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(m => m.Name == pc.methodName).ToList();
                bool fixedArg = pc.argument != null || pc.objectArgument;
                var m = methods.FirstOrDefault(x => x.GetParameters().Length == (fixedArg ? 1 : dynamicArgs.Length))
                        ?? methods.FirstOrDefault(x => x.GetParameters().Length == 0);
                if (m == null) { Debug.LogError($"Missing method {pc.methodName} on {pc.target}"); continue; }
                var ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null
                    : fixedArg ? new[] { pc.objectArgument ? pc.objectArgument : Parse(pc.argument, ps[0].ParameterType) }
                    : dynamicArgs;
                try { m.Invoke(pc.target, args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }

        static object Parse(string text, Type t) =>
            t == typeof(string) ? text : t.IsEnum ? Enum.Parse(t, text) : Convert.ChangeType(text, t, System.Globalization.CultureInfo.InvariantCulture);

        protected static void Run(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction a) => listeners.Add(a);
        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (var l in listeners.ToList()) Run(() => l());
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) => listeners.Add(a);
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (var l in listeners.ToList()) Run(() => l(arg0));
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction<T0, T1>> listeners = new List<UnityAction<T0, T1>>();
        public void AddListener(UnityAction<T0, T1> a) => listeners.Add(a);
        public void Invoke(T0 arg0, T1 arg1)
        {
            InvokePersistent(new object[] { arg0, arg1 });
            foreach (var l in listeners.ToList()) Run(() => l(arg0, arg1));
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped here; Unity keeps it for the event's input module
        /// and selected object.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }
    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
    public struct RaycastResult { public GameObject gameObject; }

    public class EventSystem : MonoBehaviour
    {
        /// <summary>
        /// Starts as an instance that belongs to no scene, so it is not null by default; Unity's
        /// current is the enabled EventSystem and is null when there is none.
        /// </summary>
        public static EventSystem current { get; set; } = new EventSystem();
        /// <summary>The UI object the host's pointer is over, or null over the world.</summary>
        public GameObject pointerOver;
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // Ignores eventData.position and gives at most the object the host set; Unity's
            // RaycastAll asks every raycaster at that position and can return many sorted hits.
            if (pointerOver && pointerOver.activeInHierarchy) raycastResults.Add(new RaycastResult { gameObject = pointerOver });
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
    public class ContentSizeFitter : MonoBehaviour { }

    public class Selectable : MonoBehaviour { public bool interactable = true; }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>
        /// Any pointer button clicks here; Unity's Button reacts only to the left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { if (interactable && isActiveAndEnabled) onClick.Invoke(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public bool isOn
        {
            get => m_IsOn;
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
        public void OnPointerClick(PointerEventData eventData) { if (interactable && isActiveAndEnabled) isOn = !isOn; }
    }

    /// <summary>
    /// Setting text raises nothing here, unlike Unity's InputField, which invokes onValueChanged.
    /// </summary>
    public class InputField : Selectable { public string text = ""; }

    public class Dropdown : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public Sprite image;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
        }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        /// <summary>Inactive child holding an item with a Toggle whose label is itemText.</summary>
        public RectTransform template;
        public Text captionText;
        public Text itemText;
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;
        public DropdownEvent onValueChanged = new DropdownEvent();
        GameObject list;

        public List<OptionData> options { get => m_Options; set { m_Options = value; RefreshShownValue(); } }
        public int value
        {
            get => m_Value;
            set
            {
                int v = Math.Max(0, Math.Min(value, m_Options.Count - 1));
                if (v == m_Value) return;
                m_Value = v;
                RefreshShownValue();
                onValueChanged.Invoke(v);
            }
        }
        public void RefreshShownValue() { if (captionText) captionText.text = m_Value < m_Options.Count ? m_Options[m_Value].text : ""; }

        /// <summary>
        /// A second click hides the list here; Unity's Dropdown click only shows it, and the list
        /// is closed through the blocker Unity creates.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { if (!interactable) return; if (list) Hide(); else Show(); }

        /// <summary>Makes the list ("Dropdown List") with one item per option, cloned from the template's item.</summary>
        public void Show()
        {
            if (list || !template) return;
            list = Instantiate(template.gameObject, transform);
            list.name = "Dropdown List";
            var itemTemplate = list.transform.Descendants().First(t => t.GetComponent<Toggle>() != null);
            var labelInList = itemText ? list.transform.Find(RelativePath(template, itemText.transform)) : null;
            string labelPath = labelInList ? RelativePath(itemTemplate, labelInList) : null;
            for (int i = 0; i < m_Options.Count; i++)
            {
                // Items get no listener on their Toggle, so clicking one neither sets value nor
                // hides the list, unlike Unity, which selects that option.
                var item = Instantiate(itemTemplate.gameObject, itemTemplate.parent);
                item.name = $"Item {i}: {m_Options[i].text}";
                var label = labelPath == null ? null : item.transform.Find(labelPath)?.GetComponent<Text>();
                if (label) label.text = m_Options[i].text;
            }
            itemTemplate.gameObject.SetActive(false);
            list.SetActive(true);
        }
        /// <summary>
        /// Destroys the list at once; Unity fades it out and destroys it after a short delay.
        /// </summary>
        public void Hide() { if (list) Destroy(list); list = null; }

        static string RelativePath(Transform from, Transform to)
        {
            var parts = new List<string>();
            for (var t = to; t != null && t != from; t = t.parent) parts.Insert(0, t.name);
            return string.Join("/", parts);
        }
    }
}

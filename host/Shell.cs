/*
 * Drives the game from typed commands. Execute splits a line into a command and its arguments,
 * acts on the scene, and advances the engine through EngineLoop.RunFrame with a fixed 1/30 s step.
 * Objects are addressed by slash paths that Find resolves from the scene roots. Pointer commands
 * set the hovered object and the mouse position, then call handler methods by reflection. The
 * pressed and dragging fields carry a press across later mouse commands, so a move becomes a drag
 * and a release ends it. tree and show print objects and their fields through Fields and Format.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The typed commands that stand in for the player's mouse and keyboard (see README): each command
/// acts, then runs one frame; "wait" runs frames of 1/30 s.
/// </summary>
public class Shell
{
    public const float FrameTime = 1f / 30f;
    readonly Action<string> output;

    public Shell(Action<string> output) { this.output = output; }

    public static void Frames(int n) { for (int i = 0; i < n; i++) EngineLoop.RunFrame(FrameTime); }
    /// <summary>
    /// Rounds to the nearest whole frame count. 1 s runs 30 frames and 0.1 s runs 3, while 0.01 s
    /// gives 0 frames and negative times run none.
    /// </summary>
    public static void Wait(float seconds) => Frames((int)Math.Round(seconds / FrameTime));

    /// <summary>
    /// Object by '/'-separated names from a scene root; inactive objects are found too. "name#N" is the
    /// N-th (from 0) of several objects of that name under one parent.
    /// </summary>
    public static GameObject Find(string path)
    {
        var level = EngineLoop.Roots.Select(r => r.transform).ToList();
        Transform found = null;
        foreach (var part in path.Trim('/').Split('/'))
        {
            int hash = part.LastIndexOf('#');
            // A suffix counts as an index only when '#' is not the first character. "Item#2" picks
            // the third Item, while "#2" is matched as a whole name. A trailing '#' with nothing
            // after it is dropped and means index 0.
            int n = hash > 0 && int.TryParse(part.Substring(hash + 1), out var i) ? i : 0;
            var name = hash > 0 && part.Substring(hash + 1).All(char.IsDigit) ? part.Substring(0, hash) : part;
            // Names must match exactly and are searched one level at a time. The first part that
            // is not found makes Find return null instead of throwing.
            found = level.Where(t => t.name == name).Skip(n).FirstOrDefault();
            if (found == null) return null;
            // Enumerating a Transform yields its direct children, which become the level searched
            // for the next part.
            level = found.Cast<Transform>().ToList();
        }
        return found?.gameObject;
    }

    /// <summary>
    /// Printed paths carry no "#N" suffix, so with duplicate names, passing a printed path back to
    /// Find reaches the first match.
    /// </summary>
    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    /// <summary>Runs one command line; false on quit.</summary>
    public bool Execute(string line)
    {
        line = line.Trim();
        if (line == "" || line.StartsWith("#")) return true;
        var cmd = line.Split(' ', 2)[0];
        // rest is everything after the first space, trimmed. args splits rest on spaces and drops
        // empty entries.
        var rest = line.Length > cmd.Length ? line.Substring(cmd.Length + 1).Trim() : "";
        var args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Missing arguments, unparsable numbers and missing objects all end up as one "error:"
        // line, and the shell carries on. Only out-of-memory is allowed to escape.
        try
        {
            switch (cmd)
            {
                case "quit": return false;
                case "scene": EngineLoop.LoadSceneNow(rest); Frames(1); break;
                case "wait": Wait(Num(args[0])); break;
                case "tree": Tree(rest); break;
                case "show": Show(rest); break;
                // Sends down, up and click in that order. The up ends the press at once, so a
                // click never starts a drag.
                case "click": Pointer(rest, true, "OnPointerDown", "OnPointerUp", "OnPointerClick"); break;
                case "enter": Pointer(rest, true, "OnPointerEnter"); break;
                // exit and release leave the hovered object and the mouse position unchanged.
                case "exit": Pointer(rest, false, "OnPointerExit"); break;
                case "press": Pointer(rest, true, "OnPointerDown"); break;
                case "release": Pointer(rest, false, "OnPointerUp"); break;
                // The last two arguments are world x and y, and everything before them is rejoined
                // as the path, so the path may contain single spaces. Example: "drag Canvas/a b 1
                // 2" targets "Canvas/a b".
                case "drag": Drag(string.Join(" ", args.Take(args.Length - 2)), Num(args[^2]), Num(args[^1])); break;
                case "mouse": Move(Num(args[0]), Num(args[1])); Frames(1); break;
                // Any word other than "down" releases the button.
                case "button": Input.SetMouseButton(int.Parse(args[0]), args[1] == "down"); Frames(1); break;
                case "axis":
                    // Names starting with Joystick go to every Joystick found.
                    // "JoystickHorizontal" sets Horizontal, and any other Joystick name sets
                    // Vertical.
                    if (args[0].StartsWith("Joystick"))
                        foreach (var j in UnityEngine.Object.FindObjectsOfType<Joystick>())
                            if (args[0] == "JoystickHorizontal") j.Horizontal = Num(args[1]); else j.Vertical = Num(args[1]);
                    else Input.SetAxis(args[0], Num(args[1]));
                    Frames(1);
                    break;
                // The last argument is the option index, and everything before it is the path.
                case "pick": Need(string.Join(" ", args.Take(args.Length - 1))).GetComponent<Dropdown>().value = int.Parse(args[^1]); Frames(1); break;
                // The path is the first argument only, and the text is the rest of the line.
                // Example: "type Canvas/Name hello world" enters "hello world".
                case "type": Need(args[0]).GetComponent<InputField>().text = rest.Substring(args[0].Length).Trim(); Frames(1); break;
                default: output($"unknown command: {cmd}"); break;
            }
        }
        catch (Exception e) when (!(e is OutOfMemoryException))
        {
            output($"error: {e.Message}");
        }
        return true;
    }

    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static GameObject Need(string path) => Find(path) ?? throw new ArgumentException($"no object at {path}");

    /// <summary>Moves the pointer to a world point (off any UI).</summary>
    public static void Mouse(float x, float y)
    {
        // Converts the world point to screen coordinates with the main camera and clears the
        // hovered object, so the pointer is no longer over any UI.
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
        EventSystem.current.pointerOver = null;
    }

    /// <summary>
    /// The object the current press started on, and whether that press has already become a drag.
    /// </summary>
    GameObject pressed;
    bool dragging;

    /// <summary>Sends pointer events to the object, or the nearest parent that handles them, as the EventSystem does.</summary>
    void Pointer(string path, bool over, params string[] events)
    {
        var go = Need(path);
        if (over)
        {
            EventSystem.current.pointerOver = go;
            Input.mousePosition = go.transform.position;
        }
        foreach (var e in events) Send(go, e);
        // A down records the press and resets the drag flag. An up in the same call releases it
        // straight away.
        if (events.Contains("OnPointerDown")) { pressed = go; dragging = false; }
        if (events.Contains("OnPointerUp")) Release();
        Frames(1);
    }

    /// <summary>The pointer moving while pressed drags what it was pressed on.</summary>
    void Move(float x, float y)
    {
        Mouse(x, y);
        if (pressed == null) return;
        // OnBeginDrag is sent only on the first move after a press, and every move sends OnDrag.
        if (!dragging) { Send(pressed, "OnBeginDrag"); dragging = true; }
        Send(pressed, "OnDrag");
    }

    void Release()
    {
        // OnEndDrag is sent only if a drag began, so a press and release with no move sends none.
        if (dragging && pressed != null) Send(pressed, "OnEndDrag");
        pressed = null;
        dragging = false;
    }

    static void Send(GameObject go, string method)
    {
        var data = new PointerEventData(EventSystem.current) { position = Input.mousePosition };
        // Walks up from the object and stops at the first level that has any component with a
        // public method of that name taking PointerEventData. Every such component at that level
        // gets the call, and levels above it get nothing. An exception thrown inside a handler is
        // logged and does not stop the remaining handlers.
        for (var t = go.transform; t != null; t = t.parent)
        {
            var handlers = t.gameObject.GetComponents<MonoBehaviour>().Where(m => m.GetType().GetMethod(method, new[] { typeof(PointerEventData) }) != null).ToList();
            if (handlers.Count == 0) continue;
            foreach (var h in handlers)
                try { h.GetType().GetMethod(method, new[] { typeof(PointerEventData) }).Invoke(h, new object[] { data }); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return;
        }
    }

    /// <summary>Press on the object, move the pointer to the world point (drag), release.</summary>
    void Drag(string path, float x, float y)
    {
        // Press, one move (begin drag and drag), two frames, then release without moving the
        // mouse, so the up arrives at the drop point. This runs four frames in total.
        Pointer(path, true, "OnPointerDown");
        Move(x, y);
        Frames(2);
        Pointer(path, false, "OnPointerUp");
    }

    void Tree(string path)
    {
        // An empty path prints every scene root together with all of its descendants.
        var roots = path == "" ? EngineLoop.Roots.ToList() : new[] { Need(path) }.ToList();
        foreach (var r in roots) TreeLine(r.transform);
    }

    void TreeLine(Transform t)
    {
        var go = t.gameObject;
        // Skip(1) drops the first component, which in Unity is the object's Transform.
        var comps = string.Join(", ", go.GetComponents<Component>().Skip(1).Select(c => c.GetType().Name));
        output($"{PathOf(t)} [{(go.activeSelf ? "on" : "off")}] tag={go.tag} pos={t.position} {{{comps}}}");
        foreach (Transform c in t) TreeLine(c);
    }

    void Show(string rest)
    {
        var go = Find(rest);
        string compName = null;
        // The whole argument is tried as a path first. Only when no object is found there is the
        // last word taken as a component type name. Example: "show Canvas/Button Image" prints
        // only the Image component.
        if (go == null && rest.Contains(' '))
        {
            compName = rest.Substring(rest.LastIndexOf(' ') + 1);
            go = Need(rest.Substring(0, rest.LastIndexOf(' ')));
        }
        if (go == null) throw new ArgumentException($"no object at {rest}");
        output($"{PathOf(go.transform)} active={go.activeSelf} tag={go.tag} layer={go.layer}");
        foreach (var c in go.GetComponents<Component>().Where(c => compName == null || c.GetType().Name == compName))
        {
            output($"[{c.GetType().Name}]");
            foreach (var (name, value) in Fields(c)) output($"  {name} = {Format(value, 0)}");
        }
    }

    /// <summary>Serialized fields (public or [SerializeField]) and the stand-in's readable state.</summary>
    public static (string, object)[] Fields(object o)
    {
        var list = new System.Collections.Generic.List<(string, object)>();
        // Walks from the object's type up to object, using DeclaredOnly so each field is listed
        // once at the level that declares it. Names containing '<' are skipped, which leaves out
        // the hidden fields behind auto-properties.
        for (var t = o.GetType(); t != null && t != typeof(object); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.Name.Contains('<')) list.Add((f.Name, f.GetValue(o)));
        // Engine state that is not held in fields is appended after the fields for these known
        // types.
        if (o is Transform tr) { list.Add(("position", tr.position)); list.Add(("localEulerAngles", tr.localEulerAngles)); }
        if (o is Animator a) { list.Add(("currentState", a.currentState)); list.Add(("normalizedTime", a.GetCurrentAnimatorStateInfo(0).normalizedTime)); }
        if (o is Spine.Unity.SkeletonRenderer sr) list.Add(("skeleton", sr.skeleton));
        if (o is Renderer r) list.Add(("propertyBlock", r.propertyBlock));
        if (o is AudioSource s) list.Add(("isPlaying", s.isPlaying));
        if (o is ParticleSystem p) list.Add(("isPlaying", p.isPlaying));
        if (o is Toggle tg) list.Add(("isOn", tg.isOn));
        if (o is Dropdown d) { list.Add(("value", d.value)); list.Add(("options", d.options)); }
        return list.ToArray();
    }

    public static string Format(object v, int depth)
    {
        switch (v)
        {
            case null: return "null";
            // Unity's overloaded bool test makes a destroyed object print "null".
            case UnityEngine.Object o: return o ? o.name : "null";
            case string s: return "\"" + s + "\"";
            // At most three decimals with no trailing zeros: 0.12345 prints "0.123" and 2 prints
            // "2".
            case float f: return f.ToString("0.###", CultureInfo.InvariantCulture);
            case Spine.Skeleton sk: return $"{{skin={sk.skinName}, color={sk.color}, slots=[{string.Join(", ", sk.slots.Select(x => x.name + ":" + x.color))}]}}";
            case MaterialPropertyBlock mb: return $"{{_FillColor={mb.GetColor("_FillColor")}, _FillPhase={Format(mb.GetFloat("_FillPhase"), 0)}}}";
            // Past depth 6 a list prints only its count, and an object prints "{...}" below. This
            // keeps self-referencing data from recursing forever.
            case IList l: return depth > 6 ? $"[{l.Count} items]" : "[" + string.Join(", ", l.Cast<object>().Select(x => Format(x, depth + 1))) + "]";
        }
        var t = v.GetType();
        // Primitives, enums and UnityEngine structs such as Vector3 print through their own
        // formatting. Any other object recurses through Fields.
        if (t.IsPrimitive || t.IsEnum || t.IsValueType && t.Namespace == "UnityEngine") return Convert.ToString(v, CultureInfo.InvariantCulture);
        if (depth > 6) return "{...}";
        return "{" + string.Join(", ", Fields(v).Select(f => f.Item1 + "=" + Format(f.Item2, depth + 1))) + "}";
    }
}

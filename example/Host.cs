// The host's commands: wait, click, drag, key, set, scene, spawn, screen and quit (see the README).
// Each command acts inside the current frame; the end of the frame (scene loads, destroys) follows.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>Forgets everything, then builds the scene (Start holds GlobalSetting).</summary>
    public static void Start(string scene)
    {
        Engine.Reset();
        Prefab.ResolveType(typeof(GlobalSetting).Name); // the game's classes are then found by name
        Engine.LoadSceneNow(scene);
    }

    /// <summary>Runs one command; false when the host should stop.</summary>
    public static bool Run(string line, TextWriter output)
    {
        // The line is split on runs of spaces and tabs, so no argument can hold a space; only set
        // joins its remaining words back with single spaces, so "set Title Text hello   world"
        // sets "hello world".
        string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        // This is empty when a command has no arguments; rest[0] then throws
        // IndexOutOfRangeException, and the catch below reports it as an error line.
        string[] rest = words.Skip(1).ToArray();
        try
        {
            switch (words[0])
            {
                // The invariant culture reads "wait 0.5" as half a second on any locale; at 0.02 s
                // a frame that runs 25 frames.
                case "wait": Engine.RunSeconds(float.Parse(rest[0], System.Globalization.CultureInfo.InvariantCulture)); break;
                case "click": Click(rest, output); break;
                case "drag": Drag(Need(rest[0]), Need(rest[1])); break;
                case "key": Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), rest[0])); break;
                case "set": Set(rest[0], rest[1], string.Join(" ", rest.Skip(2))); break;
                case "scene": SceneManager.LoadScene(rest[0], rest.Length > 1 && rest[1] == "additive" ? LoadSceneMode.Additive : LoadSceneMode.Single); break;
                // The new object is named after the last part of the Resources path, so "spawn
                // Prefab/MsgBox" gives MsgBox; with no slash, LastIndexOf gives -1 and the whole
                // path is kept.
                case "spawn": UnityEngine.Object.Instantiate(Resources.Load<GameObject>(rest[0])).name = rest[0].Substring(rest[0].LastIndexOf('/') + 1); break;
                case "screen": output.Write(Screen()); break;
                case "quit": return false;
                default: output.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e)
        {
            // Methods reached through reflection, as by click with a method name or set on a
            // property, wrap the game's exception in TargetInvocationException; its inner message
            // is printed instead.
            output.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException.Message : e.Message));
        }
        // This runs even after an error, so scene loads and due destroys queued by the command
        // take effect before the next command is read.
        Engine.EndOfFrame();
        return !Engine.QuitRequested;
    }

    static GameObject Need(string path)
    {
        // Only active objects count: a bare name is searched depth-first from the active roots,
        // and a path is looked up under the root with its first name.
        GameObject go = Engine.Find(path, false);
        if (go == null) throw new ArgumentException("no active object at " + path);
        return go;
    }

    /// <summary>Pointer down and up handlers, then the Button's listeners; or, with a method
    /// name, that public method of the object's components (but for GlobalSetting's orders).</summary>
    static void Click(string[] rest, TextWriter output)
    {
        GameObject go = Need(rest[0]);
        if (rest.Length > 1)
        {
            if (go.GetComponent<GlobalSetting>() != null && (rest[1] == "newOrder" || rest[1] == "renewOrder"))
            {
                output.WriteLine("refused: an order is recorded only from the store's answer");
                return;
            }
            // Engine.Invoke takes the first public method with this name and argument count,
            // trying the components and then the GameObject, and converts each text argument to
            // its parameter type; "click Panel Open 2" looks for an Open with one argument.
            if (!Engine.Invoke(go, rest[1], rest.Skip(2).ToArray())) output.WriteLine("no method " + rest[1] + " with " + (rest.Length - 2) + " arguments on " + rest[0]);
            return;
        }
        PointerEventData e = new PointerEventData { position = go.transform.position };
        IPointerDownHandler[] downs = go.GetComponents<IPointerDownHandler>();
        IPointerUpHandler[] ups = go.GetComponents<IPointerUpHandler>();
        // The handlers and the Button are collected before any handler runs. The Button's enabled
        // and interactable flags are read only after the down and up handlers, so a handler that
        // turns them off stops onClick.
        Button button = go.GetComponent<Button>();
        foreach (IPointerDownHandler h in downs) h.OnPointerDown(e);
        foreach (IPointerUpHandler h in ups) h.OnPointerUp(e);
        if (button != null && button.enabled && button.interactable) button.onClick.Invoke();
        // A Button that is disabled or not interactable still counts as something to press, so no
        // message is written although nothing ran.
        if (downs.Length + ups.Length == 0 && button == null) output.WriteLine("nothing to press at " + rest[0]);
    }

    static void Drag(GameObject item, GameObject target)
    {
        PointerEventData e = new PointerEventData { position = target.transform.position };
        foreach (IBeginDragHandler h in item.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(e);
        foreach (IDragHandler h in item.GetComponents<IDragHandler>()) h.OnDrag(e);
        foreach (IDropHandler h in target.GetComponents<IDropHandler>()) h.OnDrop(e);
        foreach (IEndDragHandler h in item.GetComponents<IEndDragHandler>()) h.OnEndDrag(e);
    }

    /// <summary>Sets a public field or property of one of the object's components, as the
    /// editor's inspector does.</summary>
    static void Set(string path, string member, string value)
    {
        GameObject go = Engine.Find(path, true);
        if (go == null) throw new ArgumentException("no object at " + path);
        foreach (Component c in go.GetComponents<Component>())
        {
            // Components are tried in order, and on each a public field comes before a property;
            // the first match is written, so a member of the same name on a later component is
            // never reached.
            FieldInfo f = c.GetType().GetField(member);
            if (f != null) { f.SetValue(c, Engine.ConvertText(value, f.FieldType)); return; }
            PropertyInfo p = c.GetType().GetProperty(member);
            if (p != null && p.CanWrite) { p.SetValue(c, Engine.ConvertText(value, p.PropertyType)); return; }
        }
        throw new ArgumentException("no field " + member + " on " + path);
    }

    /// <summary>Every active object by path, with its text, art, button, options and alpha.</summary>
    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject root in Engine.Roots) Describe(root, root.name, sb);
        return sb.ToString();
    }

    /// <summary>A text as shown: without its rich-text tags.</summary>
    public static string Plain(string text) { return Regex.Replace(text, "</?(color|size|b|i)(=[^>]*)?>", ""); }

    static void Describe(GameObject go, string path, StringBuilder sb)
    {
        if (!go.activeInHierarchy) return;
        sb.Append(path);
        foreach (Component c in go.GetComponents<Component>())
        {
            if (c is Text t && t.enabled && t.text.Length > 0) sb.Append("  text=\"" + Plain(t.text).Replace("\n", "\\n") + "\"");
            if (c is Image i && i.enabled && (i.overrideSprite ?? i.sprite) != null) sb.Append("  sprite=" + (i.overrideSprite ?? i.sprite).name);
            if (c is RawImage r && r.enabled && r.texture != null) sb.Append("  texture=" + r.texture.name);
            if (c is CanvasGroup g) sb.Append("  alpha=" + Math.Round(g.alpha, 2).ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (c is Dropdown d) sb.Append("  options=" + string.Join(",", d.options.Select(o => o.text)) + " value=" + d.value);
            // Text, Image and RawImage are Graphics too, so a faded one also shows color.a, but
            // only when it is below 1.
            if (c is Graphic gr && gr.enabled && gr.color.a < 1) sb.Append("  color.a=" + Math.Round(gr.color.a, 2).ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (c is Button b) sb.Append(b.enabled ? "  [button]" : "  [button off]");
        }
        sb.AppendLine();
        // Child paths are built with / under the root name, the form that Need and Engine.Find
        // accept, so a line of screen output can be passed back as a click or set target.
        foreach (Transform child in go.transform) Describe(child.gameObject, path + "/" + child.name, sb);
    }
}

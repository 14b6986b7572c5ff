// Plays the Unity player's part: builds the scenes (Scenes.cs), runs the frames and delivers the
// player's input, as a console that takes typed commands, one a line.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Returns 2 when an argument is unknown, and 0 once the command loop ends.
    /// </summary>
    public static int Main(string[] args)
    {
        // Formatting and parsing use the invariant culture, so numbers in answers and typed
        // commands always use a dot, for example "0.5" and not "0,5", whatever the machine's
        // locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // These defaults hold when a flag is absent. A null prefs path means no prefs file is read
        // at start or written at exit.
        string scene = "Loading_Start", prefs = null, sheet = Scenes.DefaultSheet;
        // Arguments are read in flag/value pairs. A trailing flag with no value is ignored because
        // the loop needs i + 1 < length. For example, "--scene Splash --prefs p.txt" reads the
        // pairs at 0 and 2.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--scene") scene = args[i + 1];
            else if (args[i] == "--prefs") prefs = args[i + 1];
            else if (args[i] == "--sheet") sheet = args[i + 1];
            else { Console.Error.WriteLine("usage: [--scene NAME] [--prefs FILE] [--sheet URL]"); return 2; }
        }
        // The engine is reset before prefs are loaded and scenes are registered, so the steps that
        // follow start from a reset engine.
        Engine.Reset();
        if (prefs != null) Engine.LoadPrefs(prefs);
        // Text the engine echoes goes to standard output, mixed in with the command answers.
        Engine.Echo = Console.WriteLine;
        // Scene builders and prefab factories must be registered before LoadScene can look a scene
        // up by name.
        Scenes.Register(sheet);
        Engine.LoadScene(scene);
        // The loaded scene gets one frame before the first command is read.
        Engine.Step();
        string line;
        // The loop checks for a quit request before each read, and it also stops when standard
        // input ends.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string answer = Commands.Run(line);
            // Commands that return an empty answer print nothing, not a blank line.
            if (answer.Length > 0) Console.WriteLine(answer);
        }
        // Prefs are written back only on this exit path; the usage error returns earlier without
        // saving.
        if (prefs != null) Engine.SavePrefs(prefs);
        return 0;
    }
}

/// <summary>The player's typed commands; the tests drive the game through them too.</summary>
public static class Commands
{
    /// <summary>
    /// Only public instance fields are reachable by "show", "set" and the object dump in Describe.
    /// </summary>
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public;

    /// <summary>
    /// Splits the line on spaces and dispatches on the first word. A blank line gives "", so
    /// nothing is printed.
    /// </summary>
    public static string Run(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        // Every word after the command is joined again with single spaces, so object names with
        // spaces work for press, release and find. It is null when the line has only the command
        // word.
        string rest = words.Length > 1 ? string.Join(" ", words.Skip(1)) : null;
        try
        {
            // Commands wrapped in Frame advance one frame after acting. axis, net, show, find,
            // screen and prefs do not step, and wait runs the engine for the given time itself.
            switch (words[0])
            {
                case "click": return Frame(Click(words[1], words.Length > 2 ? words[2] : null));
                case "set": return Frame(Set(words[1], string.Join(" ", words.Skip(2))));
                case "buy": return Frame(Buy(words[1]));
                // Key names are parsed case-insensitively, so "key escape" gives KeyCode.Escape.
                case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); return Frame("");
                // Only the axis value is stored here; it takes effect in the next step or wait.
                case "axis": Engine.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture)); return "";
                case "press": return Frame(Pointer(rest, true));
                case "release": return Frame(Pointer(rest, false));
                case "drag": Engine.Drag(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)); return Frame("");
                case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); return "";
                // Any word other than "on" turns the internet off.
                case "net": Engine.Online = words[1] == "on"; return "internet " + (Engine.Online ? "on" : "off");
                case "show": return Show(words[1]);
                case "find": return FindObject(rest);
                case "screen": return Screen();
                // Keys are sorted ordinally so the listing is the same from run to run.
                case "prefs": return string.Join("\n", Engine.Prefs.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + " = " + Describe(p.Value, 0)));
                // Application.Quit is followed by an empty answer.
                case "quit": Application.Quit(); return "";
            }
            return "unknown command: " + words[0];
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            // A missing word (index out of range), a malformed number or an unknown key or enum
            // name becomes an answer here, so the loop keeps running. Other exception types are
            // not caught.
            return "bad command: " + line + " (" + e.Message + ")";
        }
    }

    /// <summary>An action takes effect in the frame that follows it.</summary>
    static string Frame(string answer)
    {
        // Refusals and "no ..." answers skip the step, so a rejected action leaves the game frame
        // unchanged. Any other answer, including "", advances one frame.
        if (!answer.StartsWith("refused") && !answer.StartsWith("no ")) Engine.Step();
        return answer;
    }

    /// <summary>The scene's component of that type, an active one first.</summary>
    public static Component Find(string typeName)
    {
        // Matches on the runtime type's short name only, with no namespace, across every component
        // of every engine object.
        var all = Engine.Objects.SelectMany(o => o.GetComponents<Component>()).Where(c => c.GetType().Name == typeName).ToArray();
        // An active match wins. Otherwise the first inactive one is returned, and null if there is
        // none, which Refusal turns into "no ... in the scene".
        return all.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? all.FirstOrDefault();
    }

    /// <summary>The first panel above the component (or its own) that is not open, if any.</summary>
    static GameObject ClosedPanel(Component c)
    {
        // Walks from the component's own transform up to the root. Any object whose Animation has
        // an "Open" clip counts as a panel, and it is closed while that clip is not playing. The
        // nearest closed panel is returned, and objects without an Open clip are passed over.
        for (var t = c.transform; t != null; t = t.parent)
        {
            var animation = t.gameObject.GetComponent<Animation>();
            if (animation != null && animation.GetClip("Open") != null && !animation.IsPlaying("Open")) return t.gameObject;
        }
        return null;
    }

    /// <summary>
    /// Returns null when the component may be used. Otherwise it names the first reason found,
    /// checked in the order missing, inactive, then inside a closed panel.
    /// </summary>
    static string Refusal(Component c, string typeName)
    {
        if (c == null) return "no " + typeName + " in the scene";
        if (!c.gameObject.activeInHierarchy) return "refused: " + typeName + " is inactive";
        var panel = ClosedPanel(c);
        return panel != null ? "refused: the " + panel.name + " panel is not open" : null;
    }

    /// <summary>
    /// The target has the form "Type.Method", with one optional argument. The handler is called
    /// directly through reflection, as a real button press would call it.
    /// </summary>
    static string Click(string target, string argument)
    {
        var parts = target.Split('.');
        var component = Find(parts[0]);
        string refusal = Refusal(component, parts[0]);
        if (refusal != null) return refusal;
        // Picks the first public instance method with that name that takes no parameters, or
        // exactly one parameter when an argument was given.
        var method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == (argument == null ? 0 : 1));
        if (method == null) return "no public " + target + (argument == null ? "()" : "(arg)");
        // The argument text is converted to the parameter's type. For example, "click
        // MissionSelect_Panel.SelectButton 2" passes the int 2.
        object value = argument == null ? null : Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture);
        // Collects the wired buttons that call this same handler on this same component. A button
        // wired without an argument matches any argument, and one wired with an argument must
        // equal the converted value.
        var buttons = Scenes.Buttons.Where(w => w.target == component && w.method == parts[1] && (w.argument == null || w.argument.Equals(value))).Select(w => w.button).ToArray();
        // If any button is wired to this call, at least one of them must be both interactable and
        // active. When none is wired, the call goes through with no button check.
        if (buttons.Length > 0 && !buttons.Any(b => b.interactable && b.gameObject.activeInHierarchy))
            return "refused: the " + buttons[0].name + " button is " + (buttons[0].interactable ? "hidden" : "not interactable");
        // An exception thrown inside the handler is logged rather than raised. The answer stays
        // empty, so the frame still steps.
        try { method.Invoke(component, argument == null ? new object[0] : new[] { value }); }
        catch (TargetInvocationException e) { Engine.LogException(e.InnerException); }
        return "";
    }

    /// <summary>The shop's IAP button for that product.</summary>
    static string Buy(string product)
    {
        // The purchase goes straight to the store listener, which Scenes.Register wires to the ads
        // manager's callbacks. Failures are logged, and the empty answer still lets a frame run.
        try { CodelessIAPStoreListener.Instance.InitiatePurchase(product); }
        catch (Exception e) { Engine.LogException(e); }
        return "";
    }

    /// <summary>
    /// The target has the form "Type.field", where the field must hold an input field, slider or
    /// dropdown. The new value is written first, then the handler Unity would fire on a change is
    /// invoked.
    /// </summary>
    static string Set(string target, string text)
    {
        var parts = target.Split('.');
        var component = Find(parts[0]);
        string refusal = Refusal(component, parts[0]);
        if (refusal != null) return refusal;
        // A missing field gives null, which falls to the default case below.
        var widget = component.GetType().GetField(parts[1], Fields)?.GetValue(component) as Behaviour;
        switch (widget)
        {
            case InputField input: input.text = text; break;
            // A disabled slider is refused before its text is parsed.
            case Slider slider when !slider.enabled: return "refused: the " + slider.name + " slider is disabled";
            case Slider slider: slider.value = float.Parse(text, CultureInfo.InvariantCulture); break;
            case Dropdown dropdown: dropdown.value = int.Parse(text); break;
            default: return "no input field, slider or dropdown " + target;
        }
        // The lookup key is the exact target text, such as "Suspension_Panel.SSF_Slider". Fields
        // without an entry change value but call no handler.
        if (Scenes.OnChange.TryGetValue(target, out var handler))
        {
            try { component.GetType().GetMethod(handler).Invoke(component, null); }
            catch (TargetInvocationException e) { Engine.LogException(e.InnerException); }
        }
        return "";
    }

    /// <summary>
    /// Sends a pointer-down or pointer-up event to every component on the named object that handles
    /// it, each time with a new, empty PointerEventData.
    /// </summary>
    static string Pointer(string name, bool down)
    {
        // GameObject.Find only sees active objects, which is why the answer says "no active".
        var go = GameObject.Find(name);
        if (go == null) return "no active " + name;
        foreach (var c in go.GetComponents<Component>())
        {
            if (down && c is IPointerDownHandler press) press.OnPointerDown(new PointerEventData());
            if (!down && c is IPointerUpHandler release) release.OnPointerUp(new PointerEventData());
        }
        return "";
    }

    /// <summary>
    /// "Type" alone lists every public field as "name = value". "Type.field" prints only that
    /// field's value.
    /// </summary>
    static string Show(string target)
    {
        var parts = target.Split('.');
        var component = Find(parts[0]);
        if (component == null) return "no " + parts[0] + " in the scene";
        var fields = component.GetType().GetFields(Fields).Where(f => parts.Length == 1 || f.Name == parts[1]).ToArray();
        if (fields.Length == 0) return "no field " + target;
        return string.Join("\n", fields.Select(f => (parts.Length == 1 ? f.Name + " = " : "") + Describe(f.GetValue(component), 0)));
    }

    /// <summary>
    /// Depth limits expansion. Collections and plain class objects are expanded only at depth 0,
    /// and their elements are described at depth 1, so nested ones show as "[…]" or as plain text.
    /// </summary>
    static string Describe(object value, int depth)
    {
        switch (value)
        {
            case null: return "null";
            // A destroyed Unity object compares equal to null, so it is caught here before the
            // type cases below would read its properties.
            case UnityEngine.Object o when o == null: return "(destroyed)";
            case Text t: return "\"" + t.text + "\"" + (t.enabled ? "" : " (hidden)");
            case Image i: return "fill " + i.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + " sprite " + (i.sprite?.name ?? "none");
            // A texture with an empty name is shown by its size, for example "64x64". The colour
            // is then appended.
            case RawImage r: return "texture " + (r.texture == null ? "none" : r.texture.name.Length > 0 ? r.texture.name : r.texture.width + "x" + r.texture.height) + (r.enabled ? "" : " (hidden)") + " " + r.color;
            case Slider s: return s.value.ToString("0.###", CultureInfo.InvariantCulture) + (s.enabled ? "" : " (disabled)");
            case Dropdown d: return "option " + d.value;
            case InputField f: return "\"" + f.text + "\"";
            case Button b: return b.interactable ? "interactable" : "not interactable";
            case Animation a: return a.name + (a.isPlaying ? " playing" : " stopped");
            case GameObject g: return g.name + (g.activeInHierarchy ? " (active)" : " (inactive)");
            // The specific UI cases come first because Text, Image and the others are Components
            // too, and this general case would otherwise catch them.
            case Component c: return c.GetType().Name + " on " + c.name;
            case UnityEngine.Object o: return o.name;
            // Strings are matched before IEnumerable because a string is also enumerable and would
            // otherwise print as a list of characters.
            case string s: return "\"" + s + "\"";
            case float f: return f.ToString("0.###", CultureInfo.InvariantCulture);
            // Example: a top-level float list {1.5, 2} prints as "[1.5, 2]".
            case IEnumerable list when depth == 0: return "[" + string.Join(", ", list.Cast<object>().Select(v => Describe(v, 1))) + "]";
            case IEnumerable _: return "[…]";
        }
        var type = value.GetType();
        // Class objects at the top level print their public fields. Structs, numbers and nested
        // objects fall through to invariant text.
        if (type.IsClass && depth == 0)
            return "{ " + string.Join(", ", type.GetFields(Fields).Select(f => f.Name + " = " + Describe(f.GetValue(value), 1))) + " }";
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    static string FindObject(string name)
    {
        // Every engine object with exactly that name is listed, active or not.
        var found = Engine.Objects.Where(o => o.name == name).ToArray();
        if (found.Length == 0) return "no object " + name;
        // Heading is the yaw rounded to whole degrees. The component list skips the first entry,
        // the Transform every GameObject has, and marks disabled behaviours "(off)".
        return string.Join("\n", found.Select(o => o.name + " at " + o.transform.position + " facing " + o.transform.eulerAngles.y.ToString("0", CultureInfo.InvariantCulture) +
            (o.activeInHierarchy ? " active" : " inactive") + " tag " + o.tag + (o.transform.parent != null ? " in " + o.transform.parent.name : "") +
            " : " + string.Join(", ", o.GetComponents<Component>().Skip(1).Select(c => c.GetType().Name + (c is Behaviour b && !b.enabled ? " (off)" : "")))));
    }

    /// <summary>
    /// Prints the scene name, then each active object whose "Open" clip is playing, then the lines
    /// the engine records in Gui.
    /// </summary>
    static string Screen()
    {
        var text = new StringBuilder("scene " + Engine.ActiveScene);
        foreach (var go in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            var animation = go.GetComponent<Animation>();
            if (animation == null || !animation.IsPlaying("Open")) continue;
            text.Append("\npanel " + go.name + ":");
            // Only enabled, non-empty texts are shown, and only when none of their own enclosing
            // panels is closed, so text in a closed sub-panel of an open panel stays out.
            foreach (var t in go.GetComponentsInChildren(typeof(Text)).Cast<Text>().Where(t => t.enabled && t.text.Length > 0 && ClosedPanel(t) == null))
                text.Append(" [" + t.name + ": " + t.text + "]");
        }
        foreach (var drawn in Engine.Gui) text.Append("\ngui " + drawn);
        return text.ToString();
    }
}

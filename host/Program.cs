// The start: loads Assets/, registers the scene builders, loads TitleScene and plays the player's actions from stdin.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// What the host refuses, as the screen would (not the game's fault).
class Refused : Exception
{
    public Refused(string message) : base(message) { }
}

static class Program
{
    // The scene to start at: Unity's build index 0, the boot scene, unless one is named (as the editor plays the open scene).
    static int Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        HostAssets.Load();
        SceneManager.LoadScene(args.Length > 0 ? args[0] : Scenes.Boot);
        Engine.Frame();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try { Act(line); }
            catch (Refused e) { Console.WriteLine("  ! " + e.Message); }
            catch (Exception e) { Console.WriteLine("  ! " + e.Message); Debug.LogException(e); }
            Show();
            if (!Engine.QuitRequested) Frame();
            foreach (var g in Stack()) Stacked.Add(g);
        }
        Application.Quit();
        Engine.Frame();
        Console.Out.Flush();
        // GameRunner's worker threads are foreground threads that never end; the process ends here, as the player does.
        Environment.Exit(0);
        return 0;
    }

    static void Frame()
    {
        Engine.Frame();
        Show();
    }

    // A window of Scenes.Windows shows when its group is pushed on the focus stack and hides when it is popped.
    static readonly HashSet<CanvasGroup> Shown = new HashSet<CanvasGroup>();
    static void Show()
    {
        var stack = Stack();
        foreach (var w in Scenes.Windows)
        {
            bool on = w && stack.Contains(w);
            if (!w || on == Shown.Contains(w)) continue;
            w.gameObject.SetActive(on);
            if (on) Shown.Add(w); else Shown.Remove(w);
        }
    }

    static void Act(string line)
    {
        var parts = line.Split(' ', 2);
        var rest = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "click": Click(rest); break;
            case "type": Type(rest); break;
            case "wait": Wait(float.Parse(rest, CultureInfo.InvariantCulture)); break;
            case "press": Press(rest); break;
            case "screen": Screen(); break;
            case "quit": Application.Quit(); break;
            default: throw new Refused("unknown action: " + parts[0]);
        }
    }

    // Game time runs at most Speed times faster than real time, so that the work of GameRunner's threads
    // (the AI's ban/pick search, the matches) keeps pace as it does on screen.
    const double Speed = 10;

    static void Wait(float seconds)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        for (int n = 1; n <= (int)Math.Ceiling(seconds / Engine.FrameTime - 1e-4) && !Engine.QuitRequested; n++)
        {
            Frame();
            var ahead = n * Engine.FrameTime / Speed - clock.Elapsed.TotalSeconds;
            if (ahead > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(ahead));
        }
    }

    // press: any key for one frame; press Button [S]: that ButtonType, sent to the scene's InputHandler as the Input System's
    // PlayerInput does (its On<Name> message, ESC's OnCancel), pressed, then released after S seconds (one frame by default).
    static void Press(string rest)
    {
        var words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        InputHandler handler = null;
        string message = null;
        if (words.Length > 0)
        {
            if (!Enum.TryParse<ButtonType>(words[0], true, out var button)) throw new Refused("no button " + words[0]);
            message = "On" + (button == ButtonType.ESC ? "Cancel" : button.ToString());
            handler = SceneObjects().Select(g => g.GetComponent<InputHandler>()).FirstOrDefault(h => h && h.isActiveAndEnabled)
                ?? throw new Refused("no InputHandler in " + SceneManager.GetActiveScene().name);
            handler.SendMessage(message, new UnityEngine.InputSystem.InputValue(1f));
        }
        Input.anyKey = true;
        if (words.Length > 1) Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); else Frame();
        Input.anyKey = false;
        if (handler) handler.SendMessage(message, new UnityEngine.InputSystem.InputValue(0f));
    }

    // click Type.Method [args]: as a button's onClick calls that method; click Type.Field: presses that Button;
    // click Type#n: presses that object's own Button (a slot that binds its click in code).
    static void Click(string rest)
    {
        var words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var (comp, member) = Target(words[0]);
        var args = words.Skip(1).ToArray();
        var button = member == null ? comp.GetComponent<Button>() ?? throw new Refused("no Button on " + words[0])
            : comp.GetType().GetField(member)?.GetValue(comp) as Button;
        // What is pressed: the button, the button of a method whose button sits elsewhere (Wiring.ButtonOf), a popup's open
        // button, or the object; a hidden one takes no click.
        Func<Component, string[], Component> of = null;
        var from = button ? button.transform
            : member != null && Wiring.ButtonOf.TryGetValue(comp.GetType().Name + "." + member, out of) ? of(comp, args).transform
            : comp is Ver2.PopupWindow && member == "Open"
            ? SceneObjects().Select(g => g.GetComponent<Ver2.PopupOpenButton>()).FirstOrDefault(o => o && o.Window == comp)?.transform ?? comp.transform.parent
            : comp.transform;
        if (from != null && (!from.gameObject.activeInHierarchy || of != null && Hidden(from.gameObject, Stack())))
            throw new Refused(words[0] + " is not on screen");
        // A disabled button (the one pressed, or the object's own for its method) takes no click.
        if ((button ?? comp.GetComponent<Button>()) is Button own && own && !own.interactable) throw new Refused(words[0] + " is not interactable now");
        // As the event system, a click doesn't reach what a non-interactable group covers; only the groups above a popup
        // count for its Open.
        for (var t = from; t != null; t = t.parent)
            if (t.GetComponent<CanvasGroup>() is var cg && cg && !cg.interactable)
                throw new Refused(words[0] + " is not interactable now");
        if (button)
        {
            button.onClick.Invoke();
            return;
        }
        var method = comp.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(m => m.Name == member && m.GetParameters().Length == args.Length)
            ?? throw new Refused("no method " + words[0]);
        var ps = method.GetParameters();
        var values = new object[args.Length];
        for (int i = 0; i < args.Length; i++)
        {
            var t = ps[i].ParameterType;
            values[i] = t.IsEnum ? Enum.Parse(t, args[i], true) : Convert.ChangeType(args[i], t, CultureInfo.InvariantCulture);
        }
        method.Invoke(comp, BindingFlags.DoNotWrapExceptions, null, values, null);
    }

    // type Type.Field text: as typing into that field does.
    static void Type(string rest)
    {
        var parts = rest.Split(' ', 2);
        var (comp, member) = Target(parts[0]);
        var text = parts.Length > 1 ? parts[1] : "";
        var field = comp.GetType().GetField(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?? throw new Refused("no field " + parts[0]);
        switch (field.GetValue(comp))
        {
            case InputField input: input.text = text; break;
            case Text label: label.text = text; break;
            case TMPro.TMP_Text tmp: tmp.text = text; break;
            default: throw new Refused(parts[0] + " is not a text field");
        }
    }

    // The active scene's component of that type: the first one active in the hierarchy, in tree order; Type#n is the
    // n-th active one (from 0), for a slot of a list, and Type#n alone names no member.
    static (Component, string) Target(string spec)
    {
        int hash = spec.IndexOf('#'), dot = spec.LastIndexOf('.');
        bool bare = hash >= 0 && dot < hash;
        var typeName = bare ? spec : spec.Substring(0, dot);
        int index = 0;
        if (hash >= 0)
        {
            index = int.Parse(typeName.Substring(hash + 1));
            typeName = typeName.Substring(0, hash);
        }
        var type = typeof(InGameManager).Assembly.GetTypes().Concat(typeof(MonoBehaviour).Assembly.GetTypes())
            .FirstOrDefault(t => t.FullName == typeName || t.Name == typeName)
            ?? throw new Refused("no class " + typeName);
        // A popup opens from its PopupOpenButton outside it, though the popup itself is inactive; what is in a closed popup
        // is not on screen.
        bool outside = !bare && spec.EndsWith(".Open") && typeof(Ver2.PopupWindow).IsAssignableFrom(type);
        var stack = Stack();
        var comp = SceneObjects().Where(g => outside || g.activeInHierarchy && !Hidden(g, stack)).SelectMany(g => g.GetComponents<Component>())
                       .Where(type.IsInstanceOfType).ElementAtOrDefault(index)
                   ?? throw new Refused("no active " + spec.Substring(0, bare ? spec.Length : dot) + " in " + SceneManager.GetActiveScene().name);
        return (comp, bare ? null : spec.Substring(dot + 1));
    }

    // The active scene's objects in tree order (depth first).
    static IEnumerable<GameObject> SceneObjects()
    {
        var roots = new List<GameObject>();
        SceneManager.GetActiveScene().GetRootGameObjects(roots);
        return roots.SelectMany(r => r.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject);
    }

    static readonly FieldInfo TextRaw = typeof(Text).GetField("m_Text", BindingFlags.Instance | BindingFlags.NonPublic);

    // The focus stack's groups; a popup's group off the stack is not on screen.
    static readonly HashSet<CanvasGroup> Stacked = new HashSet<CanvasGroup>();
    static List<CanvasGroup> Stack() => SceneObjects().Select(g => g.GetComponent<Syvovan.UI.FocusStack>()).FirstOrDefault(f => f)?.Groups ?? new List<CanvasGroup>();

    static bool Hidden(GameObject g, List<CanvasGroup> stack)
    {
        for (var t = g.transform; t != null; t = t.parent)
            if (t.GetComponent<CanvasGroup>() is var cg && cg && !stack.Contains(cg) && (t.GetComponent<Ver2.PopupWindow>() || Stacked.Contains(cg)))
                return true;
        return false;
    }

    // What the screen shows: every active text that holds something, in tree order, but for closed popups.
    static void Screen()
    {
        Console.WriteLine($"  [{SceneManager.GetActiveScene().name}]");
        var stack = Stack();
        foreach (var g in SceneObjects())
        {
            if (!g.activeInHierarchy || Hidden(g, stack)) continue;
            foreach (var c in g.GetComponents<Component>())
            {
                string text = c is Text t && ((string)TextRaw.GetValue(t)).Length > 0 ? t.text
                    : c is TMPro.TMP_Text m ? m.text : null;
                if (!string.IsNullOrWhiteSpace(text))
                    Console.WriteLine($"  {g.name}: {text.Replace("\r", "").Replace("\n", " / ")}");
            }
        }
    }
}

// The start: loads the scene as Unity would, runs its frames, and turns typed commands into clicks, keys, drags and speech.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using BotLibre.SDK;
using PhoneSpeech;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class App {
    /// <summary>
    /// The Describe lines from the last command. Do compares the new description with them to
    /// report only what changed.
    /// </summary>
    private static List<string> screen = new List<string>();

    public static void Main(string[] args) {
        // The first argument is the server root. With no arguments a local address is used.
        Start(args.Length > 0 ? args[0] : "http://127.0.0.1:8080");
        Console.WriteLine(Do("show"));
        string line;
        // Reading stops at end of input or at a line that is "quit" once trimmed.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
            Console.WriteLine(Do(line));
        }
    }

    // A new run of the app against the server at this address.
    public static void Start(string server) {
        // Start clears the previous run first. It unloads the scene, drops BotLibreHandler's
        // static user, instance and conversation, and empties the log.
        SceneManager.UnloadScene();
        BotLibreCredentials.DEFAULT_URL = server.TrimEnd('/') + "/rest/api";
        BotLibreHandler.user = null;
        BotLibreHandler.instance = null;
        BotLibreHandler.conversation = null;
        Debug.log.Clear();
        SceneBuilder.Build();
        SceneManager.LoadScene();
        SceneManager.RunUntilIdle();
        // The screen after loading is the baseline that the first Do compares against.
        screen = Describe();
    }

    // Runs one command and the frames after it; returns what changed on screen and the new log lines.
    public static string Do(string command) {
        // The two spaces of padding make Split always return three parts. "show" gives "show", "",
        // "" and "click A.B" gives "click", "A.B", " ".
        string[] words = (command.Trim() + "  ").Split(new char[] { ' ' }, 3);
        // rest is everything after the command word, as used by hear and link.
        string rest = (words[1] + " " + words[2]).Trim(), error = null;
        try {
            switch (words[0]) {
                case "set": error = Set(words[1], words[2].Trim()); break;
                case "click": error = Click(words[1], words[2].Trim()); break;
                // key presses Escape whatever follows it.
                case "key": Input.PressKey(KeyCode.Escape); break;
                case "drag": Input.DragMouse(new Vector2(Number(words[1]), Number(words[2]))); break;
                case "hear": error = SpeechRecognizer.Hear(rest) ? null : "the phone is not listening"; break;
                case "link": error = Link(int.Parse(rest)); break;
                // show returns the whole screen and any pending log lines. It does not run frames
                // or change the baseline.
                case "show": return string.Join("\n", Describe().Concat(Log()));
                default: error = "unknown command (see README)"; break;
            }
        } catch (Exception e) {
            // Bad input, such as an unparsable number or a target without a dot, becomes an error
            // line. The frames below still run.
            error = e.Message;
        }
        SceneManager.RunUntilIdle();
        List<string> before = screen;
        screen = Describe();
        List<string> lines = new List<string>();
        string panel = null;
        foreach (string l in before) {
            // panel tracks the most recent header line, so each indented control line is judged by
            // the panel it belongs to.
            panel = l.StartsWith("[") ? l : panel;
            // An old line still present is dropped, and a vanished header becomes "closed [x]". A
            // changed control in a still-open panel becomes "- old text", and the controls of a
            // closed panel are dropped. Example: "  name: Bob" turning into "  name: Ann" reports
            // "- name: Bob" here and "  name: Ann" as a new line.
            lines.Add(screen.Contains(l) ? null : l.StartsWith("[") ? "closed " + l : l.StartsWith("  ") && screen.Contains(panel) ? "- " + l.Trim() : null);
        }
        // Old lines come first, then new lines in screen order, then the log.
        lines = lines.Where(l => l != null).Concat(screen.Where(l => !before.Contains(l))).Concat(Log()).ToList();
        if (error != null) {
            lines.Insert(0, "! " + error);
        }
        return lines.Count > 0 ? string.Join("\n", lines) : "(no change)";
    }

    /// <summary>
    /// target is "HandlerType.field". An unknown handler type leaves control null, which gives "not
    /// on screen".
    /// </summary>
    private static string Set(string target, string value) {
        Component handler = Find(target.Split('.')[0]);
        object control = handler == null ? null : handler.GetType().GetField(target.Split('.')[1]).GetValue(handler);
        if (control is InputField) {
            ((InputField)control).text = value;
        } else if (control is Toggle) {
            ((Toggle)control).isOn = value == "on" || value == "true";
        } else if (control is Slider) {
            ((Slider)control).value = Number(value);
        } else if (control is Dropdown) {
            Dropdown dropdown = (Dropdown)control;
            // A dropdown takes an option's text first. A number is used as an index only if no
            // option has that text. Example: "March" gives 2, and "5" gives 5.
            int index = dropdown.options.FindIndex(o => o.text == value);
            if (index < 0 && int.TryParse(value, out int n)) {
                index = n;
            }
            Toggle[] items = dropdown.GetComponentsInChildren<Toggle>();
            // Only a negative index, or a matching Item toggle that is not interactable, is
            // refused. An index past the toggles is still set.
            if (index < 0 || index < items.Length && !items[index].interactable) {
                return "not enabled: " + value;
            }
            dropdown.value = index;
        } else {
            return "not on screen: " + target;
        }
        return null;
    }

    private static string Click(string target, string arg) {
        Component handler = Find(target.Split('.')[0]);
        // Only methods that SceneBuilder registered as click guards check their control. Any other
        // method only needs its handler to exist.
        SceneBuilder.clickGuards.TryGetValue(target, out GameObject button);
        if (handler == null || button != null && (!button.activeInHierarchy || button.GetComponent<Selectable>() != null && !button.GetComponent<Selectable>().interactable)) {
            return "not on screen or not enabled: " + target;
        }
        MethodInfo method = handler.GetType().GetMethod(target.Split('.')[1]);
        // Each parameter is filled by its type. An int is parsed from the argument and a string
        // gets the argument as it is. A BaseEventData carries the handler's GameObject, and
        // anything else gets its default value.
        object[] args = method.GetParameters().Select(p => p.ParameterType == typeof(int) ? int.Parse(arg) : p.ParameterType == typeof(string) ? arg
            : p.ParameterType == typeof(BaseEventData) ? new BaseEventData { selectedObject = handler.gameObject } : p.DefaultValue).ToArray();
        try {
            method.Invoke(handler, args);
        } catch (TargetInvocationException e) {
            // An exception thrown inside the handler is logged, so it shows as a "log:" line and
            // not as a command error.
            Debug.LogError(e.InnerException.Message);
        }
        return null;
    }

    private static string Link(int n) {
        ViewWebMediumHandler view = (ViewWebMediumHandler)Find("ViewWebMediumHandler");
        TMP_LinkInfo link = view.descriptionText.textInfo.linkInfo[n];
        // The click is placed at x equal to the link's first character index plus 0.5, and y 0.
        view.OnPointerClick(new PointerEventData { position = new Vector2(link.linkTextfirstCharacterIndex + 0.5f, 0) });
        return null;
    }

    private static Component Find(string handlerType) {
        // The type is looked up by name in BotLibreHandler's assembly and then found with the
        // generic FindObjectOfType. An unknown name gives null.
        Type type = typeof(BotLibreHandler).Assembly.GetType(handlerType);
        return type == null ? null : (Component)typeof(UnityEngine.Object).GetMethod("FindObjectOfType").MakeGenericMethod(type).Invoke(null, null);
    }

    private static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    private static IEnumerable<string> Log() {
        List<string> log = Debug.log.Select(l => "log: " + l).ToList();
        // The log is cleared after copying, so each line is reported once.
        Debug.log.Clear();
        return log;
    }

    // What a person would see: the open panels' controls, the avatar, the camera.
    public static List<string> Describe() {
        List<string> lines = new List<string>();
        GUIHandler gui = UnityEngine.Object.FindObjectOfType<GUIHandler>();
        // Every public instance field declared on GUIHandler is read as a panel GameObject. Only
        // active panels are listed.
        foreach (FieldInfo field in typeof(GUIHandler).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
            GameObject panel = (GameObject)field.GetValue(gui);
            if (!panel.activeInHierarchy) {
                continue;
            }
            lines.Add("[" + field.Name + "]");
            // Skip(1) leaves out the panel itself. The two-space indent marks control lines for
            // the comparison in Do.
            foreach (Transform t in panel.GetComponentsInChildren<Transform>().Skip(1)) {
                string state = State(t.gameObject);
                if (state != null) {
                    lines.Add("  " + Path(t, panel.transform) + ": " + state);
                }
            }
        }
        foreach (GameObject avatar in UnityEngine.Object.FindObjectOfType<AvatarHandler>().avatars.Where(a => a.activeInHierarchy)) {
            SkinnedMeshRenderer mesh = avatar.GetComponent<SkinnedMeshRenderer>();
            AudioSource audio = avatar.GetComponent<AudioSource>();
            // The avatar line shows each blendshape weight by name, child object names, triggers,
            // and the bools that are currently true. It adds the speech clip length to two
            // decimals when a clip is set.
            lines.Add("avatar " + avatar.name + ": blendshapes " + string.Join(" ", mesh.sharedMesh.blendShapeNames.Select((n, i) => n + "=" + mesh.GetBlendShapeWeight(i)))
                + "; objects " + string.Join(" ", avatar.GetComponentsInChildren<Transform>().Skip(1).Select(t => t.gameObject.name))
                + "; triggers " + string.Join(" ", avatar.GetComponent<Animator>().triggers) + "; bools " + string.Join(" ", avatar.GetComponent<Animator>().bools.Where(b => b.Value).Select(b => b.Key))
                + (audio.clip != null ? "; speech " + audio.clip.length.ToString("0.00", CultureInfo.InvariantCulture) + "s" : ""));
        }
        TouchCamera camera = UnityEngine.Object.FindObjectOfType<TouchCamera>();
        lines.Add("camera " + camera.transform.position + " yaw " + camera.transform.eulerAngles.y + " background " + camera.GetComponent<Camera>().backgroundColor);
        return lines;
    }

    private static string State(GameObject o) {
        // The first MonoBehaviour on the object decides how it is shown.
        Component c = o.GetComponent<MonoBehaviour>();
        string disabled = c is Selectable && !((Selectable)c).interactable ? " (disabled)" : "";
        if (c is Text) return ((Text)c).text;
        // Newlines become " | " so the text stays on one line.
        if (c is TextMeshProUGUI) return ((TextMeshProUGUI)c).text.Replace("\n", " | ");
        if (c is InputField) return "[" + ((InputField)c).text + "]";
        if (c is Toggle) return (((Toggle)c).isOn ? "on" : "off") + disabled;
        if (c is Slider) return "" + ((Slider)c).value;
        if (c is Dropdown) {
            Dropdown d = (Dropdown)c;
            IEnumerable<string> options = d.options.Select((opt, i) => (i == d.value ? "*" : "") + opt.text + (opt.image != null ? " (" + opt.image.name + ")" : ""));
            // Up to 12 options are all listed, with "*" on the selected one, so the 12 months show
            // in full. With 13 or more, only the selected option and the count are shown.
            return d.options.Count > 12 ? options.ElementAt(d.value) + " of " + d.options.Count : string.Join(" | ", options);
        }
        if (c is Image && ((Image)c).sprite != null) return ((Image)c).sprite.name;
        // Objects that match nothing above are not listed.
        return o.name.EndsWith("Button") || c is Button ? "button" + disabled : null;
    }

    private static string Path(Transform t, Transform panel) {
        // The path is built upward until the panel's direct child. Example: panel/list/item gives
        // "list/item".
        return t.parent == panel ? t.gameObject.name : Path(t.parent, panel) + "/" + t.gameObject.name;
    }
}

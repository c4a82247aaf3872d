// The host's typed commands, applied between frames; the tests run the same ones.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Commands
{
    /// <summary>
    /// Runs the given number of frames. Execute calls it after each command, so the effect of a
    /// command shows before the next line is read.
    /// </summary>
    readonly Action<int> runFrames;
    /// <summary>
    /// Set only by the pause and resume commands, and kept in step with Engine.Pause. The frame
    /// loop that owns this object reads it to decide whether to step the engine.
    /// </summary>
    public bool Paused { get; private set; }

    /// <param name="runFrames">Runs that many frames: in real time for the game, at once for the tests.</param>
    public Commands(Action<int> runFrames)
    {
        this.runFrames = runFrames;
    }

    /// <summary>
    /// Builds the path from the root down to t by recursing up the parents. A Text under
    /// MenuScreen/PlayButton gives "MenuScreen/PlayButton/Text", the form Find accepts.
    /// ReferenceEquals tests for a real null parent, not Unity's overloaded equality.
    /// </summary>
    public static string PathOf(Transform t) =>
        ReferenceEquals(t.parent, null) ? t.name : PathOf(t.parent) + "/" + t.name;

    /// <summary>The object at a path of names from a root, e.g. MenuScreen/PlayButton.</summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        // Several roots may share the first name, so each one is tried in turn. The first root
        // whose whole path resolves is returned.
        foreach (GameObject root in Engine.Roots.Where(r => r.name == names[0]))
        {
            Transform t = root.transform;
            // Each step takes the first child with the next name. Of two siblings with the same
            // name, only the first can be reached. The loop stops as soon as a name is not found.
            for (int i = 1; i < names.Length && t != null; i++)
                t = t.Cast<Transform>().FirstOrDefault(c => c.name == names[i]);
            if (t != null) return t.gameObject;
        }
        return null;
    }

    static void Print(string line) => Engine.Print(line);

    /// <summary>Applies one command line; false once the game should quit.</summary>
    public bool Execute(string line)
    {
        // Splits into at most two words: the command and the rest, with spaces inside the rest
        // kept. A blank line returns true without running a frame.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string rest = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "click": Click(rest); break;
            case "type":
                {
                    // The first word is the field's path and everything after it is the text.
                    // "type MenuScreen/NameInput big blob" sets "big blob", and a path with no
                    // text clears the field.
                    string[] parts = rest.Split(' ', 2);
                    var input = Component<InputField>(parts[0]);
                    if (input != null) input.text = parts.Length > 1 ? parts[1] : "";
                    break;
                }
            case "press": if (Target(rest) is GameObject pressed) Engine.PointerEnter(pressed); break;
            case "release": if (Target(rest) is GameObject released) Engine.PointerExit(released); break;
            case "drag":
                {
                    string[] parts = rest.Split(' ');
                    // Target prints its own message when the path is not on screen. The usage line
                    // appears only when the argument count is wrong. Coordinates that fail to
                    // parse become 0.
                    if (parts.Length == 3 && Target(parts[0]) is GameObject dragged)
                        Engine.Drag(dragged, new Vector2(Number(parts[1]), Number(parts[2])));
                    else if (parts.Length != 3) Print("usage: drag PATH X Y");
                    break;
                }
            case "lift": Engine.Lift(); break;
            // Converts seconds to frames at 60 per second, rounded, with a minimum of one. "wait
            // 0.5" runs 30 frames; "wait 0" or a bad number runs 1. It returns early, so no extra
            // frame follows.
            case "wait": runFrames(Math.Max(1, (int)Math.Round(Number(rest) * 60))); return true;
            case "show": Show(); break;
            case "pause": Paused = true; Engine.Pause(true); break;
            case "resume": Paused = false; Engine.Pause(false); break;
            case "ad":
                // "finish" calls Finish. "close" calls Close, which runs only when rest is "close"
                // because of the short-circuit. Any other word, or a false result, prints the
                // message.
                if (!(rest == "finish" ? AMR.AMRSDK.Finish() : rest == "close" && AMR.AMRSDK.Close()))
                    Print("no ad is showing");
                break;
            case "notify": OneSignal.Deliver(rest); break;
            case "quit": return false;
            default:
                Print("commands: click PATH, type PATH TEXT, press PATH, release PATH, drag PATH X Y, lift, wait SECONDS, show, pause, resume, ad finish, ad close, notify TEXT, quit");
                break;
        }
        // Every command that reaches here, an unknown one included, is followed by exactly one
        // frame.
        runFrames(1);
        return true;
    }

    /// <summary>
    /// Parses with the invariant culture, so "0.5" reads the same in any locale. Text that cannot
    /// be parsed yields 0.
    /// </summary>
    static float Number(string text) => float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0;

    static GameObject Target(string path)
    {
        GameObject go = Find(path);
        // Rejects an object that is missing, inactive in the hierarchy, or outside the screen,
        // printing one message for all three cases.
        if (go == null || !go.activeInHierarchy || !OnScreen(go.transform))
        {
            Print("not on screen: " + path);
            return null;
        }
        return go;
    }

    static bool OnScreen(Transform t)
    {
        Vector3 p = t.position;
        // Only RectTransforms are tested; any other transform counts as on screen. Bounds are
        // inclusive: with a width of 1920, x = 1920 passes and x = 2000 fails.
        return !(t is RectTransform) || (p.x >= 0 && p.y >= 0 && p.x <= Screen.width && p.y <= Screen.height);
    }

    static T Component<T>(string path) where T : Component
    {
        GameObject go = Target(path);
        if (go == null) return null;
        T c = go.GetComponent<T>();
        // Target has already printed when the object is absent, so this message covers only an
        // object that lacks the component.
        if (c == null) Print("no " + typeof(T).Name + " at " + path);
        return c;
    }

    static void Click(string path)
    {
        var button = Component<Button>(path);
        if (button == null) return;
        // Walks from the button up to its root. A click is refused if the button, or a CanvasGroup
        // on any ancestor, is not interactable.
        for (Transform t = button.transform; !ReferenceEquals(t, null); t = t.parent)
        {
            var group = t.GetComponent<CanvasGroup>();
            if (!button.interactable || (group != null && !group.interactable))
            {
                Print("refused: " + path + " is not interactable");
                return;
            }
        }
        // An exception thrown by a listener is reported with the command text instead of ending
        // the command loop.
        try { button.onClick.Invoke(); }
        catch (Exception e) { Engine.Report("click " + path, e); }
    }

    /// <summary>Prints the current screen, every active text, input, slider and button, and the camera.</summary>
    static void Show()
    {
        // Only active roots with a RectTransform are scanned. GetComponentsInChildren skips
        // inactive children by default, and OnScreen filters out the rest.
        Print("screen: " + UIScreenController.Instance.CurrentScreenType);
        foreach (GameObject root in Engine.Roots.Where(r => r.activeInHierarchy && r.GetComponent<RectTransform>() != null))
            foreach (Transform t in root.GetComponentsInChildren<Transform>().Where(OnScreen))
            {
                string path = PathOf(t);
                // Newlines become " | " so each element prints on a single line.
                if (t.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI tmp) Print(path + ": " + tmp.text.Replace("\n", " | "));
                if (t.GetComponent<Text>() is Text text) Print(path + ": " + text.text);
                if (t.GetComponent<InputField>() is InputField input) Print(path + ": [" + input.text + "]");
                if (t.GetComponent<Slider>() is Slider slider) Print(path + ": " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
                if (t.GetComponent<Button>() is Button button) Print(path + ": (button" + (button.interactable ? ")" : ", not interactable)"));
            }
        Camera camera = Camera.main;
        // Camera position plus orthographic size, written to two decimals in the invariant
        // culture.
        Print("camera: " + camera.transform.position + " size " + camera.orthographicSize.ToString("0.00", CultureInfo.InvariantCulture));
    }
}

// The start: a console program doing the Unity player's part. It builds the scenes (Scenes.cs), runs
// frames on simulated time and takes typed commands, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Entry point: sets the prefs file, registers the scenes and loads the first one, then hands each
/// input line to one Shell until input ends or the shell reports the end. It returns exit code 1
/// only for an unknown scene name.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // The PLAYERPREFS_FILE environment variable wins when it is set, so a run can keep its
        // saved values apart. Otherwise the file is placas/PlayerPrefs.json under the user's local
        // application data folder. The path is set before any scene is built.
        PlayerPrefs.FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "placas", "PlayerPrefs.json");
        Scenes.Register();
        string scene = args.Length > 0 ? args[0] : "AberturaMemoria";
        if (!Engine.HasScene(scene))
        {
            Console.WriteLine($"Unknown scene: {scene}. Scenes: {string.Join(", ", Engine.SceneNames)}");
            return 1;
        }
        Shell shell = new Shell();
        Engine.LoadScene(scene);
        Console.WriteLine($"Scene {scene}. {Shell.Help}");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Commands read from a file or pipe are not shown by the terminal, so each one is
            // echoed with a > prefix to keep the transcript readable next to its output.
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line);
            }
            if (!shell.Execute(line))
            {
                break;
            }
        }
        return 0;
    }
}

/// <summary>
/// Turns one text command into simulated frames: click and key each run exactly one frame, wait
/// runs as many frames as the seconds need, and show only prints.
/// </summary>
public class Shell
{
    public const string Help = "Commands: click NAME, key NAME, wait SECONDS, show, quit";

    /// <summary>
    /// Goes false on quit or when the game raises Application.quitting. It stops a running wait
    /// early and is what Execute returns.
    /// </summary>
    bool running = true;

    public Shell()
    {
        Application.quitting += () => running = false;
    }

    /// <summary>Runs one command; false once the program ends.</summary>
    public bool Execute(string line)
    {
        // The line splits into at most two parts, the command word and the whole rest, so names
        // with spaces survive. For example, "click  btSim " gives command click and argument
        // btSim, and a blank line gives no parts and does nothing.
        string[] parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string argument = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts.Length > 0 ? parts[0] : "")
        {
            case "":
                break;
            case "click":
                // The click runs inside the frame, after pending Start calls and before Update,
                // and the frame's input reports a click while it runs.
                Engine.Frame(click: () => Click(argument));
                break;
            case "key":
                // Case is ignored, so "key escape" gives KeyCode.Escape; Enum.TryParse also
                // accepts a number as the enum value.
                if (Enum.TryParse(argument, true, out KeyCode key))
                {
                    Engine.Frame(key);
                }
                else
                {
                    Console.WriteLine($"Unknown key: {argument}");
                }
                break;
            case "wait":
                if (float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                {
                    // The frame count is seconds / Step, rounded half to even. "wait 1" runs 50
                    // frames, "wait 0.01" gives 0.5 and so runs none, and a negative number runs
                    // none. The loop also stops in the frame after the game quits.
                    for (int i = 0; i < Math.Round(seconds / Engine.Step) && running; i++)
                    {
                        Engine.Frame();
                    }
                }
                else
                {
                    Console.WriteLine($"Not a number of seconds: {argument}");
                }
                break;
            case "show":
                Show();
                break;
            case "quit":
                running = false;
                break;
            default:
                Console.WriteLine(Help);
                break;
        }
        return running;
    }

    /// <summary>
    /// Imitates a pointer click without a raycast: it checks the conditions in Refusal, then calls
    /// the Button's onClick directly, so its listeners run but no pointer events do.
    /// </summary>
    static void Click(string name)
    {
        GameObject go = Engine.Find(name);
        // Find sees only active objects, so an inactive panel's buttons get this first message;
        // with duplicate names, the earliest-made object wins.
        string refusal = go == null ? $"No active object named {name}." : Refusal(go);
        if (refusal != null)
        {
            Console.WriteLine(refusal);
            return;
        }
        go.GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>Why a click on the object reaches no Button, or null when it does.</summary>
    static string Refusal(GameObject go)
    {
        // The checks run in this order and the first failure is reported: a Button exists, the
        // Button is interactable, any Image takes raycasts, then every CanvasGroup from the object
        // up to its root allows clicks.
        Button button = go.GetComponent<Button>();
        if (button == null)
        {
            return $"{go.name} has no Button.";
        }
        if (!button.interactable)
        {
            return $"{go.name} is not interactable.";
        }
        Image image = go.GetComponent<Image>();
        if (image != null && !image.raycastTarget)
        {
            return $"{go.name} is not a raycast target.";
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && (!group.blocksRaycasts || !group.interactable))
            {
                // When a group both blocks no raycasts and is not interactable, the message names
                // the raycasts.
                return $"{go.name} takes no clicks: the CanvasGroup on {t.name} " + (group.blocksRaycasts ? "is not interactable." : "blocks no raycasts.");
            }
        }
        return null;
    }

    /// <summary>
    /// Prints scene objects first, then those kept by DontDestroyOnLoad, each from Roots in
    /// creation order and indented one level.
    /// </summary>
    static void Show()
    {
        Console.WriteLine($"Scene {Engine.SceneName}");
        foreach (GameObject root in Engine.Roots)
        {
            if (!Engine.IsKept(root))
            {
                Print(root.transform, 1);
            }
        }
        Console.WriteLine("DontDestroyOnLoad");
        foreach (GameObject root in Engine.Roots)
        {
            if (Engine.IsKept(root))
            {
                Print(root.transform, 1);
            }
        }
    }

    /// <summary>One line an active object: its name and what a person would see of it.</summary>
    static void Print(Transform t, int depth)
    {
        // An inactive object is left out together with its whole subtree, since its children are
        // never visited.
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        List<string> parts = new List<string> { t.name };
        // Only what a person would see is listed: an Image counts when it has a sprite or a tint,
        // a Button only when it cannot be clicked, and other component types add nothing.
        foreach (Component component in t.GetComponents<Component>())
        {
            switch (component)
            {
                case Text text:
                    parts.Add($"\"{text.text}\"" + Tint(text.color));
                    break;
                case InputField field:
                    parts.Add($"field \"{field.text}\"");
                    break;
                case Image image when image.sprite != null || !image.color.Equals(Color.white):
                    parts.Add($"image {(image.sprite == null ? "none" : image.sprite.name)}" + Tint(image.color));
                    break;
                case CanvasGroup group:
                    parts.Add(FormattableString.Invariant($"alpha {group.alpha:0.##}"));
                    break;
                case Button button when !button.interactable:
                    parts.Add("not interactable");
                    break;
                case AudioSource source:
                    string clip = source.clip == null ? "none" : source.clip.name;
                    parts.Add(FormattableString.Invariant($"audio {clip} {(source.isPlaying ? "playing" : "stopped")} volume {source.volume:0.##}"));
                    break;
            }
        }
        if (!t.position.Equals(default(Vector3)))
        {
            parts.Add($"position {t.position}");
        }
        if (!t.eulerAngles.Equals(default(Vector3)))
        {
            parts.Add($"rotation {t.eulerAngles}");
        }
        if (!t.localScale.Equals(new Vector3(1, 1, 1)))
        {
            parts.Add($"scale {t.localScale}");
        }
        // Indentation is two spaces per level, so roots at depth 1 get two spaces and their
        // children four.
        Console.WriteLine(new string(' ', 2 * depth) + string.Join(", ", parts));
        for (int i = 0; i < t.childCount; i++)
        {
            Print(t.GetChild(i), depth + 1);
        }
    }

    static string Tint(Color color) => color.Equals(Color.white) ? "" : $" {color}";
}

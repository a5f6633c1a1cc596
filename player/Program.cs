/*
 * Drives the game from typed commands: Main starts the engine, then reads lines from standard
 * input until the engine quits or input ends. Each line goes to Run, which acts on a named object
 * and then runs a frame, advances time, or prints what is visible. Time only passes in fixed
 * Step-length frames, so a whole session is repeatable.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does the host's part: loads the scenes, runs the frames and turns typed commands into clicks.
/// </summary>
public static class Program
{
    /// <summary>
    /// Frame length in seconds; "wait" divides its seconds by this to get a frame count.
    /// </summary>
    const float Step = 0.02f;

    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // Echoing piped commands keeps each command next to the output it causes in a
            // transcript.
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            Run(line);
        }
    }

    /// <summary>
    /// Loads the boot scene and runs its first frame, which opens the menu.
    /// </summary>
    public static void Start()
    {
        Engine.Start(("Boot", Scenes.Boot), ("Menu", Scenes.Menu), ("Game", Scenes.Game));
        Engine.Frame(Step);
    }

    public static void Run(string line)
    {
        // At most two parts, so a name with spaces stays whole: "click Play Button" gives the name
        // "Play Button".
        string[] words = line.Trim().Split(' ', 2);
        string name = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "click":
                Act(name, o =>
                {
                    // A toggle is flipped before any button is clicked, and an object with both
                    // gets both; flipping always changes the value, so the toggle's listeners run.
                    Toggle toggle = o.GetComponent<Toggle>();
                    if (toggle) toggle.isOn = !toggle.isOn;
                    o.GetComponent<Button>()?.onClick.Invoke();
                });
                break;
            case "press":
                Act(name, o => o.GetComponents<IPointerDownHandler>().ToList().ForEach(h => h.OnPointerDown(new PointerEventData())));
                break;
            case "release":
                Act(name, o => o.GetComponents<IPointerUpHandler>().ToList().ForEach(h => h.OnPointerUp(new PointerEventData())));
                break;
            case "wait":
                // "wait 1.5" rounds 1.5 / 0.02 to 75 frames; zero or a negative time runs none,
                // and a quit stops the loop early.
                for (int i = (int)Math.Round(float.Parse(name, CultureInfo.InvariantCulture) / Step); i > 0 && !Engine.quit; i--)
                {
                    Engine.Frame(Step);
                }
                break;
            case "show":
                Show();
                break;
            case "":
                break;
            default:
                Console.WriteLine("Commands: click NAME, press NAME, release NAME, wait SECONDS, show");
                break;
        }
    }

    /// <summary>
    /// Input is handled within a frame, so the frame runs right after it.
    /// </summary>
    static void Act(string name, Action<GameObject> action)
    {
        GameObject target = GameObject.Find(name);
        if (!target)
        {
            Console.WriteLine("Nothing named \"" + name + "\" is on the screen");
            return;
        }
        Engine.Safe(() => action(target));
        Engine.Frame(Step);
    }

    /// <summary>
    /// A line for each active object that shows something: its text, toggle state, button or drawn
    /// image, indented under its parent.
    /// </summary>
    static void Show()
    {
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            // Fill below 1 is shown as a percentage (0.25 gives "25% full"), and any colour other
            // than white is printed.
            string parts = string.Concat(o.GetComponents<Text>().Select(t => " \"" + t.text + "\""))
                + string.Concat(o.GetComponents<Toggle>().Select(t => t.isOn ? " [on]" : " [off]"))
                + (o.GetComponent<Button>() != null ? " (button)" : "")
                + (o.GetComponent<IPointerDownHandler>() != null ? " (hold)" : "")
                + string.Concat(o.GetComponents<Image>().Where(i => i.IsActive()).Select(i => " " + i.sprite?.name
                    + (i.fillAmount < 1f ? " " + Mathf.Round(i.fillAmount * 100f) + "% full" : "")
                    + (i.color.r != 1f || i.color.g != 1f || i.color.b != 1f ? " colour " + i.color : "")));
            // Objects that show nothing print no line, though their children still do.
            if (parts.Length == 0) continue;
            int depth = 0;
            // Each ancestor adds two spaces of indent.
            for (GameObject p = o.parent; p != null; p = p.parent) depth++;
            Console.WriteLine(new string(' ', depth * 2) + o.name + ":" + parts);
        }
    }
}

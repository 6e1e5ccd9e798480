// The start: does Unity's part for the game in src/. It registers scenes 0, 2 and 3 (built in code), loads
// scene 0 and reads commands, one a line, until quit, Application.Quit or the end of input (see README).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Flags: "--data DIR" sets the data folder (default "save") and "--mobile" picks touch
    /// controls. Unknown flags are ignored, and a trailing "--data" with no value keeps the
    /// default.
    /// </summary>
    public static int Main(string[] args)
    {
        string data = "save";
        bool mobile = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else if (args[i] == "--mobile") mobile = true;
        }
        Start(data, mobile);
        string line;
        // Stops at the first of three: Engine.Quitting is set, "quit" is read, or ReadLine returns
        // null at the end of input.
        while (!Engine.Quitting && (line = Console.ReadLine()) != null)
        {
            // When input is piped or read from a file, each command is echoed so the output reads
            // as a transcript.
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            if (line.Trim() == "quit") break;
            // Only FormatException is caught here; any other exception thrown while running a
            // command ends Main.
            try { Console.Write(Execute(line)); }
            catch (FormatException e) { Console.WriteLine(e.Message); } // a number that isn't one: nothing was run
        }
        return 0;
    }

    /// <summary>Sets the data folder, registers the scenes and opens scene 0.</summary>
    public static void Start(string dataDir, bool mobile)
    {
        // The folder must exist before scripts write under persistentDataPath. A relative DIR is
        // made absolute here.
        Directory.CreateDirectory(dataDir);
        Application.persistentDataPath = Path.GetFullPath(dataDir);
        // Clears the quit flag and the time scale so that a second Start begins running at normal
        // speed.
        Engine.Quitting = false;
        Time.timeScale = 1;
        Scenes.Register(mobile);
        Engine.Load(0);
    }

    static KeyCode[] Keys(string names)
    {
        var keys = names?.Split('+');
        // Returns null if the argument is missing or any '+'-separated part is not a KeyCode name;
        // callers then print the key list. "LeftShift+A" gives two keys.
        return keys == null || keys.Any(k => !Enum.TryParse<KeyCode>(k, out _)) ? null : keys.Select(Enum.Parse<KeyCode>).ToArray();
    }

    static void Hold(KeyCode[] keys, bool pressed)
    {
        foreach (var k in keys) Engine.SetKey(k, pressed);
    }

    public static string Execute(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        // Parses with the invariant culture, so "0.5" is read the same way on every machine. A
        // missing word gives the fallback; a malformed one throws before the command acts.
        float Number(int i, float fallback) => words.Length > i ? float.Parse(words[i], CultureInfo.InvariantCulture) : fallback;
        switch (words[0])
        {
            case "wait":
                Engine.Run(Number(1, 1));
                return "";
            case "key":
                var keys = Keys(words.ElementAtOrDefault(1));
                if (keys == null) return $"keys are: {string.Join(", ", Enum.GetNames<KeyCode>())}\n";
                // Parsed before the keys go down, so a bad number leaves no key held.
                float seconds = Number(2, 0);
                Hold(keys, true);
                // One frame runs with the keys down even when the hold is 0 seconds.
                Engine.Frame();
                Engine.Run(seconds);
                Hold(keys, false);
                return "";
            case "click" when words.Length > 1:
                var button = Engine.FindActive<Button>(words[1]);
                // The held keys are parsed before the button check. The empty default makes both
                // Hold calls do nothing.
                var held = words.Length > 3 ? Keys(words[3]) : new KeyCode[0];
                if (button == null) return $"no active button {words[1]}\n";
                if (held == null) return $"keys are: {string.Join(", ", Enum.GetNames<KeyCode>())}\n";
                float heldFor = Number(2, 0);
                Hold(held, true);
                Engine.Click(button, heldFor);
                Hold(held, false);
                return "";
            case "rightclick":
                Engine.SetMouse(1, true);
                Engine.Frame();
                Engine.SetMouse(1, false);
                Engine.Frame();
                return "";
            case "type" when words.Length > 1:
                // Words from index 2 are rejoined with single spaces, so "type F  a   b" sets "a
                // b". With no text, the field is set to "".
                string text = string.Join(" ", words.Skip(2));
                var tmp = Engine.FindActive<TMP_InputField>(words[1]);
                var field = Engine.FindActive<InputField>(words[1]);
                // If both field kinds carry the name, the TMP field wins.
                if (tmp != null) tmp.text = text;
                else if (field != null) field.text = text;
                else return $"no active field {words[1]}\n";
                return "";
            case "pointer" when words.Length > 2:
                var target = Engine.FindActive<Transform>(words[1]);
                if (target == null) return $"no active object {words[1]}\n";
                // X and Y are used only when both are given; otherwise the target's world position
                // is used.
                var data = new PointerEventData { position = words.Length > 4 ? new Vector2(Number(3, 0), Number(4, 0)) : (Vector2)target.position };
                Engine.Guard(target, "pointer " + words[2], () =>
                {
                    if (words[2] == "down") target.GetComponent<IPointerDownHandler>()?.OnPointerDown(data);
                    else if (words[2] == "drag") target.GetComponent<IDragHandler>()?.OnDrag(data);
                    else if (words[2] == "up") target.GetComponent<IPointerUpHandler>()?.OnPointerUp(data);
                });
                Engine.Frame();
                return "";
            case "show":
                return words.Length > 1 ? TextView.Describe(words[1]) : TextView.Render();
            default:
                // Also reached by "click", "type" and "pointer" when they are short of the words
                // their "when" clauses require.
                return "commands: wait S | key KEY[+KEY] [S] | click BUTTON [S [KEY[+KEY]]] | rightclick | type FIELD TEXT | pointer OBJECT down|drag|up [X Y] | show [OBJECT] | quit\n";
        }
    }
}

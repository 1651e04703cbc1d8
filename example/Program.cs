// The start: plays the host's part in Unity's place. Registers and loads the scenes, then reads one
// command a line from standard input and prints one status line after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Parsing and formatting use the invariant culture, so "0.5" is read as a half and values
        // such as the volume print with a dot on any machine locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        UnityEngine.Random.InitState(1); // the same run for the same commands
        Scenes.Register();
        SceneManager.LoadScene(0);
        Console.WriteLine(Status());
        string line;
        // Input ends at end of stream or at a line that reads "quit" once trimmed; blank lines are
        // skipped before Do, so Do always gets at least one word.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length == 0) continue;
            string error = Do(line);
            // A command that fails prints only its error text and no status line.
            Console.WriteLine(error ?? Status());
        }
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Gives null when GameObject.Find gives null or when the object lacks a T, and Do turns that
    /// null into an error text.
    /// </summary>
    static T Find<T>(string name) where T : class => GameObject.Find(name)?.GetComponent<T>();

    /// <summary>Carries out one command; returns an error text, or null when it was done.</summary>
    public static string Do(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w[0])
        {
            // Steps exactly the given count and returns at once, so this command skips the
            // trailing frame step below.
            case "frames": Engine.Step(int.Parse(w[1])); return null;
            case "show": return null;
            case "play": Engine.Step(); SceneManager.LoadScene(1); return null;
            case "offline": Engine.online = false; return null;
            case "hold":
            case "release":
                bool down = w[0] == "hold";
                Input.SetKey(KeyCode.Mouse0, down);
                // The pointer list is copied with ToList before any handler runs, and only
                // handlers whose target is active in the hierarchy are called, each with down on
                // hold and up on release.
                foreach (var p in Scenes.pointers.Where(p => p.target.activeInHierarchy).ToList()) (down ? p.down : p.up)();
                break;
            case "key":
                // The key name is matched ignoring case, so "space" and "Space" both work; the key
                // is held for a single frame and released, and the trailing step below is skipped.
                if (!Enum.TryParse(w[1], true, out KeyCode key)) return "no key " + w[1];
                Input.SetKey(key, true);
                Engine.Step();
                Input.SetKey(key, false);
                return null;
            case "click":
                Button button = Find<Button>(w[1]);
                if (button == null) return "no button " + w[1] + " shows";
                // A button that is not interactable is not clicked, but the frame still steps, so
                // the command succeeds with no effect.
                if (button.interactable) EventSystem.pending.Enqueue(button.onClick.Invoke);
                break;
            case "toggle":
                Toggle toggle = Find<Toggle>(w[1]);
                if (toggle == null) return "no toggle " + w[1] + " shows";
                EventSystem.pending.Enqueue(() => toggle.isOn = !toggle.isOn);
                break;
            case "slide":
                Slider slider = Find<Slider>(w[1]);
                if (slider == null) return "no slider " + w[1] + " shows";
                // The value is parsed here rather than inside the queued action, so a bad number
                // fails at once.
                float value = F(w[2]);
                EventSystem.pending.Enqueue(() => slider.value = value);
                break;
            case "stick":
                bool held = F(w[1]) != 0 || F(w[2]) != 0;
                // Offsets are fractions of the stick radius around the stick centre: "stick 1 0"
                // puts the pointer at (300, 200), 100 px right of the centre, which VJHandler
                // reads as direction (1, 0); "stick 2 0" lands 200 px out, beyond the radius, and
                // gives no direction; "stick 0 0" releases the mouse button.
                Input.mousePosition = new Vector3(Scenes.StickX + F(w[1]) * Scenes.StickRadius, Scenes.StickY + F(w[2]) * Scenes.StickRadius, 0);
                Input.SetKey(KeyCode.Mouse0, held);
                break;
            case "tilt": Input.acceleration = new Vector3(F(w[1]), F(w[2]), 0); break;
            case "touch":
                // The pointer position is set before the click is queued, so the touch handler
                // sees the new position when the event system runs it.
                Input.mousePosition = new Vector3(F(w[1]), F(w[2]), 0);
                Button area = Find<Button>("TouchArea");
                if (area == null) return "the touch area doesn't show";
                EventSystem.pending.Enqueue(area.onClick.Invoke);
                break;
            default: return "unknown command: " + w[0];
        }
        // a UI event runs in the event system's Update, and shows on the next frame
        Engine.Step(EventSystem.pending.Count > 0 ? 2 : 1);
        return null;
    }

    /// <summary>The status line: scene, frame, what shows, and the sounds played since the last line.</summary>
    public static string Status()
    {
        // Watches that give null are left out, so hidden panels add nothing to the line.
        string values = string.Join(" ", Scenes.watches.Select(w => (w.label, value: w.value())).Where(w => w.value != null).Select(w => w.label + "=" + w.value));
        string sounds = string.Join(",", AudioSource.played.Select(p => p.clip + "@" + p.volume.ToString("0.00")));
        // Sounds are cleared once listed, so each play appears on exactly one status line.
        AudioSource.played.Clear();
        return $"[{SceneManager.GetActiveScene().name} frame {Time.frameCount}] {values}" + (sounds.Length > 0 ? " sounds=" + sounds : "");
    }
}

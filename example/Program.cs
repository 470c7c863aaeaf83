// The start: builds the scenes, loads "Boot" as the engine loads scene 0, then takes one command
// a line from standard input until `quit` or the end of input (see README).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Both the default for new threads and the current thread use the invariant culture, so
        // parsing such as the int.Parse in the click command and output such as the rotations
        // printed by rdrag read and write '.' decimals on any machine.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Start();
        string line;
        // Each pass does its work inside Execute, so the body stays empty; the loop ends at end of
        // input, when ReadLine returns null, or when Execute returns false for quit.
        while ((line = Console.ReadLine()) != null && Execute(line, Console.Out))
        {
        }
        Engine.Quit();
    }

    /// <summary>The engine's settings for this build, then scene 0.</summary>
    public static void Start(int seed = 1)
    {
        // With a fixed seed (1 unless a caller passes another), UnityEngine.Random gives the same
        // sequence on each run, so the same command script gives the same output.
        UnityEngine.Random.InitState(seed);
        Application.productName = "Ball Shooter";
        Application.identifier = "com.example.ballshooter";
        Application.version = "1.0";
        // The scenes must be registered before LoadScene can find "Boot" by name.
        Scenes.Register();
        SceneManager.LoadScene("Boot");
    }

    /// <summary>Runs one command; false for `quit`.</summary>
    public static bool Execute(string line, TextWriter output)
    {
        // Trimming and dropping empty entries make runs of spaces harmless: "  press  10 20 "
        // gives the words press, 10 and 20.
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        // Number parses the i-th word; a missing word throws IndexOutOfRangeException and a
        // non-numeric one FormatException, and neither is caught in Execute.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "quit":
                return false;
            case "wait":
                Engine.Run(Number(1));
                break;
            case "press":
                // The button stays held across later frames until release clears it.
                Input.mouseButtonsHeld[0] = true;
                Input.mousePosition = new Vector3(Number(1), Number(2));
                break;
            case "touch":
                // Any earlier touch is replaced, so the list holds one touch at most.
                Input.touchList.Clear();
                Input.touchList.Add(new Touch { position = new Vector2(Number(1), Number(2)) });
                break;
            case "release":
                // Release undoes both press and touch.
                Input.mouseButtonsHeld[0] = false;
                Input.touchList.Clear();
                break;
            case "rdrag":
                // The button and axes are set for exactly one frame and then reset, so "rdrag 5 0"
                // gives one frame with Mouse X 5 and Mouse Y 0.
                Input.mouseButtonsHeld[1] = true;
                Input.axes["Mouse X"] = Number(1);
                Input.axes["Mouse Y"] = Number(2);
                Engine.Frame();
                Input.mouseButtonsHeld[1] = false;
                Input.axes.Clear();
                foreach (var look in Engine.ActiveObjects().SelectMany(g => g.GetComponents<SmoothMouseLook>()))
                {
                    output.WriteLine(look.name + " turned to " + look.transform.rotation);
                }
                break;
            case "click":
                // The optional third word picks among same-named buttons, counting from 0; without
                // it the first one is clicked.
                Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 0, output);
                break;
            case "type":
                var box = Engine.ActiveObjects().Select(g => g.GetComponent<Text>()).FirstOrDefault(t => t != null && t.name == words[1]);
                if (box == null)
                {
                    output.WriteLine("no text " + words[1]);
                    break;
                }
                // The text is the rest of the line joined by single spaces, so "type Code GIFTA
                // 12" sets "GIFTA 12".
                box.text = string.Join(" ", words.Skip(2));
                break;
            case "menu":
                Menu(words[1], words[2], output);
                break;
            case "show":
                Show(output);
                break;
            default:
                output.WriteLine("unknown command: " + words[0]);
                break;
        }
        return true;
    }

    static void Click(string name, int index, TextWriter output)
    {
        // Skip(index) then FirstOrDefault: with two active "Rate" buttons, index 1 picks the
        // second; with only one, the result is null and the IMGUI buttons are tried.
        var button = Engine.ActiveObjects().Select(g => g.GetComponent<Button>()).Where(b => b != null && b.name == name).Skip(index).FirstOrDefault();
        if (button != null)
        {
            // The click comes in a frame, which then runs to its end.
            try
            {
                // An exception from the click is logged, so the frame below still runs and the
                // command loop goes on.
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            Engine.Frame();
        }
        else if (GUI.Drawn.Count(d => d == "[" + name + "]") > index)
        {
            // IMGUI buttons exist only as drawn "[name]" strings, and the index must be below the
            // number of times that string was drawn; the click is queued by name and index for
            // GUI, then a frame is run.
            GUI.QueueClick(name, index);
            Engine.Frame();
        }
        else
        {
            // The index is printed only when it is not 0, e.g. "no button Rate 1".
            output.WriteLine("no button " + name + (index > 0 ? " " + index : string.Empty));
        }
    }

    /// <summary>Runs a [ContextMenu] method of the first component of that type (the editor's menu).</summary>
    static void Menu(string type, string method, TextWriter output)
    {
        // Unlike the other commands, this walks every root and includes inactive children, so
        // hidden components can be reached; the match is on the short type name and the first one
        // found wins.
        var target = Engine.Roots.SelectMany(g => g.GetComponentsInChildren<MonoBehaviour>(true)).FirstOrDefault(c => c.GetType().Name == type);
        // The match is on the ContextMenu attribute's menu text, not the method name; a null
        // target also leaves menu null and prints the "no menu" line.
        var menu = target?.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(m => m.GetCustomAttribute<ContextMenu>()?.menuItem == method);
        if (menu == null)
        {
            output.WriteLine("no menu " + type + " " + method);
            return;
        }
        try
        {
            menu.Invoke(target, null);
        }
        catch (TargetInvocationException e)
        {
            // Reflection wraps what the method throws in TargetInvocationException, so the inner
            // exception is logged to name the real error.
            Debug.LogException(e.InnerException);
        }
    }

    /// <summary>One line per active element, indented by depth, then what IMGUI drew.</summary>
    static void Show(TextWriter output)
    {
        foreach (var go in Engine.ActiveObjects())
        {
            // A button alone puts an object in the list, in brackets, the same form Click looks
            // for in GUI.Drawn.
            bool shown = go.GetComponent<Button>() != null;
            string line = shown ? "[" + go.name + "]" : go.name;
            var text = go.GetComponent<Text>();
            var slider = go.GetComponent<Slider>();
            var image = go.GetComponent<Image>();
            var animator = go.GetComponent<Animator>();
            var box = go.GetComponent<BoxCollider2D>();
            // Newlines are escaped so each object stays on one output line.
            if (text != null) { line += ": \"" + text.text.Replace("\n", "\\n") + "\""; shown = true; }
            if (slider != null) { line += " = " + slider.value.ToString("0.00", CultureInfo.InvariantCulture); shown = true; }
            // Only a partial fill is printed: 0.25 adds " fill 0.25", a full image adds nothing.
            if (image != null && image.fillAmount < 1) { line += " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture); shown = true; }
            if (animator != null) { line += " <" + animator.lastTrigger + ">"; shown = true; }
            // The position is rounded to whole units: (360.4, 129.6) prints "@ (360, 130)".
            if (box != null) { line += " @ (" + go.transform.position.x.ToString("0", CultureInfo.InvariantCulture) + ", " + go.transform.position.y.ToString("0", CultureInfo.InvariantCulture) + ")"; shown = true; }
            if (shown)
            {
                int depth = 0;
                // Each parent above the object adds one level and two spaces; an object under
                // Canvas, then Templates, is at depth 2 and indented four spaces.
                for (var t = go.transform.parent; t != null; t = t.parent)
                {
                    depth++;
                }
                output.WriteLine(new string(' ', depth * 2) + line);
            }
        }
        foreach (var drawn in GUI.Drawn)
        {
            output.WriteLine("GUI " + drawn.Replace("\n", "\\n"));
        }
    }
}

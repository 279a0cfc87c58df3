// The start: does Unity's part on the engine stand-in. It registers the scenes, loads the first one,
// runs frames in real time and reads typed commands (a person's taps) from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const string Help = "commands: tap <name|path> | type <name|path> <text> | screen | wait <seconds> | focus off|on"
        + " | web <url> | send <object> <method> <value> | card <number> | drag <x> <y> [bar] | release | flip | rotate | quit";

    public static int Main(string[] args)
    {
        Scenes.RegisterAll();
        // --token <t> stands for a login made earlier: the token the lobby scenes read.
        int token = Array.IndexOf(args, "--token");
        // The second test makes sure a value follows the flag; "--token" given as the last
        // argument is left in args.
        if (token >= 0 && token + 1 < args.Length)
        {
            PlayerPrefs.SetString("Token", args[token + 1]);
            PlayerPrefs.Save();
            args = args.Where((a, i) => i != token && i != token + 1).ToArray();
        }
        string first = args.Length > 0 ? args[0] : "SplashScene";
        // Shared by the reader thread and the frame loop. It is set once input ends or "quit" is
        // typed, and RunRealTime then stops.
        bool quit = false;
        // The load is posted like every command, so it runs on the loop's thread rather than on
        // this one.
        Host.Post(() => SceneManager.LoadScene(first));
        Console.WriteLine("loading " + first + "; " + Help);
        // As a background thread it cannot keep the process alive after RunRealTime returns, even
        // while it is blocked in ReadLine.
        var reader = new Thread(() =>
        {
            string line;
            while (!quit && (line = Console.ReadLine()) != null)
            {
                // With a count of 3, the third word keeps the rest of the line, spaces included.
                // For example, "type Name Ann Lee" gives ["type", "Name", "Ann Lee"].
                string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                if (words[0] == "quit")
                    break;
                // The sleep happens on the reader thread, so frames keep running in real time
                // meanwhile. The posted command then only prints the screen.
                if (words[0] == "wait" && words.Length > 1)
                    Thread.Sleep(TimeSpan.FromSeconds(double.Parse(words[1], CultureInfo.InvariantCulture)));
                // The reader blocks until the posted command has run, so commands apply in order
                // and their output is not interleaved. It also keeps the captured line from being
                // overwritten by the next ReadLine before the lambda prints it.
                var done = new ManualResetEventSlim();
                Host.Post(() =>
                {
                    // A command's exception is printed as "failed" instead of ending the loop, and
                    // done is still set after this.
                    try { Console.WriteLine("> " + line + ": " + Run(words)); }
                    catch (Exception e) { Console.WriteLine("> " + line + ": failed: " + e.Message); }
                    Console.WriteLine(Host.Screen());
                    done.Set();
                });
                done.Wait();
            }
            // Reached on "quit" or at the end of input, for example when standard input is a file
            // that runs out.
            quit = true;
        }) { IsBackground = true };
        reader.Start();
        Host.RunRealTime(() => quit);
        return 0;
    }

    /// <summary>Runs one typed command on the player loop's thread and says what it did.</summary>
    public static string Run(string[] words)
    {
        // Missing arguments become the empty string, so a bare "type x" clears the field and a
        // bare "focus" turns focus on.
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "tap":
                GameObject target = FindActive(arg);
                if (target == null)
                    return "no active object " + arg;
                // Only the components the object has: a placeholder would make any asked for.
                Toggle toggle = target.GetComponentsInChildren<Toggle>().FirstOrDefault(t => t.gameObject == target);
                // A Toggle is checked first, so an object that has both a Toggle and a Button is
                // flipped rather than clicked.
                if (toggle != null)
                {
                    if (!toggle.interactable)
                        return target.name + " cannot be tapped";
                    toggle.isOn = !toggle.isOn;
                    return target.name + " isOn=" + toggle.isOn;
                }
                // The filter keeps only a Button on the target itself; buttons on its children are
                // not tapped through their parent.
                Button button = target.GetComponentsInChildren<Button>().FirstOrDefault(b => b.gameObject == target);
                if (button == null || !button.interactable || !button.enabled)
                    return target.name + " cannot be tapped";
                button.onClick.Invoke();
                return "tapped " + target.name;
            case "type":
                InputField field = FindActive(arg)?.GetComponent<InputField>();
                if (field == null)
                    return "no input field " + arg;
                field.text = words.Length > 2 ? words[2] : "";
                return "typed into " + field.name;
            case "screen":
            // The caller prints the screen after every command, and any delay for "wait" has
            // already passed on the reader thread.
            case "wait":
                return "";
            case "focus":
                Host.SetFocus(arg != "off");
                return "focus " + (arg != "off");
            case "web":
                WebViewObject web = UnityEngine.Object.FindObjectOfType<WebViewObject>();
                if (web == null)
                    return "no web view";
                web.Navigate(arg);
                return "navigated to " + arg;
            case "send":
                // The WebGL page's SendMessage, e.g. "send OrientationChange OnOrientationChanged 90".
                string[] call = (words.Length > 2 ? words[2] : "").Split(' ', 2);
                Host.SendMessage(arg, call[0], call.Length > 1 ? call[1] : "");
                return "sent " + call[0] + " to " + arg;
            default:
                return CardCommand(words) ?? "unknown; " + Help;
        }
    }

    /// <summary>Finds an active object by name or by a path from a root ("Canvas/Panel/Button"), as GameObject.Find does.</summary>
    static GameObject FindActive(string nameOrPath) => GameObject.Find(nameOrPath);

    /// <summary>
    /// Set by "card" and used by drag, release, flip and rotate. Before any "card" these hit a null
    /// reference, which is printed as failed. A new "card" replaces the previous one.
    /// </summary>
    static card squeezed;

    /// <summary>The card-squeeze widget, which no scene holds: made here from its layout.</summary>
    static string CardCommand(string[] words)
    {
        switch (words[0])
        {
            case "card":
                squeezed = Scenes.CreateCard(uint.Parse(words[1]));
                squeezed.CardFlipped.AddListener(n => Console.WriteLine("card " + n + " flipped face up"));
                return "card " + words[1] + " dealt face down";
            case "drag":
                // words[2] still holds "y [bar]", so it is split again. For example, "drag 10 20
                // left" gives xy = ["10", "20", "left"].
                string[] xy = words.Skip(1).SelectMany(w => w.Split(' ')).ToArray();
                // The position is set before the checks, so a drag already under way only follows
                // the pointer and ignores any bar argument.
                Host.MousePosition = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
                if (squeezed.pageDragging)
                    return "dragging to " + Host.MousePosition;
                // A person can press only a bar on show: the upright ones, or the sideways ones once the card is turned.
                string bar = xy.Length > 2 ? xy[2] : "bottom";
                bool sideways = squeezed.hPosition;
                Image pressed = bar == "left" ? (sideways ? squeezed.horisontalCornerBLDragBar : squeezed.cornerBLDragBar)
                    : bar == "right" ? (sideways ? squeezed.horisontalCornerBRDragBar : squeezed.cornerBRDragBar)
                    : sideways ? squeezed.horisontalDragBar : squeezed.dragBar;
                if (!pressed.gameObject.activeInHierarchy)
                    return "no " + bar + " bar to drag";
                if (bar == "left" && sideways) squeezed.MouseDragFromBLCornerHorisontal();
                else if (bar == "left") squeezed.MouseDragFromBLCorner();
                else if (bar == "right" && sideways) squeezed.MouseDragFromBRCornerHorisontal();
                else if (bar == "right") squeezed.MouseDragFromBRCorner();
                else squeezed.MouseDrag();
                return "dragging " + bar + " to " + Host.MousePosition;
            case "release":
                squeezed.MouseRelease();
                return "released";
            case "flip":
                squeezed.InstaFlip();
                return "flipped";
            case "rotate":
                if (!squeezed.rotateBar.gameObject.activeInHierarchy)
                    return "no rotate bar";
                squeezed.OnRotate();
                return "rotated";
        }
        // Null lets Run fall back to the help text for unknown commands.
        return null;
    }
}

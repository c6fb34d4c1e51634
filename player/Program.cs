using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: registers the scenes, loads the one named by the first argument on the
/// platform named by the second, runs its first frame, then the commands read from standard input,
/// and quits at their end.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Host.UsePrefsFile("playerprefs.txt");
        if (args.Length > 1)
        {
            Host.SetPlatform(Enum.Parse<RuntimePlatform>(args[1]));
        }

        Host.Load(args.Length > 0 ? args[0] : "MainMenu");
        Host.Frame();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Commands.Run(line);
        }

        Host.Quit();
    }
}

/// <summary>
/// The typed commands: click NAME, key NAME, axis NAME VALUE, wait SECONDS and show.
/// </summary>
public static class Commands
{
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "click" when words.Length == 2:
                Click(words[1]);
                break;
            case "key" when words.Length == 2:
                Host.KeyUp(Enum.Parse<KeyCode>(words[1]));
                Host.Frame();
                break;
            case "axis" when words.Length == 3:
                Host.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "wait" when words.Length == 2:
                Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("commands: click NAME, key NAME, axis NAME VALUE, wait SECONDS, show");
                break;
        }
    }

    /// <summary>Presses and releases over the active button of that name, a frame each.</summary>
    static void Click(string name)
    {
        var button = GameObject.Find(name);
        if (button == null || button.GetComponent<DialogButton>() == null)
        {
            Console.WriteLine("no active button " + name);
            return;
        }

        var hud = GameObject.FindGameObjectWithTag("HUDCamera").GetComponent<Camera>();
        var point = hud.WorldToScreenPoint(button.transform.position);
        Host.Press(point);
        Host.Frame();
        Host.Release(point);
        Host.Frame();
    }

    /// <summary>A line for each active object with a text (name: text) or a button (name).</summary>
    static void Show()
    {
        foreach (var o in Host.Objects.Where(o => o.activeInHierarchy))
        {
            if (o.GetComponent<TextMesh>() != null)
            {
                Console.WriteLine(o.name + ": " + o.GetComponent<TextMesh>().text.Replace("\n", " "));
            }
            else if (o.GetComponent<DialogButton>() != null)
            {
                Console.WriteLine(o.name);
            }
        }
    }
}

// Stand-in for the Unity player: loads the start scene (the main camera and the GameController),
// runs frames of simulated time and reads typed commands, one a line, from standard input:
//   click PATH   clicks the Button at PATH, then runs one frame
//   touch X Y    the left mouse button goes down at screen point X Y, and up on the next frame
//   wait SECONDS runs frames for that much game time
//   show [PATH]  prints the active objects under PATH (all roots when none)
//   quit         ends the program, as the end of input does; both send OnApplicationQuit to the scripts
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Start();
        Run(Console.In, Console.Out);
    }

    /// <summary>Loads the start scene and runs its first frame.</summary>
    public static void Start()
    {
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(2.6f, 6.5f, -10f);
        camera.AddComponent<Camera>();
        new GameObject("GameController").AddComponent<GameController>();
        for (int i = 0; i < 3; i++) Lifecycle.Frame();
    }

    public static void Run(TextReader input, TextWriter output)
    {
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "quit") break;
            if (line.Length > 0) output.WriteLine(Command(line));
        }
        foreach (MonoBehaviour mb in Lifecycle.Active()) Lifecycle.Call(mb, "OnApplicationQuit");
    }

    /// <summary>Carries out one typed command and answers what came of it.</summary>
    public static string Command(string line)
    {
        string[] parts = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "click": return Click(arg);
            case "touch":
                string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (xy.Length != 2 || !float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                    || !float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)) return "usage: touch X Y";
                Input.Press(x, y);
                Lifecycle.Frame();
                Lifecycle.Frame();
                return "touched " + arg;
            case "wait":
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) return "usage: wait SECONDS";
                Wait(seconds);
                return "waited " + arg + " s";
            case "show": return Show(arg);
            default: return "unknown command: " + parts[0] + " (click PATH, touch X Y, wait SECONDS, show [PATH], quit)";
        }
    }

    public static void Wait(float seconds)
    {
        for (float t = 0; t < seconds - 1e-4f; t += Time.unscaledDeltaTime) Lifecycle.Frame();
    }

    public static string Click(string path)
    {
        GameObject go = Scene.FindPath(path);
        Button button = go == null ? null : go.GetComponent<Button>();
        if (button == null) return "no button at " + path;
        if (!go.activeInHierarchy) return path + " is not active";
        if (!button.enabled || !button.interactable) return path + " is not interactable";
        button.onClick.Invoke();
        Lifecycle.Frame();
        return "clicked " + path;
    }

    public static string Show(string path)
    {
        var sb = new StringBuilder();
        if (path.Length == 0) { foreach (var root in Scene.roots.ToList()) Print(root, 0, sb); }
        else
        {
            GameObject go = Scene.FindPath(path);
            if (go == null) return "nothing at " + path;
            if (!go.activeInHierarchy) return path + " is not active";
            Print(go, 0, sb);
        }
        return sb.ToString().TrimEnd();
    }

    static void Print(GameObject go, int depth, StringBuilder sb)
    {
        if (!go.activeSelf) return;
        sb.Append(new string(' ', depth * 2)).Append(go.name);
        foreach (Component c in go.GetComponents<Component>())
        {
            switch (c)
            {
                case Text t: sb.Append(" \"").Append(t.text).Append('"'); break;
                case Image i when !i.enabled: sb.Append(" [image hidden]"); break;
                case Image i when i.fillAmount < 1f: sb.Append(" fill=").Append(i.fillAmount.ToString("0.00", CultureInfo.InvariantCulture)); break;
                case Image i when i.sprite != null && i.sprite.name.StartsWith("downloaded"): sb.Append(" [").Append(i.sprite.name).Append(']'); break;
                case Button b: sb.Append(b.interactable && b.enabled ? " [button]" : " [button, off]"); break;
                case TextMesh m: sb.Append(" '").Append(m.text).Append('\''); break;
                case Transform tr when go.GetComponent<Collider2D>() != null:
                    sb.Append(" at ").Append(tr.position.ToString()); break;
            }
        }
        sb.AppendLine();
        foreach (Transform child in go.transform.children.ToList()) Print(child.gameObject, depth + 1, sb);
    }
}

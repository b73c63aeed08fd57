// The host: starts the game, reads commands a line each and turns them into frames and input.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Launch(args.Length > 0 ? args[0] : null);
        Console.Write(Screen());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Console.Write(Command(line));
    }

    public static void Launch(string promo)
    {
        Scenes.promoLink = promo;
        Scenes.Assets();
        Engine.Start(Scenes.count, Scenes.Build);
        Engine.Frame();
    }

    public static string Command(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait":
                Engine.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                return "";
            case "key":
                Input.anyKey = true;
                Engine.Frame();
                return "";
            case "escape":
                Input.anyKey = true;
                Input.keyDown = KeyCode.Escape;
                Engine.Frame();
                return "";
            case "click":
                Button button = Engine.Components<Button>().FirstOrDefault(b => b.name == arg && b.interactable);
                if (button == null)
                    return "no active button " + arg + "\n";
                Input.anyKey = true;
                Engine.Frame();
                button.onClick.Invoke();
                Engine.Frame();
                return "";
            case "swipe":
                float dx = float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture);
                for (int i = 0; i <= 10 && !Engine.quit; i++)
                {
                    Input.anyKey = true;
                    Input.touches = new[] { new Touch { position = new Vector2(UnityEngine.Screen.width / 2 + dx * i / 10, UnityEngine.Screen.height / 2), phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved } };
                    Engine.Frame();
                }
                return "";
            case "screen":
                return Screen();
            case "":
                return "";
            default:
                return "commands: wait S, key, click NAME, escape, swipe DX, screen\n";
        }
    }

    public static string Screen()
    {
        StringBuilder s = new StringBuilder("level " + Application.loadedLevel + "\n");
        foreach (Text t in Engine.Components<Text>().Where(t => !string.IsNullOrEmpty(t.text) && t.transform.parent?.GetComponent<Button>() == null))
            s.Append("text " + t.name + ": " + t.text.Replace("\n", " ") + "\n");
        foreach (Button b in Engine.Components<Button>())
        {
            Text label = b.gameObject.GetComponentInChildren<Text>();
            s.Append("button " + b.name + (string.IsNullOrEmpty(label?.text) ? "" : " \"" + label.text.Replace("\n", " ") + "\"") + (b.interactable ? "" : " (disabled)") + "\n");
        }
        foreach (Image i in Engine.Components<Image>().Where(i => i.fillAmount < 1))
            s.Append("image " + i.name + " fill " + i.fillAmount.ToString("F2") + "\n");
        foreach (MeshRenderer m in Engine.Components<MeshRenderer>().Where(m => m.enabled))
            s.Append("mesh " + m.name + " at " + m.transform.position + " material " + m.material.name + "\n");
        foreach (LineRenderer l in Engine.Components<LineRenderer>().Where(l => l.enabled))
            s.Append("line " + l.positions[0] + " to " + l.positions[1] + "\n");
        foreach (string d in Engine.drawn)
            s.Append("drawn " + d + "\n");
        if (Camera.main != null)
            s.Append("camera at " + Camera.main.transform.position + " looking " + Camera.main.transform.forward + "\n");
        GameObject ball = GameObject.Find("GolfBall");
        if (ball != null)
            s.Append("ball at " + ball.transform.position + "\n");
        return s.ToString();
    }
}

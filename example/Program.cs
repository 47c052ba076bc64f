// The host: loads defaultScene, reads commands from standard input, runs frames of 0.02 s and
// prints the screen as text (see README.md).
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Open("defaultScene");
        string line;
        while (!Application.quitting && (line = Console.ReadLine()) != null)
        {
            var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (word.Length == 0)
                continue;
            if (word[0] == "wait")
                for (int i = (int)Math.Round(float.Parse(word[1]) / 0.02f); i > 0 && !Application.quitting; i--)
                    Engine.Step(0.02f);
            else if (word[0] == "mouse")
                Input.mousePosition = new Vector3(float.Parse(word[1]), float.Parse(word[2]), 0);
            else if (word[0] == "press" || word[0] == "release")
                Input.SetButton(word[0] == "press");
            else if (word[0] == "key")
                Input.SetKey(word[1]);
            else if (word[0] == "screen")
                Console.Write(Show());
            else
                Console.WriteLine("commands: wait S, mouse X Y, press, release, key NAME, screen");
        }
    }

    /// <summary>
    /// The screen as text: status, texts, 3D texts, the controls drawn last frame, then every
    /// object with a renderer at its screen point and depth.
    /// </summary>
    public static string Show()
    {
        var screen = new StringBuilder();
        screen.AppendLine($"scene {Application.loadedLevelName}, time scale {Time.timeScale}, volume {AudioListener.volume}, cursor {(Screen.showCursor ? "shown" : "hidden")}, quality {QualitySettings.currentLevel}");
        foreach (var o in Engine.objects)
            if (o.GetComponent(typeof(GUIText)) is GUIText text)
                screen.AppendLine($"text {o.name}: {text.text}");
        foreach (var o in Engine.objects)
            if (o.GetComponent(typeof(TextMesh)) is TextMesh mesh)
                screen.AppendLine($"mesh {o.name}: {mesh.text}");
        foreach (var c in GUI.drawn)
            screen.AppendLine($"gui {c.kind} {c.text} at {c.rect.x},{c.rect.y} size {c.rect.width}x{c.rect.height}");
        foreach (var o in Engine.objects)
        {
            if (o.renderer == null)
                continue;
            var p = Camera.main.WorldToScreenPoint(o.transform.position);
            screen.Append($"object {o.name} at {Math.Round(p.x)},{Math.Round(p.y)}");
            if (o.animation?.playing != null)
                screen.Append(" playing " + o.animation.playing);
            if (o.renderer.material.mainTexture != null)
                screen.Append(" texture " + o.renderer.material.mainTexture.name);
            // The camera is orthographic, so motion toward it shows only in the depth.
            screen.AppendLine($" depth {Math.Round(p.z, 1)}");
        }
        return screen.ToString();
    }
}

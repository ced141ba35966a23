// The start: a console program that does the engine's part. It builds the game's scenes in code, loads
// LanguageSelection and reads the player's input, one line at a time: a button's name clicks that button
// in the open scene, `wait N` lets N seconds of frames run, `show` prints the screen, `quit` or the end of
// input stops.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    public static void Start()
    {
        Scenes.Register();
        Engine.Start("LanguageSelection");
    }

    /// <summary>Clicks the active button of that name in the open scene, then lets a frame run.</summary>
    public static bool Click(string name)
    {
        var button = Engine.Objects.Where(o => o.name == name).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
        if (button == null) return false;
        button.onClick.Invoke();
        Engine.Frame();
        return true;
    }

    /// <summary>Prints the active objects with their text, sprite and position, and which has focus.</summary>
    public static void Show()
    {
        Console.WriteLine("Scene " + SceneManager.GetActiveScene().name);
        foreach (var o in Engine.Objects.Where(o => o.transform.parent == null)) Show(o, "  ");
        Console.WriteLine("Focus: " + EventSystem.current?.currentSelectedGameObject?.name);
    }

    static void Show(GameObject o, string indent)
    {
        var text = o.GetComponent<TextMeshProUGUI>()?.text;
        var sprite = o.GetComponent<Image>()?.sprite;
        Console.WriteLine(indent + o.name + " at " + o.transform.localPosition + (text == null ? "" : " text \"" + text + "\"") + (sprite == null ? "" : " sprite " + sprite.name));
        foreach (Transform child in o.transform)
            if (child.gameObject.activeSelf) Show(child.gameObject, indent + "  ");
    }

    static void Main()
    {
        Start();
        string line;
        while (!Engine.QuitCalled && (line = Console.ReadLine()?.Trim()) != null && line != "quit")
        {
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            if (line == "show") Show();
            else if (line.StartsWith("wait ") && float.TryParse(line.Substring(5), NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds)) Engine.Run(seconds);
            else if (line.Length > 0 && !Click(line)) Console.WriteLine("No button " + line + " in this scene");
        }
        if (Engine.QuitCalled) Console.WriteLine("The game quit.");
    }
}

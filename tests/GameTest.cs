using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in engine keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the example's scenes on settings of its own, apart from the player's, and reads what the game prints.</summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".txt");
        File.Delete(PlayerPrefs.path);
        Console.SetOut(output);
    }

    public void Dispose() => Console.SetOut(console);

    /// <summary>What the game printed since the last call.</summary>
    protected string Printed()
    {
        var printed = output.ToString();
        output.GetStringBuilder().Clear();
        return printed;
    }

    protected static GameObject Find(string name) => Engine.Objects.First(o => o.name == name);

    protected static string Sprite(string name) => Find(name).GetComponent<Image>().sprite.name;

    protected static void Click(string name, int times = 1)
    {
        for (int i = 0; i < times; i++) Assert.True(Game.Click(name), "no button " + name);
    }

    /// <summary>Starts the game and goes from the language screen to the given scene.</summary>
    protected static void Open(string button = null)
    {
        Game.Start();
        Click("Language");
        Engine.Run(1.5f);
        if (button == null) return;
        Click(button);
        Engine.Run(1.5f);
    }
}

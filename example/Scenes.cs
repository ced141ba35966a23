// The game's scenes, built in code as the scripts expect them wired (engine scenes are not written).
// Art is a blank placeholder: sprites are named by their index, cards carry their name as text.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        Engine.Scenes["LanguageSelection"] = LanguageSelection;
        Engine.Scenes["MainMenu"] = MainMenu;
    }

    static void LanguageSelection()
    {
        var manager = Make("Manager", null, "Manager");
        var game = manager.AddComponent<GameSceneManager>();
        game.Music = new AudioClip { name = "Music" };
        game.MenuInt = new AudioClip { name = "MenuInt" };
        game.Right = new AudioClip { name = "Right" };
        game.Wrong = new AudioClip { name = "Wrong" };
        game.MusicSource = Source(manager, game.Music, true);
        game.MenusSource = Source(manager, game.MenuInt, false);
        game.QuestionsSource = Source(manager, null, false);
        game.VolumeIndicators = Sprites(11);

        var canvas = Canvas(out var call, out var first);
        first.LanguageButton = SceneButton("Language", canvas, "MainMenu");
        Button("ResetSettings", canvas, game.DestroyPrefs);
    }

    static void MainMenu()
    {
        var canvas = Canvas(out var call, out var first);
        var menu = Panel("MenuPanel", canvas, true, new Vector3(-1920, 0, 0));
        var settings = Panel("SettingsPanel", canvas, false, new Vector3(1920, 0, 0));
        var credits = Panel("CreditsPanel", canvas, false, new Vector3(0, -1080, 0));

        first.StartButton = first.MainMenuButton = SceneButton("LoneRider", menu.gameObject, "LoneRiderMode");
        SceneButton("Generator", menu.gameObject, "GroupPartyGenerator");
        Button("Settings", menu.gameObject, call.MenuSound, menu.Toggle, settings.Toggle, first.CalledSettings);
        Button("Credits", menu.gameObject, call.MenuSound, menu.Toggle, credits.Toggle, first.CalledCredits);
        Button("Exit", menu.gameObject, call.CallExit);

        Indicators(settings.gameObject);
        first.SettingsButton = Button("MusicUp", settings.gameObject, call.MusicUp);
        Button("MusicDown", settings.gameObject, call.MusicDown);
        Button("SFXUp", settings.gameObject, call.SFXUp);
        Button("SFXDown", settings.gameObject, call.SFXDown);
        Button("CloseSettings", settings.gameObject, call.MenuSound, settings.Toggle, menu.Toggle, first.CalledMainMenu);
        first.CreditsButton = Button("CloseCredits", credits.gameObject, call.MenuSound, credits.Toggle, menu.Toggle, first.CalledMainMenu);
    }

    /// <summary>What every scene has: an EventSystem, and a canvas with ScreenResolutionManager, CallToManager and FirstSelection.</summary>
    static GameObject Canvas(out CallToManager call, out FirstSelection first)
    {
        Make("EventSystem").AddComponent<EventSystem>();
        var canvas = Make("Canvas");
        canvas.AddComponent<ScreenResolutionManager>();
        call = canvas.AddComponent<CallToManager>();
        first = canvas.AddComponent<FirstSelection>();
        return canvas;
    }

    /// <summary>The images tagged Music and SFX, which show the two volume levels.</summary>
    static void Indicators(GameObject parent)
    {
        Make("MusicLevel", parent, "Music").AddComponent<Image>();
        Make("SFXLevel", parent, "SFX").AddComponent<Image>();
    }

    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.SetParent(parent?.transform);
        return o;
    }

    static GameObject Button(string name, GameObject parent, params UnityAction[] calls)
    {
        var o = Make(name, parent);
        var button = o.AddComponent<Button>();
        foreach (var call in calls) button.onClick.AddListener(call);
        return o;
    }

    /// <summary>A button with its own CallToManager, which loads the given scene.</summary>
    static GameObject SceneButton(string name, GameObject parent, string scene)
    {
        var call = Make(name, parent).AddComponent<CallToManager>();
        call.SceneCalled = scene;
        call.gameObject.AddComponent<Button>().onClick.AddListener(call.SceneToLoad);
        return call.gameObject;
    }

    static UIExpander Panel(string name, GameObject parent, bool visible, Vector3 hidden)
    {
        var panel = Make(name, parent).AddComponent<UIExpander>();
        panel.visible = visible;
        panel.hiddenPosition = hidden;
        panel.shownPosition = Vector3.zero;
        return panel;
    }

    static AudioSource Source(GameObject o, AudioClip clip, bool playOnAwake)
    {
        var source = o.AddComponent<AudioSource>();
        source.clip = clip;
        source.playOnAwake = playOnAwake;
        return source;
    }

    static Sprite[] Sprites(int count) => Enumerable.Range(0, count).Select(i => new Sprite { name = i.ToString() }).ToArray();
}

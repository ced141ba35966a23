// The game's scenes, built in code as the scripts expect them wired (engine scenes are not written).
// Art is a blank placeholder: sprites are named by their index, cards carry their name as text.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Each builder runs inside Engine.Load. Load has already set the active scene and raised its
/// building flag, so every object made here joins the scene being built. No component is woken
/// until the builder returns, so fields set after AddComponent are already in place when Awake and
/// OnEnable run.
/// </summary>
public static class Scenes
{
    /// <summary>Card prefabs: question i goes with answer i (ItemValue i); answers from 500 on are decoys.</summary>
    static readonly List<GameObject> Questions = Cards("Question", 500), Answers = Cards("Answer", 900), Actions = Cards("Action", 41);

    /// <summary>
    /// The keys are the names that Engine.Start and the SceneButton calls below pass. For any other
    /// name, Engine.Load prints that the scene is not in the build and loads nothing.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes["LanguageSelection"] = LanguageSelection;
        Engine.Scenes["MainMenu"] = MainMenu;
        Engine.Scenes["LoneRiderMode"] = LoneRiderMode;
        Engine.Scenes["GroupPartyGenerator"] = GroupPartyGenerator;
    }

    static void LanguageSelection()
    {
        // This is the only object any builder gives the tag Manager. GameSceneManager and the
        // three audio sources sit on it.
        var manager = Make("Manager", null, "Manager");
        var game = manager.AddComponent<GameSceneManager>();
        game.Music = new AudioClip { name = "Music" };
        game.MenuInt = new AudioClip { name = "MenuInt" };
        game.Right = new AudioClip { name = "Right" };
        game.Wrong = new AudioClip { name = "Wrong" };
        // As built, only the music source is set to play when woken, and it has a clip. The menu
        // source has playOnAwake off, and the questions source has no clip.
        game.MusicSource = Source(manager, game.Music, true);
        game.MenusSource = Source(manager, game.MenuInt, false);
        game.QuestionsSource = Source(manager, null, false);
        // Eleven sprites, named 0 through 10.
        game.VolumeIndicators = Sprites(11);

        var canvas = Canvas(out var call, out var first);
        // SceneButton gives the Language button its own CallToManager, which loads MainMenu.
        first.LanguageButton = SceneButton("Language", canvas, "MainMenu");
        Button("ResetSettings", canvas, game.DestroyPrefs);
    }

    static void MainMenu()
    {
        var canvas = Canvas(out var call, out var first);
        var menu = Panel("MenuPanel", canvas, true, new Vector3(-1920, 0, 0));
        var settings = Panel("SettingsPanel", canvas, false, new Vector3(1920, 0, 0));
        var credits = Panel("CreditsPanel", canvas, false, new Vector3(0, -1080, 0));

        // The chained assignment makes one button serve as both StartButton and MainMenuButton.
        first.StartButton = first.MainMenuButton = SceneButton("LoneRider", menu.gameObject, "LoneRiderMode");
        SceneButton("Generator", menu.gameObject, "GroupPartyGenerator");
        // Listeners run in the order given here, each inside Engine.Catch. An exception in
        // MenuSound or a Toggle is printed, and the later listeners still run.
        Button("Settings", menu.gameObject, call.MenuSound, menu.Toggle, settings.Toggle, first.CalledSettings);
        Button("Credits", menu.gameObject, call.MenuSound, menu.Toggle, credits.Toggle, first.CalledCredits);
        Button("Exit", menu.gameObject, call.CallExit);

        Indicators(settings.gameObject);
        first.SettingsButton = Button("MusicUp", settings.gameObject, call.MusicUp);
        Button("MusicDown", settings.gameObject, call.MusicDown);
        Button("SFXUp", settings.gameObject, call.SFXUp);
        Button("SFXDown", settings.gameObject, call.SFXDown);
        Button("CloseSettings", settings.gameObject, call.MenuSound, settings.Toggle, menu.Toggle, first.CalledMainMenu);
        // CloseCredits is the credits panel's FirstSelection button, just as MusicUp is the
        // settings panel's.
        first.CreditsButton = Button("CloseCredits", credits.gameObject, call.MenuSound, credits.Toggle, menu.Toggle, first.CalledMainMenu);
    }

    static void LoneRiderMode()
    {
        // The discard drops the canvas's CallToManager, which this scene wires to no button.
        var canvas = Canvas(out _, out var first);
        Indicators(canvas);
        var trivia = Make("TriviaMode", canvas).AddComponent<TriviaMode>();
        trivia.Questions = Questions;
        trivia.Answers = Answers;
        var loneRiderWindow = Panel("LoneRiderWindow", canvas, true, new Vector3(-1920, 0, 0));
        // The question, answer and stats windows get their own shown positions and easing.
        // LoneRiderWindow keeps the defaults of Vector3 zero and Lerp.
        var questionWindow = Panel("QuestionWindow", canvas, false, new Vector3(0, 1200, 0), new Vector3(0, 200, 0), UIExpander.LerpType.Hermite);
        var answerWindow = Panel("AnswerWindow", canvas, false, new Vector3(0, -1300, 0), new Vector3(0, -300, 0), UIExpander.LerpType.Berp);
        var statsWindow = Panel("StatsWindow", canvas, false, new Vector3(1920, 0, 0), Vector3.zero, UIExpander.LerpType.Sinerp);
        questionWindow.disableChildrenWhenHidden = answerWindow.disableChildrenWhenHidden = true;
        trivia.LoneRiderWindow = loneRiderWindow.gameObject;
        trivia.QuestionWindow = questionWindow.gameObject;
        trivia.AnswerWindow = answerWindow.gameObject;
        trivia.StatsWindow = statsWindow.gameObject;

        // The order in which this dictionary enumerates decides the order the buttons are made in.
        // ModeButton keeps the first button the loop makes.
        var modes = new Dictionary<string, UnityAction>
        {
            ["Questions20"] = trivia.Questions20_Mode,
            ["Questions100"] = trivia.Questions100_Mode,
            ["Questions300"] = trivia.Questions300_Mode,
            ["QuestionsAll"] = trivia.QuestionsALL_Mode,
        };
        foreach (var mode in modes)
        {
            // Each mode button runs its mode method first, then toggles the three windows, then
            // calls ResetTimer and ModeSelected, in the order added.
            var button = Button(mode.Key, trivia.LoneRiderWindow, mode.Value, loneRiderWindow.Toggle, questionWindow.Toggle, answerWindow.Toggle, trivia.ResetTimer, first.ModeSelected);
            first.ModeButton ??= button;
        }

        trivia.QuestionPanel = Make("QuestionPanel", trivia.QuestionWindow);
        trivia.TimerObject = Make("Timer", trivia.QuestionWindow).AddComponent<Image>();
        trivia.TimerIndicators = Sprites(16);
        UnityAction[] pressed = { trivia.Button1Pressed, trivia.Button2Pressed, trivia.Button3Pressed, trivia.Button4Pressed };
        // Builds Answer1 to Answer4. Because listeners run in the order added, each button's own
        // pressed handler runs before CheckAnswer. Example: i = 2 gives Answer3, which calls
        // Button3Pressed and then CheckAnswer.
        trivia.AnswerButton = pressed.Select((press, i) => Button("Answer" + (i + 1), trivia.AnswerWindow, press, trivia.CheckAnswer)).ToArray();
        first.AnswerButton = trivia.AnswerButton[0];
        trivia.RightIndicator = Make("Right", canvas);
        trivia.WrongIndicator = Make("Wrong", canvas);
        // These are made inactive during the build, so Load does not wake them. A later
        // SetActive(true) outside a build wakes them then, running Awake and OnEnable.
        trivia.RightIndicator.SetActive(false);
        trivia.WrongIndicator.SetActive(false);

        trivia.RightOfTotalQ = Text("RightOfTotal", trivia.StatsWindow, "");
        trivia.TotalQ = Text("Total", trivia.StatsWindow, "");
        first.StatsButton = Button("PlayAgain", trivia.StatsWindow, trivia.ResetMode, statsWindow.Toggle, answerWindow.Toggle, loneRiderWindow.Toggle);
        SceneButton("Menu", canvas, "MainMenu");
    }

    static void GroupPartyGenerator()
    {
        var canvas = Canvas(out _, out var first);
        Indicators(canvas);
        var generator = Make("GeneratorMode", canvas).AddComponent<GeneratorMode>();
        generator.Actions = Actions;
        generator.Questions = Questions;
        generator.Answers = Answers;
        // The second board faces the players across the table, a mirror of the first.
        var board = Make("Board1", canvas);
        var board2 = Make("Board2", canvas);
        board.transform.localPosition = new Vector3(0, -270, 0);
        board2.transform.localPosition = new Vector3(0, 270, 0);
        generator.ActionPanel = Make("ActionPanel", board);
        generator.QuestionPanel = Make("QuestionPanel", board);
        generator.AnswerPanel = Make("AnswerPanel", board);
        generator.ActionPanel2 = Make("ActionPanel2", board2);
        generator.QuestionPanel2 = Make("QuestionPanel2", board2);
        generator.AnswerPanel2 = Make("AnswerPanel2", board2);

        generator.ActivateTimer = true;
        generator.Timer = Make("Timer", canvas);
        generator.TimerObject = Make("TimerImage", generator.Timer).AddComponent<Image>();
        generator.TimerIndicators = Sprites(16);
        // HidePanel is made with no listeners, and the next line adds one that deactivates the
        // button itself. It starts inactive, so Game.Click cannot find it until something
        // activates it.
        generator.HidePanel = Button("HidePanel", canvas);
        generator.HidePanel.GetComponent<Button>().onClick.AddListener(() => generator.HidePanel.SetActive(false));
        generator.HidePanel.SetActive(false);
        // Each Text call both sets a GeneratorMode field and fills the array. The names Score1 to
        // Score4 then name the buttons below.
        var scores = new[] { generator.Score1 = Text("Score1", canvas, ""), generator.Score2 = Text("Score2", canvas, ""), generator.Score3 = Text("Score3", canvas, ""), generator.Score4 = Text("Score4", canvas, "") };

        first.GeneratorButton = Button("NextCard", canvas, generator.RefreshCard);
        Button("StartTimer", canvas, generator.TimerStart);
        Button("ResetTimer", canvas, generator.ResetTimer);
        UnityAction[] up = { generator.Score1Increase, generator.Score2Increase, generator.Score3Increase, generator.Score4Increase };
        UnityAction[] down = { generator.Score1Decrease, generator.Score2Decrease, generator.Score3Decrease, generator.Score4Decrease };
        for (int i = 0; i < 4; i++)
        {
            // Example: i = 0 makes Score1Up, which calls Score1Increase, and Score1Down, which
            // calls Score1Decrease.
            Button(scores[i].name + "Up", canvas, up[i]);
            Button(scores[i].name + "Down", canvas, down[i]);
        }
        Button("SwitchTimer", canvas, generator.SwitchTimer);
        Button("SwitchHideAnswer", canvas, generator.SwitchHideAnswer);
        // ResetList runs before RecalculateList because listeners run in the order added.
        Button("Reshuffle", canvas, generator.ResetList, generator.RecalculateList);
        SceneButton("Menu", canvas, "MainMenu");
    }

    /// <summary>What every scene has: an EventSystem, and a canvas with ScreenResolutionManager, CallToManager and FirstSelection.</summary>
    static GameObject Canvas(out CallToManager call, out FirstSelection first)
    {
        // Every scene makes a new EventSystem. When Load wakes it, its OnEnable makes it
        // EventSystem.current, replacing the previous scene's one.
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

    /// <summary>
    /// A null parent leaves the object at the root. The GameObject constructor adds it to the
    /// active scene, which during a build is already the scene being built.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.SetParent(parent?.transform);
        return o;
    }

    /// <summary>
    /// With no calls, the button has an empty onClick, as HidePanel needs before its own listener
    /// is added.
    /// </summary>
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
        // SceneCalled is set before Load wakes the scene, so it is in place when CallToManager's
        // Awake runs.
        var call = Make(name, parent).AddComponent<CallToManager>();
        call.SceneCalled = scene;
        call.gameObject.AddComponent<Button>().onClick.AddListener(call.SceneToLoad);
        return call.gameObject;
    }

    /// <summary>
    /// Shown defaults to Vector3 zero and easing to Lerp. Only visible, the two positions and the
    /// easing are set here.
    /// </summary>
    static UIExpander Panel(string name, GameObject parent, bool visible, Vector3 hidden, Vector3 shown = default, UIExpander.LerpType easing = UIExpander.LerpType.Lerp)
    {
        var panel = Make(name, parent).AddComponent<UIExpander>();
        panel.visible = visible;
        panel.hiddenPosition = hidden;
        panel.shownPosition = shown;
        panel.animationMethod = easing;
        return panel;
    }

    static GameObject Text(string name, GameObject parent, string text)
    {
        // A null parent makes a prefab through Engine.Prefab. It belongs to no scene, so it stays
        // out of Engine.Objects and is never woken or updated. Game.Click and the Find methods
        // cannot see it.
        var o = parent == null ? Engine.Prefab(name) : Make(name, parent);
        o.AddComponent<TextMeshProUGUI>().text = text;
        return o;
    }

    /// <summary>
    /// The cards are built once, when the static fields are initialised. Because they are prefabs,
    /// scene loads never remove them, and every scene shares the same lists. Example:
    /// Cards("Question", 500) makes "Question 0" through "Question 499", each showing its name as
    /// text with ItemValue equal to its index.
    /// </summary>
    static List<GameObject> Cards(string kind, int count) => Enumerable.Range(0, count).Select(i =>
    {
        var card = Text(kind + " " + i, null, kind + " " + i);
        card.AddComponent<ItemValue>().QandA_ItemValue = i;
        return card;
    }).ToList();

    /// <summary>
    /// The source is added during the build, so its OnEnable waits until Load wakes the scene.
    /// </summary>
    static AudioSource Source(GameObject o, AudioClip clip, bool playOnAwake)
    {
        var source = o.AddComponent<AudioSource>();
        source.clip = clip;
        source.playOnAwake = playOnAwake;
        return source;
    }

    /// <summary>
    /// Example: Sprites(16) gives sprites named 0 through 15.
    /// </summary>
    static Sprite[] Sprites(int count) => Enumerable.Range(0, count).Select(i => new Sprite { name = i.ToString() }).ToArray();
}

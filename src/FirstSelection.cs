/*
 * Sets which UI object the EventSystem treats as selected, so keyboard or gamepad navigation
 * starts on a known button. Start picks the starting button from the active scene's name. The
 * public methods move the selection to the first button of a panel when that panel is opened.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Sirenix.OdinInspector;

public class FirstSelection : MonoBehaviour
{
    [TabGroup("Buttons", "Language Selection")] public GameObject LanguageButton;
    [TabGroup("Buttons", "Main Menu")] public GameObject StartButton;
    [TabGroup("Buttons", "Main Menu")] public GameObject MainMenuButton;
    [TabGroup("Buttons", "Main Menu")] public GameObject SettingsButton;
    [TabGroup("Buttons", "Main Menu")] public GameObject CreditsButton;
    [TabGroup("Buttons", "Lone Rider")] public GameObject ModeButton;
    [TabGroup("Buttons", "Lone Rider")] public GameObject AnswerButton;
    [TabGroup("Buttons", "Lone Rider")] public GameObject StatsButton;
    [TabGroup("Buttons", "Generator Mode")] public GameObject GeneratorButton;

    /// <summary>
    /// Checks the active scene's name against four fixed names, and at most one can match. For any
    /// other scene the current selection is left unchanged.
    /// </summary>
    void Start()
    {
        Scene currentScene = SceneManager.GetActiveScene();

        if (currentScene.name ==  "LanguageSelection") 
        {
            EventSystem.current.SetSelectedGameObject(LanguageButton);
        }
        if (currentScene.name ==  "MainMenu") 
        {
            EventSystem.current.SetSelectedGameObject(StartButton);
        }
        if (currentScene.name ==  "LoneRiderMode") 
        {
            EventSystem.current.SetSelectedGameObject(ModeButton);
        }
        if (currentScene.name ==  "GroupPartyGenerator") 
        {
            EventSystem.current.SetSelectedGameObject(GeneratorButton);
        }


    }
    /// <summary>
    /// Each of these methods replaces the current selection with one assigned button, whatever
    /// scene is active.
    /// </summary>
    public void CalledMainMenu() 
    {
        EventSystem.current.SetSelectedGameObject(MainMenuButton);
    }
    public void CalledSettings() 
    {
        EventSystem.current.SetSelectedGameObject(SettingsButton);
    }
    public void CalledCredits() 
    {
        EventSystem.current.SetSelectedGameObject(CreditsButton);
    }
    public void ModeSelected() 
    {
        EventSystem.current.SetSelectedGameObject(AnswerButton);
    }
    public void StatsCalled() 
    {
        EventSystem.current.SetSelectedGameObject(StatsButton);
    }


}

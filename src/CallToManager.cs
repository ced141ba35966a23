/*
 * Gives scene UI one component whose public methods forward to the persistent GameSceneManager,
 * which Start finds by tag and caches. Most methods first play the menu sound and then run the
 * action. RightSound, WrongSound and CallPrefsUpdate skip the menu sound.
 */
using UnityEngine;

public class CallToManager : MonoBehaviour
{
    public GameObject Manager;
    public GameSceneManager managerScript;

    public string SceneCalled;
    // Start is called before the first frame update
    void Start()
    {
        // An object tagged Manager must exist when Start runs; otherwise Manager is null and the
        // GetComponent call throws.
        Manager = GameObject.FindGameObjectWithTag("Manager");
        managerScript = Manager.GetComponent<GameSceneManager>();

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SceneToLoad()
    {
        managerScript.PlayMenu();
        // The name is set before LoadScene starts its wait, and the coroutine reads it only once
        // the delay ends.
        managerScript.ChangeSceneName(SceneCalled);
        managerScript.LoadScene();
    }

    public void MusicUp()
    {
        managerScript.PlayMenu();
        managerScript.MusicIncrease();
    }

    public void MusicDown()
    {
        managerScript.PlayMenu();
        managerScript.MusicDecrease();
    }

    public void SFXUp()
    {
        managerScript.PlayMenu();
        managerScript.SFXIncrease();
    }

    public void SFXDown()
    {
        managerScript.PlayMenu();
        managerScript.SFXDecrease();
    }

    public void MenuSound()
    {
        managerScript.PlayMenu();
    }

    public void WrongSound()
    {
        managerScript.PlayWrong();
    }

    public void RightSound()
    {
        managerScript.PlayRight();
    }

    public void CallPrefsUpdate()
    {
        managerScript.UpdatePrefs();
    }

    public void CallExit()
    {
        managerScript.PlayMenu();
        managerScript.ExitGame();
    }
}

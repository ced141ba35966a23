/*
 * Keeps one audio and scene controller alive across scene loads. It stores music and effects
 * levels in PlayerPrefs under four keys and applies them to three AudioSources and two indicator
 * Images. OnEnable seeds the keys and subscribes to scene loads, Start keeps the first instance
 * and removes later copies, and each load then runs UpdatePrefs to reapply the stored levels. The
 * four step methods each reread all four keys, move one channel by one notch and write all four
 * back, so PlayerPrefs rather than the fields holds the lasting state.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Sirenix.OdinInspector;
using UnityEngine.UI;
using UnityEngine.Audio;
public class GameSceneManager : MonoBehaviour
{
    [BoxGroup("Variables")]
    public string NewLevel;
    [BoxGroup("Variables")]
    public float Delay = 1.5f;
    [BoxGroup("Variables")]
    public float DelaytoLoad = 0.5f;

    [TabGroup("PlayerPrefs","P_Pref_Volume")]
    public float MusicVolumeRealValue;
    [TabGroup("PlayerPrefs", "P_Pref_Volume")]
    public int MusicIndicatorValue;
    [TabGroup("PlayerPrefs", "P_Pref_Volume")]
    public float SFXVolumeRealValue;
    [TabGroup("PlayerPrefs", "P_Pref_Volume")]
    public int SFXIndicatorValue;

    [TabGroup("Indicators")]
    public Image MusicIndicator;
    [TabGroup("Indicators")]
    public Image SFXIndicator;
    [TabGroup("Indicators")]
    public Sprite[] VolumeIndicators;
    [TabGroup("Sound", "Mixer")]
    public AudioMixer Master;
    [TabGroup("Sound", "MusicSource")]
    public AudioSource MusicSource;
    [TabGroup("Sound", "MusicSource")]
    public AudioClip Music;
    [TabGroup("Sound", "SFXSource")]
    public AudioSource MenusSource;
    [TabGroup("Sound", "SFXSource")]
    public AudioClip MenuInt;
    [TabGroup("Sound", "SFXSource")]
    public AudioSource QuestionsSource;
    [TabGroup("Sound", "SFXSource")]
    public AudioClip Right;
    [TabGroup("Sound", "SFXSource")]
    public AudioClip Wrong;
    public void OnEnable()
    {
        Debug.Log("OnEnable called");
        // Subscribing here means the handler is in place before the next scene load.
        SceneManager.sceneLoaded += OnSceneLoaded;
        // Only MusicVolume is checked, and its presence is taken to mean all four keys exist. A
        // first run stores full volume: 1.0 and notch 10 for both channels.
        if (!PlayerPrefs.HasKey("MusicVolume"))
        {
            MusicVolumeRealValue = 1.0f;
            SFXVolumeRealValue = 1.0f;
            MusicIndicatorValue = 10;
            SFXIndicatorValue = 10;
            PlayerPrefs.SetFloat("MusicVolume", MusicVolumeRealValue);
            PlayerPrefs.SetInt("MusicIndicator", MusicIndicatorValue);
            PlayerPrefs.SetFloat("SFXVolume", SFXVolumeRealValue);
            PlayerPrefs.SetInt("SFXIndicator", SFXIndicatorValue);
            // Writes the keys to disk now instead of waiting for the application to quit.
            PlayerPrefs.Save();
        }
        
    }
    public void OnDisable()
    {
        // A removed copy stops listening, so only the surviving manager answers scene loads.
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }
    public void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Debug.Log("SceneLoadedCalled");
        // Runs once the loaded scene's objects exist, so UpdatePrefs can find that scene's tagged
        // indicator objects.
        UpdatePrefs();
    }
    public void Start()
    {
        // Counts every active object tagged Manager, so this object must carry that tag. A copy in
        // a newly loaded scene sees the persisted instance and destroys itself, while the first
        // instance marks itself to survive scene loads.
        if (GameObject.FindGameObjectsWithTag("Manager").Length > 1)
        {
            Destroy(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
        }
    }
    public void Update()
    {
        // A zero notch forces the field to 0.001 every frame. Only the field changes here, not the
        // stored pref or any AudioSource volume, and the next step method rereads the pref over
        // it.
        if(MusicIndicatorValue == 0)
        {
            //mute
            MusicVolumeRealValue = 0.001f;
        }
        if(SFXIndicatorValue==0)
        {
            SFXVolumeRealValue = 0.001f;
        }
        
    }
    
    public void UpdatePrefs()
    {
        Scene InUse = SceneManager.GetActiveScene();
        
        // Only these three scenes are treated as holding indicator images. They must contain
        // objects tagged Music and SFX that carry an Image, or the lookups fail with a null
        // reference.
        if (InUse.name == "MainMenu"||InUse.name=="LoneRiderMode"||InUse.name=="GroupPartyGenerator")
        {
            GameObject MusicIndicatorSet = GameObject.FindGameObjectWithTag("Music");
            MusicIndicator = MusicIndicatorSet.GetComponent<Image>();

            GameObject SFXIndicatorSet = GameObject.FindGameObjectWithTag("SFX");
            SFXIndicator = SFXIndicatorSet.GetComponent<Image>();

            // A missing key reads as 0 here, and the HasKey check below decides whether the values
            // are applied.
            MusicVolumeRealValue = PlayerPrefs.GetFloat("MusicVolume");
            SFXVolumeRealValue = PlayerPrefs.GetFloat("SFXVolume");
            MusicIndicatorValue = PlayerPrefs.GetInt("MusicIndicator");
            SFXIndicatorValue = PlayerPrefs.GetInt("SFXIndicator");
            // In these scenes nothing is applied once the keys are gone, for example after
            // DestroyPrefs; the fields then hold zeros.
            if (PlayerPrefs.HasKey("MusicVolume"))
            {
                MusicSource.volume = MusicVolumeRealValue;
                MenusSource.volume = SFXVolumeRealValue;
                QuestionsSource.volume = SFXVolumeRealValue;
                MusicIndicator.sprite = VolumeIndicators[MusicIndicatorValue];
                SFXIndicator.sprite = VolumeIndicators[SFXIndicatorValue];
            }
        }
        else
        {
            // Other scenes have no indicator images, so only the three AudioSources are set.
            MusicVolumeRealValue = PlayerPrefs.GetFloat("MusicVolume");
            SFXVolumeRealValue = PlayerPrefs.GetFloat("SFXVolume");
            MusicIndicatorValue = PlayerPrefs.GetInt("MusicIndicator");
            SFXIndicatorValue = PlayerPrefs.GetInt("SFXIndicator");
            if (PlayerPrefs.HasKey("MusicVolume"))
            {
                MusicSource.volume = MusicVolumeRealValue;
                MenusSource.volume = SFXVolumeRealValue;
                QuestionsSource.volume = SFXVolumeRealValue;
            }
            else
            {
                // Defaults reach the sources but are not written back; the next step method stores
                // them.
                MusicVolumeRealValue = 1.0f;
                SFXVolumeRealValue = 1.0f;
                MusicIndicatorValue = 10;
                SFXIndicatorValue = 10;
                MusicSource.volume = MusicVolumeRealValue;
                MenusSource.volume = SFXVolumeRealValue;
                QuestionsSource.volume = SFXVolumeRealValue;
            }
        }
        
    }

    /// <summary>
    /// Rereads storage, steps the music notch up and saves. Example: stored 7 and 0.7 become 8 and
    /// about 0.8, showing sprite 8. At 10 and 1.0 nothing changes and the same values are
    /// rewritten. MusicIndicator and SFXIndicator must already point at images, which UpdatePrefs
    /// sets only in the three menu scenes.
    /// </summary>
    public void MusicIncrease()
    {
        MusicVolumeRealValue = PlayerPrefs.GetFloat("MusicVolume");
        SFXVolumeRealValue = PlayerPrefs.GetFloat("SFXVolume");
        MusicIndicatorValue = PlayerPrefs.GetInt("MusicIndicator");
        SFXIndicatorValue = PlayerPrefs.GetInt("SFXIndicator");
        if (PlayerPrefs.HasKey("MusicVolume"))
        {
            Debug.Log("Previous Value Exists and Increased");
            //If there was a saved value in here before 
            if (MusicIndicatorValue < 10&&MusicVolumeRealValue<1.0f)
            {
                MusicIndicatorValue += 1;
                MusicVolumeRealValue += 0.1f;
            }
            PlayerPrefs.SetFloat("MusicVolume",MusicVolumeRealValue);
            PlayerPrefs.SetInt("MusicIndicator",MusicIndicatorValue);
            PlayerPrefs.SetFloat("SFXVolume", SFXVolumeRealValue);
            PlayerPrefs.SetInt("SFXIndicator", SFXIndicatorValue);
            PlayerPrefs.Save();
            
            MusicIndicator.sprite = VolumeIndicators[MusicIndicatorValue];
            SFXIndicator.sprite = VolumeIndicators[SFXIndicatorValue];
            MusicSource.volume = MusicVolumeRealValue;
        }
        else
        {
            Debug.Log("Previous Value Doesnt Exists and Increased");
            // With no stored keys the defaults are already at the top, so the guard below never
            // passes and this branch just stores full volume.
            MusicVolumeRealValue = 1.0f;
            SFXVolumeRealValue = 1.0f;
            MusicIndicatorValue = 10;
            SFXIndicatorValue = 10;
            if (MusicIndicatorValue < 10 && MusicVolumeRealValue < 1.0f)
            {
                MusicIndicatorValue += 1;
                MusicVolumeRealValue += 0.1f;
            }
            PlayerPrefs.SetFloat("MusicVolume", MusicVolumeRealValue);
            PlayerPrefs.SetInt("MusicIndicator", MusicIndicatorValue);
            PlayerPrefs.SetFloat("SFXVolume", SFXVolumeRealValue);
            PlayerPrefs.SetInt("SFXIndicator", SFXIndicatorValue);
            PlayerPrefs.Save();

            MusicIndicator.sprite = VolumeIndicators[MusicIndicatorValue];
            SFXIndicator.sprite = VolumeIndicators[SFXIndicatorValue];
            MusicSource.volume = MusicVolumeRealValue;
        }
        
    }

    /// <summary>
    /// The mirror of MusicIncrease. Example: stored 3 and 0.3 become 2 and about 0.2.
    /// </summary>
    public void MusicDecrease()
    {
        MusicVolumeRealValue = PlayerPrefs.GetFloat("MusicVolume");
        SFXVolumeRealValue = PlayerPrefs.GetFloat("SFXVolume");
        MusicIndicatorValue = PlayerPrefs.GetInt("MusicIndicator");
        SFXIndicatorValue = PlayerPrefs.GetInt("SFXIndicator");
        if (PlayerPrefs.HasKey("MusicVolume"))
        {
            Debug.Log("Previous Value Exists and Decreased");
            //If there was a saved value in here before 
            if (MusicIndicatorValue > 0 && MusicVolumeRealValue > 0.001f)
            {
                MusicIndicatorValue -= 1;
                MusicVolumeRealValue -= 0.1f;
            }
            PlayerPrefs.SetFloat("MusicVolume", MusicVolumeRealValue);
            PlayerPrefs.SetInt("MusicIndicator", MusicIndicatorValue);
            PlayerPrefs.SetFloat("SFXVolume", SFXVolumeRealValue);
            PlayerPrefs.SetInt("SFXIndicator", SFXIndicatorValue);
            PlayerPrefs.Save();

            MusicIndicator.sprite = VolumeIndicators[MusicIndicatorValue];
            SFXIndicator.sprite = VolumeIndicators[SFXIndicatorValue];
            MusicSource.volume = MusicVolumeRealValue;
        }
        else
        {
            Debug.Log("Previous Value Doesnt Exists and Decreased");
            // Starting from these defaults, the guard always passes, so this branch stores notch 9
            // and 0.9.
            MusicVolumeRealValue = 1.0f;
            SFXVolumeRealValue = 1.0f;
            MusicIndicatorValue = 10;
            SFXIndicatorValue = 10;
            if (MusicIndicatorValue > 0 && MusicVolumeRealValue > 0.001f)
            {
                MusicIndicatorValue -= 1;
                MusicVolumeRealValue -= 0.1f;
            }
            PlayerPrefs.SetFloat("MusicVolume", MusicVolumeRealValue);
            PlayerPrefs.SetInt("MusicIndicator", MusicIndicatorValue);
            PlayerPrefs.SetFloat("SFXVolume", SFXVolumeRealValue);
            PlayerPrefs.SetInt("SFXIndicator", SFXIndicatorValue);
            PlayerPrefs.Save();

            MusicIndicator.sprite = VolumeIndicators[MusicIndicatorValue];
            SFXIndicator.sprite = VolumeIndicators[SFXIndicatorValue];
            MusicSource.volume = MusicVolumeRealValue;
        }
    }

    /// <summary>
    /// Follows the MusicIncrease pattern for the effects channel. The new level goes to both
    /// MenusSource and QuestionsSource, and the music values are rewritten unchanged.
    /// </summary>
    public void SFXIncrease()
    {
        MusicVolumeRealValue = PlayerPrefs.GetFloat("MusicVolume");
        SFXVolumeRealValue = PlayerPrefs.GetFloat("SFXVolume");
        MusicIndicatorValue = PlayerPrefs.GetInt("MusicIndicator");
        SFXIndicatorValue = PlayerPrefs.GetInt("SFXIndicator");
        if (PlayerPrefs.HasKey("MusicVolume"))
        {
            Debug.Log("Previous Value Exists and Increased");
            //If there was a saved value in here before 
            if (SFXIndicatorValue < 10 && SFXVolumeRealValue < 1.0f)
            {
                SFXIndicatorValue += 1;
                SFXVolumeRealValue += 0.1f;
            }
            PlayerPrefs.SetFloat("SFXVolume", SFXVolumeRealValue);
            PlayerPrefs.SetInt("SFXIndicator", SFXIndicatorValue);
            PlayerPrefs.SetFloat("MusicVolume", MusicVolumeRealValue);
            PlayerPrefs.SetInt("MusicIndicator", MusicIndicatorValue);
            PlayerPrefs.Save();

            MusicIndicator.sprite = VolumeIndicators[MusicIndicatorValue];
            SFXIndicator.sprite = VolumeIndicators[SFXIndicatorValue];
            MenusSource.volume = SFXVolumeRealValue;
            QuestionsSource.volume = SFXVolumeRealValue;
        }
        else
        {
            Debug.Log("Previous Value Doesnt Exists and Increased");
            // The defaults sit at the top, so nothing is stepped and full volume is stored.
            MusicVolumeRealValue = 1.0f;
            SFXVolumeRealValue = 1.0f;
            MusicIndicatorValue = 10;
            SFXIndicatorValue = 10;
            if (SFXIndicatorValue < 10 && SFXVolumeRealValue < 1.0f)
            {
                SFXIndicatorValue += 1;
                SFXVolumeRealValue += 0.1f;
            }
            PlayerPrefs.SetFloat("SFXVolume", SFXVolumeRealValue);
            PlayerPrefs.SetInt("SFXIndicator", SFXIndicatorValue);
            PlayerPrefs.SetFloat("MusicVolume", MusicVolumeRealValue);
            PlayerPrefs.SetInt("MusicIndicator", MusicIndicatorValue);
            PlayerPrefs.Save();

            MusicIndicator.sprite = VolumeIndicators[MusicIndicatorValue];
            SFXIndicator.sprite = VolumeIndicators[SFXIndicatorValue];
            MenusSource.volume = SFXVolumeRealValue;
            QuestionsSource.volume = SFXVolumeRealValue;
        }
    }

    /// <summary>
    /// The mirror of SFXIncrease. Example: stored 5 and 0.5 become 4 and about 0.4 on both effect
    /// sources.
    /// </summary>
    public void SFXDecrease()
    {
        MusicVolumeRealValue = PlayerPrefs.GetFloat("MusicVolume");
        SFXVolumeRealValue = PlayerPrefs.GetFloat("SFXVolume");
        MusicIndicatorValue = PlayerPrefs.GetInt("MusicIndicator");
        SFXIndicatorValue = PlayerPrefs.GetInt("SFXIndicator");
        if (PlayerPrefs.HasKey("MusicVolume"))
        {
            Debug.Log("Previous Value Exists and Decreased");
            //If there was a saved value in here before 
            if (SFXIndicatorValue > 0 && SFXVolumeRealValue > 0.001f)
            {
                SFXIndicatorValue -= 1;
                SFXVolumeRealValue -= 0.1f;
            }
            PlayerPrefs.SetFloat("SFXVolume", SFXVolumeRealValue);
            PlayerPrefs.SetInt("SFXIndicator", SFXIndicatorValue);
            PlayerPrefs.SetFloat("MusicVolume", MusicVolumeRealValue);
            PlayerPrefs.SetInt("MusicIndicator", MusicIndicatorValue);
            PlayerPrefs.Save();

            MusicIndicator.sprite = VolumeIndicators[MusicIndicatorValue];
            SFXIndicator.sprite = VolumeIndicators[SFXIndicatorValue];
            MenusSource.volume = SFXVolumeRealValue;
            QuestionsSource.volume = SFXVolumeRealValue;
        }
        else
        {
            Debug.Log("Previous Value Doesnt Exists and Decreased");
            // Starting from these defaults, the guard always passes, so this branch stores effects
            // notch 9 and 0.9.
            MusicVolumeRealValue = 1.0f;
            SFXVolumeRealValue = 1.0f;
            MusicIndicatorValue = 10;
            SFXIndicatorValue = 10;
            if (SFXIndicatorValue > 0 && SFXVolumeRealValue > 0.001f)
            {
                SFXIndicatorValue -= 1;
                SFXVolumeRealValue -= 0.1f;
            }
            PlayerPrefs.SetFloat("SFXVolume", SFXVolumeRealValue);
            PlayerPrefs.SetInt("SFXIndicator", SFXIndicatorValue);
            PlayerPrefs.SetFloat("MusicVolume", MusicVolumeRealValue);
            PlayerPrefs.SetInt("MusicIndicator", MusicIndicatorValue);
            PlayerPrefs.Save();

            MusicIndicator.sprite = VolumeIndicators[MusicIndicatorValue];
            SFXIndicator.sprite = VolumeIndicators[SFXIndicatorValue];
            MenusSource.volume = SFXVolumeRealValue;
            QuestionsSource.volume = SFXVolumeRealValue;
        }
        
    }
    public void PlayMenu()
    {
        // Plays whatever clip MenusSource already holds; no clip is assigned here.
        MenusSource.Play();
    }
    
    public void PlayRight()
    {
        // The clip is assigned before Play, and Play restarts the shared source with it.
        QuestionsSource.clip = Right;
        QuestionsSource.Play();
    }
    public void PlayWrong()
    {
        QuestionsSource.clip = Wrong;
        QuestionsSource.Play();
    }

    public void ChangeSceneName(string sceneName)
    {
        NewLevel = sceneName;
    }

    public void LoadScene()
    {
        // Runs the wait on this object, which persists across loads, so the wait continues after
        // the calling UI object's scene is unloaded.
        StartCoroutine(LoadLevelAfterDelay(Delay));
    }

    IEnumerator LoadLevelAfterDelay(float delay)
    {
        
        yield return new WaitForSeconds(delay);
        // NewLevel is read only now, so a ChangeSceneName call during the wait changes the
        // destination. The name must match a scene included in the build.
        SceneManager.LoadScene(NewLevel);
    }

    public void ExitGame()
    {
        // Application.Quit has no effect inside the editor.
        Application.Quit();
    }

    public void DestroyPrefs()
    {
        // Removes every PlayerPrefs key, not only the four volume keys. After this, the HasKey
        // checks take their default branches.
        PlayerPrefs.DeleteAll();
    }
    
}

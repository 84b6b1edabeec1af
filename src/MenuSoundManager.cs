/*
 * Plays menu sound effects and menu background music through two audio sources, reached from
 * anywhere via a lazily found static instance. Clips from the inspector are registered under
 * string IDs at Start, and volume changes arrive as option events. Each scene load decides from an
 * inspector list whether the music keeps playing. Every volume set here is the options value
 * scaled by menuSoundsModifier.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuSoundManager : MonoBehaviour
{
    public AudioClip BUTTON_CLICKED;
    public AudioClip KICK_PLAYER;
    public AudioClip PLAYER_JOINED_ROOM;

    public AudioSource menuMusicSource;
    public AudioSource menuSFXSsource;
    [Header("Scenes in which no menu music should be played")]
    public LoadingController.Scenes[] musicDisabledScenes;

    /// <summary>
    /// Created by Init on the first access to instance, so the static methods can use it before
    /// Start has run.
    /// </summary>
    Dictionary<string, AudioClip> soundDictionary = null;

    OptionsModel audioOptions;

    /// <summary>
    /// Multiplier on every volume, from 0 to 2; at 0.5, a music option of 0.8 gives a source volume
    /// of 0.4.
    /// </summary>
    [Range(0.0f, 2f)]
    public float menuSoundsModifier;

    static MenuSoundManager manager;

    public static MenuSoundManager instance
    {
        get
        {
            if (!manager)
            {
                // Searches loaded scenes for the first MenuSoundManager; one must exist for this
                // getter to return a usable object.
                manager = FindObjectOfType(typeof(MenuSoundManager)) as MenuSoundManager;

                manager.Init();
            }
            return manager;
        }
    }

    void Init()
    {
        if (soundDictionary == null)
        {
            soundDictionary = new Dictionary<string, AudioClip>();
        }
    }

    // Use this for initialization
    void Start()
    {
        // Reading instance here runs Init, so the dictionary exists before the AddSound calls
        // below.
        MenuSoundManager man = instance;

        SceneManager.sceneLoaded += OnSceneLoaded;

        EventManager.StartListening("optionsMusicVolumeChanged", UpdateMusicVolume);
        EventManager.StartListening("optionsSFXVolumeChanged", UpdateSFXVolume);

        audioOptions = ModelManager.instance.GetModel("OptionsModel") as OptionsModel;

        // Clips left empty in the inspector are skipped by AddSound, and PlayMenuSoundFX then
        // plays nothing for that ID.
        AddSound(MenuSoundTypes.BUTTON_CLICKED, BUTTON_CLICKED);
        AddSound(MenuSoundTypes.KICK_PLAYER, KICK_PLAYER);
        AddSound(MenuSoundTypes.PLAYER_JOINED_ROOM, PLAYER_JOINED_ROOM);

    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;

        EventManager.StopListening("optionsMusicVolumeChanged", UpdateMusicVolume);
        EventManager.StopListening("optionsSFXVolumeChanged", UpdateSFXVolume);
    }

    void UpdateMusicVolume(object[] volume)
    {
        menuMusicSource.volume = (float)volume[0] * menuSoundsModifier;
    }

    void UpdateSFXVolume(object[] volume)
    {
        menuSFXSsource.volume = (float)volume[0] * menuSoundsModifier;
    }

    public static void AddSound(string ID, AudioClip clip)
    {
        if (clip != null)
        {
            // Dictionary.Add throws if the ID is already registered, so each ID can be added only
            // once per manager.
            instance.soundDictionary.Add(ID, clip);
        }
    }

    public static void PlayMenuSoundFX(string ID)
    {
        if (instance.soundDictionary.ContainsKey(ID))
        {
            // PlayOneShot lets clips overlap on the single SFX source; the volume is the SFX
            // option times the modifier, read at play time.
            instance.menuSFXSsource.PlayOneShot(instance.soundDictionary[ID], instance.audioOptions.GetSoundFXVolume() * instance.menuSoundsModifier);
        }
    }

    public static AudioClip GetSound(string ID)
    {
        // Unlike PlayMenuSoundFX, an unregistered ID throws KeyNotFoundException here.
        return instance.soundDictionary[ID];
    }

    /// <summary>
    /// The music keeps or resumes playing unless the loaded scene's build index equals the int
    /// value of an entry in musicDisabledScenes.
    /// </summary>
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        bool musicActive = true;

        for (int i = 0; i < musicDisabledScenes.Length; i++)
        {
            if (scene.buildIndex == (int)musicDisabledScenes[i])
            {
                menuMusicSource.Stop();
                musicActive = false;
            }
        }

        ToggleMenuBackgroundMusic(musicActive);
    }

    public static void ToggleMenuBackgroundMusic(bool state)
    {
        if (instance.menuMusicSource == null)
        {
            return;
        }
        else if (state)
        {
            // Starting only when nothing is playing keeps the music from restarting on every scene
            // change; the volume is read again from the options on each start.
            if (!instance.menuMusicSource.isPlaying)
            {
                instance.menuMusicSource.volume = instance.audioOptions.GetMusicVolume() * instance.menuSoundsModifier;
                instance.menuMusicSource.Play();
            }
        }
        else if (instance.menuMusicSource.isPlaying)
        {
            instance.menuMusicSource.Stop();
        }
    }
}

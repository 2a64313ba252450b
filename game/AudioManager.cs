/* Controll audio at game;
 * Fire events;
 * Save sound and music values;
*/


using DarkTonic.MasterAudio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Shared flags, cleared on every wave change in the battle scene and when the scene with build
    /// index 1 loads.
    /// </summary>
    [HideInInspector] public bool gobPlayStepIsFired = false;
    [HideInInspector] public bool gobStopStepIsFired = false;
    [HideInInspector] public bool gobCastStartIsFired = false;
    [HideInInspector] public bool gobCastStopIsFired = false;

    /// <summary>
    /// Copied from GameManager.osTypeNumber in Awake. A value of 1 applies saved volumes in
    /// OnEnable; 0 makes OnStateChanged read the mute flag instead of the volume.
    /// </summary>
    int uiNumber = 0;
    int gameStarts = 0;

    [SerializeField] AudioMixerGroup musicMixer;

    // make class availavble as public instance
    public static AudioManager Instance { get; private set; }

    // this method is called right after instance is loaded
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void OnRuntimeMethodLoad()
    {
        // Reuses an instance already in the scene, otherwise instantiates the Resources prefab,
        // and keeps it across scene loads.
        var instance = FindObjectOfType<AudioManager>();
        if (instance == null)
        {
            instance = Instantiate(Resources.Load<AudioManager>("Prefabs/AudioManager"));
        }
        DontDestroyOnLoad(instance);
        Instance = instance;
    }

    void OnLevelWasLoaded(int level)
    {
        // In the battle scene, music drops to -13 and OnWaveChanged is subscribed until GoToMenu.
        // Index 1 clears the goblin flags and sets music to -10.
        if (level == 3)
        {
            musicMixer.audioMixer.SetFloat("MusicMixerVolume", -13f);
            GameManager.Instance.waveManager.WaveNumberChanged += OnWaveChanged;
        }
        else if (level == 1)
        {
            gobPlayStepIsFired = gobStopStepIsFired = false;
            gobCastStartIsFired = gobCastStopIsFired = false;

            musicMixer.audioMixer.SetFloat("MusicMixerVolume", -10f);
        }
    }

    private void Awake()
    {
        uiNumber = GameManager.Instance.osTypeNumber;
    }

    private void OnEnable()
    {
        gameStarts = GameManager.Instance._gameStarts;

        // Status keys use 0 for on and 1 for muted. On the first game start both volumes are set
        // to 1. Later, a muted source has its saved volume forced to 0 before it is applied.
        if (uiNumber == 1)
        {
            if (gameStarts == 1)
            {
                PlayerPrefs.SetFloat("MusicVolume", 1);
                PlayerPrefs.SetFloat("SoundVolume", 1);
            }
            else
            {
                if (PlayerPrefs.GetInt("MusicStatus") == 1)
                {
                    PlayerPrefs.SetFloat("MusicVolume", 0);
                }

                if (PlayerPrefs.GetInt("SoundStatus") == 1)
                {
                    PlayerPrefs.SetFloat("SoundVolume", 0);
                }
            }

            // The single sound volume drives the SFX, UI and AMB buses alike.
            MasterAudio.PlaylistMasterVolume = PlayerPrefs.GetFloat("MusicVolume");
            MasterAudio.SetBusVolumeByName("SFX", PlayerPrefs.GetFloat("SoundVolume"));
            MasterAudio.SetBusVolumeByName("UI", PlayerPrefs.GetFloat("SoundVolume"));
            MasterAudio.SetBusVolumeByName("AMB", PlayerPrefs.GetFloat("SoundVolume"));
        }

        GameManager.Instance.StateManager.StateChangedEvent += OnStateChanged;

        StartCoroutine(FireEvent());
    }

    public Queue<IEnumerator> fireStopEvents = new Queue<IEnumerator>();

    /// <summary>
    /// Runs for the object's life and checks once per frame. Each dequeued step is awaited, so
    /// queued events fire one at a time, at least 0.1 s apart.
    /// </summary>
    IEnumerator FireEvent()
    {
        while (true)
        {
            if (fireStopEvents.Count > 0)
            {
                yield return StartCoroutine(fireStopEvents.Dequeue());
            }
            yield return null;
        }
    }

    void OnWaveChanged(int number)
    {
        gobPlayStepIsFired = gobStopStepIsFired = false;
        gobCastStartIsFired = gobCastStopIsFired = false;
    }

    void OnStateChanged(GameState prev, GameState next)
    {
        if (next == GameState.Pause || next == GameState.Ended)
        {
            MasterAudio.FireCustomEvent("StopAllSFX", transform);
        }
        else
        {
            // Resuming restores SFX only when sound is not silenced: with uiNumber 0 that means
            // SoundStatus is 0, otherwise a saved SoundVolume above 0.
            bool isNotSilence = (uiNumber == 0) ? PlayerPrefs.GetInt("SoundStatus") == 0 : PlayerPrefs.GetFloat("SoundVolume") > 0;

            if (isNotSilence)
            {
                MasterAudio.FireCustomEvent("ReturnAllSFX", transform);
            }
        }

        // Ending straight from pause also fires stop events for steps, the unique cast and reward
        // sounds.
        if (prev == GameState.Pause && next == GameState.Ended)
        {
            MasterAudio.FireCustomEvent("StopNormalGoblinsStep", transform);
            MasterAudio.FireCustomEvent("StopRareGoblinsStep", transform);
            MasterAudio.FireCustomEvent("StopCharStep", transform);
            MasterAudio.FireCustomEvent("UniqueStopCastSound", transform);
            MasterAudio.FireCustomEvent("StopRewardSound", transform);
        }
    }

    public void SwitchSourceStatus(bool enable, UIButton buttonOn, UIButton buttonOff, string sourceName)
    {
        buttonOn.gameObject.SetActive(enable);
        buttonOff.gameObject.SetActive(!enable);

        // enable is saved as 0 and disable as 1, the same convention OnEnable and
        // SaveSoundAndMusicValues use.
        PlayerPrefs.SetInt(sourceName + "Status", enable ? 0 : 1);

        if (sourceName == "Music")
        {
            MasterAudio.FireCustomEvent(enable ? sourceName + "Unmute" : sourceName + "Mute", transform);
        }
        else
        {
            // Any source other than Music toggles both the sound and the UI events.
            MasterAudio.FireCustomEvent(enable ? "SoundUnmute" : "SoundMute", transform);
            MasterAudio.FireCustomEvent(enable ? "UnmuteUI" : "MuteUI", transform);
        }
    }

    public void OnMusicVolumeChanged(float volume) // Music Slider Event everytime value change
    {
        MasterAudio.FireCustomEvent(volume > 0 ? "MusicUnmute" : "MusicMute", transform);
        MasterAudio.PlaylistMasterVolume = volume;
    }

    public void OnSoundVoumeChanged(float volume) // Sound Slider Event everytime value change
    {
        MasterAudio.FireCustomEvent(volume > 0 ? "SoundUnmute" : "SoundMute", transform);
        MasterAudio.FireCustomEvent(volume > 0 ? "UnmuteUI" : "MuteUI", transform);

        MasterAudio.SetBusVolumeByName("SFX", volume);
        MasterAudio.SetBusVolumeByName("UI", volume);
        MasterAudio.SetBusVolumeByName("AMB", volume);
    }

    public void SaveSoundAndMusicValues(UISlider musicSlider, UISlider soundSlider)
    {
        // A slider at 0 is saved as muted (status 1) alongside its volume.
        PlayerPrefs.SetInt("MusicStatus", musicSlider.value > 0 ? 0 : 1);
        PlayerPrefs.SetFloat("MusicVolume", musicSlider.value);

        PlayerPrefs.SetInt("SoundStatus", soundSlider.value > 0 ? 0 : 1);
        PlayerPrefs.SetFloat("SoundVolume", soundSlider.value);
    }

    public void AddFireStopStep(string eventName)
    {
        // The step is queued, not fired now, so FireEvent plays it after earlier queued events.
        fireStopEvents.Enqueue(FireStopStep(eventName));
    }

    IEnumerator FireStopStep(string eventName)
    {
        MasterAudio.FireCustomEvent(eventName, transform);
        yield return new WaitForSeconds(0.1f);
    }

    public void GoToMenu()
    {
        // OnWaveChanged is subscribed when the battle scene (build index 3) loads.
        GameManager.Instance.waveManager.WaveNumberChanged -= OnWaveChanged;
    }

    void OnDisable()
    {
        // Undoes the subscription made in OnEnable.
        GameManager.Instance.StateManager.StateChangedEvent -= OnStateChanged;
    }
}

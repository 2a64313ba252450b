/*
 * Connects the battle screen's buttons and the Escape key to pause handling, audio settings, wave
 * results and the shared CustomInput flags. Awake reads GameManager's osTypeNumber into uiNumber,
 * picks that index from each per-layout array, and attaches handlers; layout 0 uses on/off audio
 * buttons and any other layout uses volume sliders saved through AudioManager. Start shows the
 * matching root UI, fires the battle music and ambient events, and subscribes to wave changes,
 * which open the reward or result form. The pause menu opens from its button or Escape, and closes
 * through continue, quit or Escape again.
 */
using DarkTonic.MasterAudio;
using System;
using UnityEngine;

public class BattleUIManager : MonoBehaviour
{
    /// <summary>
    /// Every per-layout array below needs an element at index uiNumber, or Awake and later lookups
    /// throw.
    /// </summary>
    [SerializeField] private UIButton[] pauseButton = default(UIButton[]);
    [SerializeField] private UIButton[] pauseQuitButton = default(UIButton[]);
    [SerializeField] private UIButton[] pauseContinueButton = default(UIButton[]);
    [SerializeField] private GameObject[] pauseForm = default(GameObject[]);

    [SerializeField] private GameObject shadowSprite = default(GameObject);

    [SerializeField] private GameObject[] statisticForm = default(GameObject[]);
    [SerializeField] private GameObject[] rewardForm = default(GameObject[]);
    [SerializeField] private GameObject[] resultForm = default(GameObject[]);

    [SerializeField] private UIButton musicOnButton = default(UIButton);
    [SerializeField] private UIButton musicOffButton = default(UIButton);

    [SerializeField] private UIButton soundOnButton = default(UIButton);
    [SerializeField] private UIButton soundOffButton = default(UIButton);

    [SerializeField] private UIButton[] attackButton = default(UIButton[]);
    [SerializeField] private UIButton[] skillButton = default(UIButton[]);
    [SerializeField] private UIButton[] superSkillButton = default(UIButton[]);
    [SerializeField] private UIButton moveLeftButton = default(UIButton);
    [SerializeField] private UIButton moveRightButton = default(UIButton);

    [SerializeField] private UISlider soundSlider = default(UISlider);
    [SerializeField] private UISlider musicSlider = default(UISlider);

    /// <summary>
    /// 0 activates mobileUI and the on/off buttons; any other value activates otherUI and the
    /// sliders.
    /// </summary>
    [NonSerialized] private int uiNumber = 0;

    [SerializeField] private GameObject mobileUI = default(GameObject);
    [SerializeField] private GameObject otherUI = default(GameObject);
    // Use this for initialization
    void Awake()
    {
        // Must come before every array lookup below, so GameManager.Instance has to exist already
        // when Awake runs.
        uiNumber = GameManager.Instance.osTypeNumber;
        pauseButton[uiNumber].onClick.Add(new EventDelegate(delegate() {
            OpenPauseMenu();
        }));
        // Quitting at wave 16 or later counts as Retreat and earlier as Leave, so quitting at wave
        // 10 gives Leave. The game state is not resumed, so the statistic form opens over a still
        // paused game; layout 0 also stops ambient audio and hides the shadow, while other layouts
        // keep it.
        pauseQuitButton[uiNumber].onClick.Add(new EventDelegate(delegate() {
            if(uiNumber == 0)
            {
                MasterAudio.FireCustomEvent("StopAmbient", transform);
                ClosePauseForm(true);
            }
            else
            {
                AudioManager.Instance.SaveSoundAndMusicValues(musicSlider, soundSlider);
                ClosePauseForm(false);
            }
            if (GameManager.Instance.waveManager._waveNumber >= 16)
            {
                GameManager.Instance.eventManager.gameResult = GameResult.Retreat;
            }
            else
            {
                GameManager.Instance.eventManager.gameResult = GameResult.Leave;
            }
            statisticForm[uiNumber].SetActive(true);
        }));
        // Only non-zero layouts have the sliders whose values are saved here.
        pauseContinueButton[uiNumber].onClick.Add(new EventDelegate(delegate() {
            if (uiNumber != 0)
            {
                AudioManager.Instance.SaveSoundAndMusicValues(musicSlider, soundSlider);
            }
            ClosePauseForm(true);
            GameManager.Instance.StateManager.SetGameInProgress();
        }));
        // The first argument plays the same role as the isMusicOff flag computed in OpenPauseMenu.
        musicOnButton.onClick.Add(new EventDelegate(delegate () {
            AudioManager.Instance.SwitchSourceStatus(false, musicOnButton, musicOffButton, "Music");
        }));
        musicOffButton.onClick.Add(new EventDelegate(delegate () {
            AudioManager.Instance.SwitchSourceStatus(true, musicOnButton, musicOffButton, "Music");
        }));
        soundOnButton.onClick.Add(new EventDelegate(delegate () {
            AudioManager.Instance.SwitchSourceStatus(false, soundOnButton, soundOffButton, "Sound");
        }));
        soundOffButton.onClick.Add(new EventDelegate(delegate () {
            AudioManager.Instance.SwitchSourceStatus(true, soundOnButton, soundOffButton, "Sound");
        }));

        // Fire stays true from press until release, so the attack input is held for as long as the
        // button is.
        attackButton[uiNumber].GetComponent<UIEventTrigger>().onPress.Add(new EventDelegate(delegate () {
            CustomInput.Fire = true;
        }));
        attackButton[uiNumber].GetComponent<UIEventTrigger>().onRelease.Add(new EventDelegate(delegate () {
            CustomInput.Fire = false;
        }));

        // These flags are only ever set true here; nothing in this class clears them.
        skillButton[uiNumber].GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate () {
            CustomInput.SkillUse = true;
        }));
        superSkillButton[uiNumber].onClick.Add(new EventDelegate(delegate () {
            CustomInput.SuperSkillUse = true;
        }));

        // Axis is -1 while pressed or when a drag comes back over the button, and returns to 0 on
        // release or drag out, so sliding a finger off stops movement. The right button mirrors
        // this with +1.
        moveLeftButton.GetComponent<UIEventTrigger>().onPress.Add(new EventDelegate(delegate () {
            CustomInput.Axis = -1.0f;
        }));
        moveLeftButton.GetComponent<UIEventTrigger>().onDragOver.Add(new EventDelegate(delegate () {
            CustomInput.Axis = -1.0f;
        }));
        moveLeftButton.GetComponent<UIEventTrigger>().onRelease.Add(new EventDelegate(delegate () {
            CustomInput.Axis = 0.0f;
        }));
        moveLeftButton.GetComponent<UIEventTrigger>().onDragOut.Add(new EventDelegate(delegate () {
            CustomInput.Axis = 0.0f;
        }));
        moveRightButton.GetComponent<UIEventTrigger>().onPress.Add(new EventDelegate(delegate () {
            CustomInput.Axis = 1.0f;
        }));
        moveRightButton.GetComponent<UIEventTrigger>().onRelease.Add(new EventDelegate(delegate () {
            CustomInput.Axis = 0.0f;
        }));
        moveRightButton.GetComponent<UIEventTrigger>().onDragOut.Add(new EventDelegate(delegate () {
            CustomInput.Axis = 0.0f;
        }));
        moveRightButton.GetComponent<UIEventTrigger>().onDragOver.Add(new EventDelegate(delegate () {
            CustomInput.Axis = 1.0f;
        }));
    }

    void Start()
    {
        // Only one root is activated; the other keeps whatever active state the scene gave it.
        if(uiNumber == 0)
        {
            mobileUI.SetActive(true);
        }
        else
        {
            otherUI.SetActive(true);
        }

        MasterAudio.FireCustomEvent("PlayBattleThemeBattle", transform);
        MasterAudio.FireCustomEvent("PlayAmbient", transform);

        // Subscribed once in Start and removed in OnDestroy, so it survives disabling and re-enabling.
        GameManager.Instance.waveManager.WaveNumberChanged += OnWaveNumberChanged;
        
    }    

    /// <summary>
    /// Passing false keeps the dimming shadow behind the statistic form. ResetToBeginning rewinds
    /// the fade so the next PlayForward starts from its first frame.
    /// </summary>
    void ClosePauseForm(bool offShadowSprite)
    {
        if (offShadowSprite)
        {
            shadowSprite.SetActive(false);
            shadowSprite.GetComponent<TweenAlpha>().ResetToBeginning();
        }
        pauseForm[uiNumber].SetActive(false);
    }

    /// <summary>
    /// Wave 1 shows nothing, waves 2 to 15 show the reward form and wave 16 ends in Victory. A
    /// positive maxWave above 16 also wins on its own number: with maxWave 20, wave 20 gives
    /// Victory and wave 17 shows nothing. A maxWave below 16 never wins here, because those waves
    /// take the reward branch first.
    /// </summary>
    void OnWaveNumberChanged(int waveNumber)
    {
        if (waveNumber > 1)
        {
            if(waveNumber < 16)
            {
                rewardForm[uiNumber].SetActive(true);
            }
            else if (waveNumber == 16 || (GameManager.Instance.maxWave > 0 && waveNumber == GameManager.Instance.maxWave))
            {
                GameManager.Instance.eventManager.gameResult = GameResult.Victory;
                resultForm[uiNumber].SetActive(true);
            }
        }
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape toggles the pause form. After quitting, the game stays paused with the form
            // hidden, so the state check stops Escape from reopening the menu.
            if (pauseForm[uiNumber].activeInHierarchy)
            {
                ClosePauseForm(true);
                if (uiNumber != 0)
                {
                    AudioManager.Instance.SaveSoundAndMusicValues(musicSlider, soundSlider);
                }
                GameManager.Instance.StateManager.SetGameInProgress();
            }
            else
            {
                if (GameManager.Instance.StateManager.CurrentState != GameState.Pause)
                {
                    OpenPauseMenu();
                }
            }
        }
    }

    void OpenPauseMenu()
    {
        // After pausing, the audio controls are refreshed from PlayerPrefs. A missing key reads as
        // 0, so a missing status shows as off and a missing volume puts the slider at 0.
        shadowSprite.SetActive(true);
        shadowSprite.GetComponent<TweenAlpha>().PlayForward();
        GameManager.Instance.StateManager.SetGameOnPause();
        pauseForm[uiNumber].SetActive(true);
        if (uiNumber == 0)
        {
            bool isMusicOff = PlayerPrefs.GetInt("MusicStatus") == 0;
            AudioManager.Instance.SwitchSourceStatus(isMusicOff, musicOnButton, musicOffButton, "Music");
            bool isSoundOff = PlayerPrefs.GetInt("SoundStatus") == 0;
            AudioManager.Instance.SwitchSourceStatus(isSoundOff, soundOnButton, soundOffButton, "Sound");
        }
        else
        {
            musicSlider.value = PlayerPrefs.GetFloat("MusicVolume");
            soundSlider.value = PlayerPrefs.GetFloat("SoundVolume");
        }
    }

    void OnDestroy()
    {
        // Matches the subscription in Start, so the wave manager stops calling this component once
        // it is destroyed.
        GameManager.Instance.waveManager.WaveNumberChanged -= OnWaveNumberChanged;
    }
}

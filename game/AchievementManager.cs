/*
 * Tracks gameplay counters and streaks, and unlocks entries of the inspector-filled achievements
 * array once a counter reaches that entry's UnlockValue. Counter properties, handlers for score,
 * HP, wave, combo and goblin damage events, and flags set by UniqueGoblin all feed
 * TryToAchievementUnlock. It finds the entry by NameKey and, on first unlock outside the demo
 * build, posts two notices through the event manager. Lifetime totals are saved to PlayerPrefs on
 * every change and reloaded by ChangedInit, which also resets per-run streaks and subscribes the
 * handlers. ChangedUninit removes those subscriptions.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.Scripts.Common;


public class AchievementManager : MonoBehaviour
{

    // make class availavble as public instance
    public static AchievementManager Instance { get; private set; }

    /// <summary>
    /// Index written by GetAchievement and read right after it by TryToAchievementUnlock and
    /// WelcomeAchieveWait; it is shared between calls, so each lookup must be used before the next
    /// one.
    /// </summary>
    int achiveNumber;

    public Achievement[] achievements;

    int _critsInRow;
    /// <summary>
    /// Raised with the new value on every assignment to skillsInRow, including the reset to 0 at
    /// each wave change.
    /// </summary>
    [HideInInspector] public System.Action<int> skillsInRowChanged;


    int _skillInRow;
    int _superSkillsTotal;
    int totalDamage;
    int _totalGoblinsDeaths;
    int _dodgeInRow;
    int _totalKillsUnderShield;

    /// <summary>
    /// Read at each wave change: when true, the thin achievement is checked against the wave number
    /// minus one; ChangedInit clears it.
    /// </summary>
    [HideInInspector] public bool accuracy;


    // this method is called right after instance is loaded
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void OnRuntimeMethodLoad()
    {
        // Runs after the first scene loads: reuses an instance already in the scene, otherwise
        // instantiates the prefab from Resources, then keeps it alive across scene loads.
        var instance = FindObjectOfType<AchievementManager>();
        if (instance == null)
        {
            instance = Instantiate(Resources.Load<AchievementManager>("Prefabs/AchievementManager"));
        }
        DontDestroyOnLoad(instance);
        Instance = instance;
    }

    public int critsInRow
    {
        get { return _critsInRow; }
        set
        {
            _critsInRow = value;
            // Every assignment re-checks the accuracy achievement against the current streak,
            // including resets.
            TryToAchievementUnlock("achieve_accuracy_name", _critsInRow);
        }
    }



    public int skillsInRow
    {
        get { return _skillInRow; }
        set
        {
            _skillInRow = value;

            if (skillsInRowChanged != null)
            {
                skillsInRowChanged(_skillInRow);
            }

            TryToAchievementUnlock("achieve_match3_name", _skillInRow);
        }
    }


    public int superSkillsTotal
    {
        get { return _superSkillsTotal; }
        set
        {
            _superSkillsTotal = value;
            // Lifetime total, written to PlayerPrefs on every change and reloaded by ChangedInit;
            // the in-row streaks are kept only in memory.
            PlayerPrefs.SetInt("superSkillsTotal", _superSkillsTotal);

            TryToAchievementUnlock("achieve_magic_name", _superSkillsTotal);
        }
    }

    public int totalGoblinsDeaths
    {
        get { return _totalGoblinsDeaths; }
        set
        {
            _totalGoblinsDeaths = value;
            PlayerPrefs.SetInt("totalGoblinsDeaths", _totalGoblinsDeaths);

            TryToAchievementUnlock("achieve_killem_name", _totalGoblinsDeaths);
        }
    }

    private void Awake()
    {
        // Every achievement gets Init before CheckCharsLevel, which may unlock entries from saved
        // character levels.
        AchievemensInit();
        CheckCharsLevel();
    }


    public int dodgeInRow
    {
        get { return _dodgeInRow; }
        set
        {
            _dodgeInRow = value;
            TryToAchievementUnlock("achieve_adder_name", _dodgeInRow);
        }

    }

    public int totalKillsUnderShield
    {
        get { return _totalKillsUnderShield; }
        set
        {
            _totalKillsUnderShield = value;
            PlayerPrefs.SetInt("totalKillsUnderShield", _totalKillsUnderShield);

            TryToAchievementUnlock("achieve_shield_name", _totalKillsUnderShield);
        }
    }

    bool _isTrackSuperSkillNow;

    public bool isTrackSuperSkillNow
    {
        get { return _isTrackSuperSkillNow; }
        set
        {
            _isTrackSuperSkillNow = value;

            // Turning tracking off clears the streak, so each tracked period counts from zero.
            if (!_isTrackSuperSkillNow)
            {
                _superSkillKillsInRow = 0;
            }
        }
    }

    int _superSkillKillsInRow;

    public int superSkillKillsInRow
    {
        get { return _superSkillKillsInRow; }
        set
        {
            // Assignments made while tracking is off are ignored and keep the streak at zero.
            if (isTrackSuperSkillNow)
            {
                _superSkillKillsInRow = value;
                TryToAchievementUnlock("achieve_bingbang_name", _superSkillKillsInRow);
            }
            else
            {
                _superSkillKillsInRow = 0;
            }
        }
    }

    [HideInInspector] public bool isUniqueCast;

    bool _uniqueDeadInCast;

    public bool uniqueDeadInCast
    {
        get { return _uniqueDeadInCast; }
        set
        {
            _uniqueDeadInCast = value;
            if (_uniqueDeadInCast)
            {
                // A fixed value of 2 is passed, so this unlocks only when the achievement's
                // UnlockValue is 2 or less.
                TryToAchievementUnlock("achieve_stop_name", 2);
            }
        }
    }

    bool _isUniqueTeleported;

    public bool isUniqueTeleported
    {
        get { return _isUniqueTeleported; }
        set
        {
            _isUniqueTeleported = value;
            if (_isUniqueTeleported)
            {
                // Each true assignment starts a new WelcomeAchieveWait window; that coroutine sets
                // the flag back to false when its window ends.
                StartCoroutine(WelcomeAchieveWait());
            }
        }
    }

    /// <summary>
    /// Set by UniqueGoblin.Death and polled by WelcomeAchieveWait while its window is open.
    /// </summary>
    [HideInInspector] public bool uniqueDeadAfterTP;

    int currentLevel;

    /// <summary>
    /// Slot 0 holds the localized unlock heading set in ChangedInit, slot 1 the localized
    /// achievement name set on each check; each is sent as its own notice.
    /// </summary>
    string[] noticeTexts = new string[2];

    void OnScoreChanged(string score)
    {
        // The score arrives as a string, is passed through B64X.Decode, and is then converted to
        // an int.
        TryToAchievementUnlock("achieve_can_you_name", Convert.ToInt32(B64X.Decode(score)));
    }

    void OnHPChanged(string hp)
    {
        // On these two difficulties this achievement is never checked.
        if (GameManager.Instance.currentDifficult.difficultNameKey == "difficult_madness_head"
        || GameManager.Instance.currentDifficult.difficultNameKey == "difficult_hard_head")
        {
            return;
        }

        // A death during wave 0 passes 1, during wave 1 passes 2, so the achievement's UnlockValue
        // decides how early the death must come.
        if (Convert.ToInt32(B64X.Decode(hp)) < 1 && GameManager.Instance.waveManager._waveNumber < 2)
        {
            TryToAchievementUnlock("achieve_notyour_name", GameManager.Instance.waveManager._waveNumber + 1);
        }
    }

    void OnWaveNumberChanged(int waveNumber)
    {
        // Resetting through the property clears the streak each wave and raises skillsInRowChanged
        // with 0.
        skillsInRow = 0;

        TryToAchievementUnlock("achieve_begin_name", waveNumber);

        if (PlayerController.Instance.HP == PlayerController.Instance.HPmax)
        {
            TryToAchievementUnlock("achieve_survive_name", waveNumber);
        }

        // Steel also needs both skill-use totals on the event manager to be zero.
        if (PlayerController.Instance.HP == PlayerController.Instance.HPmax
        && GameManager.Instance.eventManager.TotalSkillUse == 0
        && GameManager.Instance.eventManager.TotalSuperSkillUse == 0)
        {
            TryToAchievementUnlock("achieve_steel_name", waveNumber);
        }

        if (accuracy)
        {
            // Passes the previous wave's number: reaching wave 5 checks 4.
            TryToAchievementUnlock("achieve_thin_name", waveNumber - 1);
        }
    }


    void OnComboValueChanged(float combo)
    {
        // Both combo achievements test the same value, and each unlocks at its own UnlockValue.
        TryToAchievementUnlock("achieve_combo_name", combo);
        TryToAchievementUnlock("achieve_combo_master_name", combo);
    }

    void OnGoblinHPChanged(int dmg)
    {
        // Damage adds to a persisted lifetime total that ChangedInit reloads from PlayerPrefs.
        totalDamage += dmg;
        PlayerPrefs.SetInt("totalDamage", totalDamage);
        TryToAchievementUnlock("achieve_storm_name", totalDamage);
    }

    void TryToAchievementUnlock(string name, float _value)
    {
        // The localized name is fetched on every check, even when nothing unlocks.
        noticeTexts[1] = Localization.Get(name);

        // Sets achiveNumber, which the next line reads.
        GetAchievement(name);

        Achievement achive = achievements[achiveNumber];

        if (!achive.Status)
        {
            // Nothing unlocks in the demo build, and Status turns true only when an event manager
            // exists, so a check made without one can still succeed later.
            if (_value >= achive.UnlockValue && GameManager.Instance.demoVersion == false)
            {
                if (GameManager.Instance.eventManager != null)
                {
                    achievements[achiveNumber].Status = true;
                    GameManager.Instance.eventManager.AddNotice(noticeTexts[0], achive.SpriteName);
                    GameManager.Instance.eventManager.AddNotice(noticeTexts[1], achive.SpriteName);
                }
            }
        }
    }

    void GetAchievement(string name)
    {
        // Linear search by NameKey; the first match wins.
        for (var i = 0; i < achievements.Length; ++i)
        {
            if (achievements[i].NameKey == name)
            {
                achiveNumber = i;
                break;
            }
        }
    }

    IEnumerator WelcomeAchieveWait()
    {
        float timeStep = 0.1f;

        GetAchievement("achieve_welcome_name");
        Achievement achieve = achievements[achiveNumber];

        // UnlockValue serves as a window in seconds. With UnlockValue 2, time starts at 2.1 and
        // the loop polls about 21 times, 0.1 s apart. The value passed on success is 4.2. For any
        // non-negative UnlockValue, (UnlockValue + 0.1) × 2 is above it, so a death seen inside
        // the window always unlocks.
        float time = achieve.UnlockValue + timeStep;

        float unlock = time * 2;

        while (time > 0)
        {
            time = time - timeStep;

            if (uniqueDeadAfterTP)
            {
                TryToAchievementUnlock("achieve_welcome_name", unlock);
                break;
            }

            yield return new WaitForSeconds(timeStep);
        }

        // Setting false through the property starts no new coroutine, because only a true value
        // does.
        isUniqueTeleported = false;
    }

    public void AchievemensInit()
    {
        for (var i = 0; i < achievements.Length; ++i)
        {
            achievements[i].Init();
        }
    }

    public void CheckCharsLevel()
    {
        // A missing key reads as 0, so each level is at least 1.
        int archerLevel = PlayerPrefs.GetInt("archer_namelevel") + 1;
        int builderLevel = PlayerPrefs.GetInt("builder_namelevel") + 1;
        int wizardLevel = PlayerPrefs.GetInt("wizard_namelevel") + 1;

        int levelsTotal = archerLevel + builderLevel + wizardLevel;

        // Each tier needs all three characters at its threshold and passes their integer average:
        // levels 10, 12 and 14 give 36 / 3 = 12.
        if (archerLevel >= 10 && builderLevel >= 10 && wizardLevel >= 10)
        {
            TryToAchievementUnlock("achieve_beginner_name", levelsTotal / 3);
        }

        if (archerLevel >= 20 && builderLevel >= 20 && wizardLevel >= 20)
        {
            TryToAchievementUnlock("achieve_dungeon_defensers_name", levelsTotal / 3);
        }

        if (archerLevel >= 30 && builderLevel >= 30 && wizardLevel >= 30)
        {
            TryToAchievementUnlock("achieve_true_hero_name", levelsTotal / 3);
        }
    }


    public void ChangedInit()
    {
        // Totals are reloaded and streaks reset by writing the backing fields directly, which
        // skips the setters' PlayerPrefs writes and unlock checks.
        totalDamage = PlayerPrefs.GetInt("totalDamage");
        _superSkillsTotal = PlayerPrefs.GetInt("superSkillsTotal");
        _totalGoblinsDeaths = PlayerPrefs.GetInt("totalGoblinsDeaths");
        _totalKillsUnderShield = PlayerPrefs.GetInt("totalKillsUnderShield");

        accuracy = false;
        _critsInRow = 0;
        _skillInRow = 0;
        _superSkillKillsInRow = 0;
        _dodgeInRow = 0;
        _isTrackSuperSkillNow = false;

        isUniqueCast = false;
        _uniqueDeadInCast = false;
        _isUniqueTeleported = false;
        uniqueDeadAfterTP = false;

        // Sets the heading text sent before the name on every later unlock.
        noticeTexts[0] = Localization.Get("achievements_unlock");

        // These use +=, so running ChangedInit twice without ChangedUninit in between would call
        // each handler twice per event.
        PlayerController.Instance.ScoreChanged += OnScoreChanged;
        PlayerController.Instance.HPChanged += OnHPChanged;
        GameManager.Instance.waveManager.WaveNumberChanged += OnWaveNumberChanged;
        GameManager.Instance.eventManager.ComboValueChanged += OnComboValueChanged;

        EnemyClass.GoblinHPChanged += OnGoblinHPChanged;
    }

    public void ChangedUninit()
    {
        // Removes exactly the handlers ChangedInit added; the player, wave manager and event
        // manager singletons must still exist at this point.
        PlayerController.Instance.ScoreChanged -= OnScoreChanged;
        PlayerController.Instance.HPChanged -= OnHPChanged;
        GameManager.Instance.waveManager.WaveNumberChanged -= OnWaveNumberChanged;
        GameManager.Instance.eventManager.ComboValueChanged -= OnComboValueChanged;
        EnemyClass.GoblinHPChanged -= OnGoblinHPChanged;
    }
}

/*
 * Each test drives a launched battle through Game's text commands and direct field writes, then
 * checks the achievement list and the notice queue. Launch wipes PlayerPrefs unless keepPrefs is
 * set, so saved totals carry over only when a test relaunches with keepPrefs: true. Unlocked lists
 * names in list order, so Equal assertions also fix that order.
 */
using UnityEngine;
using Xunit;
using static Game;

public class AchievementTests
{
    [Fact]
    public void ReachingTheUnlockValueUnlocksOnceWithHeadingAndName()
    {
        Launch();
        // combo 9 is one below the unlock value, so no notice may be queued yet.
        Do("combo 9");
        Assert.Empty(Notices());

        // Passing 10 and then 12 checks that going past the value again queues no second pair.
        Do("combo 10", "combo 12");

        // One unlock queues two notices, a heading and a name, and both carry the achievement's
        // key.
        Assert.Equal(new[] { "Achievement unlocked!|achieve_combo", "Combo|achieve_combo" }, Notices());
    }

    [Fact]
    public void SavedTotalsAndUnlocksComeBackInTheNextBattle()
    {
        Launch();
        KillGoblin();
        // One goblin killed by hits from a fresh start leaves 21 saved damage and one saved death.
        Assert.Equal(21, PlayerPrefs.GetInt("totalDamage"));
        Assert.Equal(1, PlayerPrefs.GetInt("totalGoblinsDeaths"));
        Do("score 10000");

        // The kept prefs carry the totals over, so one more hit takes totalDamage from 21 to 22.
        Launch(keepPrefs: true);
        // The unlock from the first battle comes back with the prefs, so a repeat score 10000
        // queues nothing.
        Do("hit goblin", "score 10000");

        Assert.Equal(22, PlayerPrefs.GetInt("totalDamage"));
        Assert.Contains("achieve_can_you_name", Unlocked());
        Assert.Empty(Notices());
    }

    [Fact]
    public void CharacterTiersNeedAllThreeAtTheLevel()
    {
        Launch();
        foreach (var character in new[] { "archer", "builder", "wizard" }) PlayerPrefs.SetInt(character + "_namelevel", 29);
        // Wizard is held one level below the others, so only the two lower tiers may unlock.
        PlayerPrefs.SetInt("wizard_namelevel", 28);

        AchievementManager.Instance.CheckCharsLevel();
        Assert.Equal(new[] { "achieve_beginner_name", "achieve_dungeon_defensers_name" }, Unlocked());

        // With all three at 29 the top tier unlocks as well.
        PlayerPrefs.SetInt("wizard_namelevel", 29);
        AchievementManager.Instance.CheckCharsLevel();
        Assert.Contains("achieve_true_hero_name", Unlocked());
    }

    [Fact]
    public void NothingUnlocksInADemoOrBeforeTheBattle()
    {
        // Prefs are cleared here and kept by Launch, so the level-9 values are in place at start.
        PlayerPrefs.DeleteAll();
        foreach (var character in new[] { "archer", "builder", "wizard" }) PlayerPrefs.SetInt(character + "_namelevel", 9);
        Launch(keepPrefs: true);
        // Qualifying levels saved before start have unlocked nothing by the time Launch returns.
        Assert.Empty(Unlocked());

        // With demoVersion set the check unlocks nothing, and once it is cleared level 9 unlocks
        // only the first tier.
        GameManager.Instance.demoVersion = true;
        AchievementManager.Instance.CheckCharsLevel();
        Assert.Empty(Unlocked());

        GameManager.Instance.demoVersion = false;
        AchievementManager.Instance.CheckCharsLevel();
        Assert.Equal(new[] { "achieve_beginner_name" }, Unlocked());
    }

    [Fact]
    public void DeathInTheFirstWavesCountsExceptOnHardAndMadness()
    {
        Launch();
        // A death at wave 2 falls outside the counted waves.
        Do("wave 2", "hp 0");
        Assert.DoesNotContain("achieve_notyour_name", Unlocked());

        Launch();
        // Difficulty is matched by its name key, and hard blocks the unlock even at wave 1.
        GameManager.Instance.currentDifficult.difficultNameKey = "difficult_hard_head";
        Do("wave 1", "hp 0");
        Assert.DoesNotContain("achieve_notyour_name", Unlocked());

        // Switching to the normal key in the same run lets the next zero HP unlock it.
        GameManager.Instance.currentDifficult.difficultNameKey = "difficult_normal_head";
        Do("hp 0");
        Assert.Contains("achieve_notyour_name", Unlocked());
    }

    [Fact]
    public void SuperSkillStreakCountsOnlyWhileTracked()
    {
        Launch();
        var manager = AchievementManager.Instance;
        // While tracking is off, a written streak reads back as 0.
        manager.superSkillKillsInRow = 10;
        Assert.Equal(0, manager.superSkillKillsInRow);

        manager.isTrackSuperSkillNow = true;
        manager.superSkillKillsInRow = 9;
        // Turning tracking off resets a partial streak of 9 to 0.
        manager.isTrackSuperSkillNow = false;
        Assert.Equal(0, manager.superSkillKillsInRow);

        manager.isTrackSuperSkillNow = true;
        // Reaching 10 while tracked unlocks only bingbang.
        manager.superSkillKillsInRow = 10;
        Assert.Equal(new[] { "achieve_bingbang_name" }, Unlocked());
    }

    [Fact]
    public void WaveChangesCheckFullHealthUnusedSkillsAndAccuracy()
    {
        Launch();
        AchievementManager.Instance.skillsInRow = 2;
        AchievementManager.Instance.accuracy = true;
        GameManager.Instance.eventManager.TotalSkillUse = 1;

        // At 99 HP a wave change unlocks begin and thin, not the full-health one, and resets
        // skillsInRow to 0.
        Do("hp 99", "wave 10");
        Assert.Equal(0, AchievementManager.Instance.skillsInRow);
        Assert.Equal(new[] { "achieve_begin_name", "achieve_thin_name" }, Unlocked());

        // At 100 HP survive unlocks, while steel stays locked in this state.
        Do("hp 100", "wave 10");
        Assert.Contains("achieve_survive_name", Unlocked());
        Assert.DoesNotContain("achieve_steel_name", Unlocked());
    }
}

/*
 * Tests exercise the battle flow: pause and resume, quitting, wave rewards and results, the
 * on-screen controls, the loading label, the falling stone and two list extensions. Form
 * visibility goes through Shows, and game state and result are read from GameManager.
 */
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using LorvaZo.Extensions;
using UnityEngine;
using Xunit;
using static Game;

public class BattleTests
{
    /// <summary>
    /// An InvalidOperationException from Program.Find counts as not shown, so a missing object
    /// reads false instead of failing the test.
    /// </summary>
    static bool Shows(string name)
    {
        try
        {
            return Program.Find(name) != null;
        }
        catch (System.InvalidOperationException)
        {
            return false;
        }
    }

    [Fact]
    public void PauseByButtonOrEscapeAndContinue()
    {
        Launch();
        Do("click pause");
        Assert.Equal(GameState.Pause, GameManager.Instance.StateManager.CurrentState);
        Assert.True(Shows("pauseForm") && Shows("shadow"));

        Do("click continue");
        Assert.Equal(GameState.InProgress, GameManager.Instance.StateManager.CurrentState);
        Assert.False(Shows("pauseForm") || Shows("shadow"));

        // Escape toggles the pause form both ways, and the second press returns to InProgress.
        Do("key Escape");
        Assert.True(Shows("pauseForm"));
        Do("key Escape");
        Assert.False(Shows("pauseForm"));
        Assert.Equal(GameState.InProgress, GameManager.Instance.StateManager.CurrentState);
    }

    [Fact]
    public void QuitIsLeaveBeforeWave16AndRetreatFromIt()
    {
        Launch(mobile: true);
        // Quitting at wave 15 counts as Leave and shows statistics without the shadow, and ambient
        // sound is stopped.
        Do("wave 15", "click pause", "click quit");
        Assert.Equal(GameResult.Leave, GameManager.Instance.eventManager.gameResult);
        Assert.True(Shows("statisticForm"));
        Assert.False(Shows("shadow"));
        Assert.Contains("StopAmbient", MasterAudio.Log);

        Launch();
        // From wave 16 the same quit is a Retreat and comes with the shadow.
        Do("wave 16", "click pause", "click quit");
        Assert.Equal(GameResult.Retreat, GameManager.Instance.eventManager.gameResult);
        Assert.True(Shows("statisticForm") && Shows("shadow"));
    }

    [Fact]
    public void WavesShowRewardsUntilVictory()
    {
        Launch();
        Do("wave 1");
        Assert.False(Shows("rewardForm"));
        // Rewards appear at wave 15 but not at wave 1, and wave 16 shows the result form and ends
        // the game.
        Do("wave 15");
        Assert.True(Shows("rewardForm"));
        Do("wave 16");
        Assert.True(Shows("resultForm"));
        Assert.Equal(GameState.Ended, GameManager.Instance.StateManager.CurrentState);

        Launch();
        var battleUI = Program.Find("battleUI");
        // After battleUI is switched off and on, wave 19 still shows no result, and wave 20 is a
        // Victory.
        battleUI.SetActive(false);
        battleUI.SetActive(true);
        Do("wave 19");
        Assert.False(Shows("resultForm"));
        Do("wave 20");
        Assert.Equal(GameResult.Victory, GameManager.Instance.eventManager.gameResult);
        Assert.True(Shows("resultForm"));
    }

    [Fact]
    public void OnScreenControlsSetCustomInput()
    {
        Launch(mobile: true);
        // Press and release drive Fire, leaving moveLeft sets the axis to 0, and hovering over
        // moveRight sets it to 1.
        Do("press attack");
        Assert.True(CustomInput.Fire);
        Do("release attack", "press moveLeft");
        Assert.False(CustomInput.Fire);
        Assert.Equal(-1f, CustomInput.Axis);
        Do("out moveLeft");
        Assert.Equal(0f, CustomInput.Axis);
        Do("over moveRight");
        Assert.Equal(1f, CustomInput.Axis);

        // Both flags are cleared first, so only the clicks can set them.
        CustomInput.SkillUse = CustomInput.SuperSkillUse = false;
        Do("click skill", "click superSkill");
        Assert.True(CustomInput.SkillUse && CustomInput.SuperSkillUse);
    }

    [Fact]
    public void LoadingLabelCyclesWhileTheBattleLoads()
    {
        // This test skips Launch's wait, so the label is sampled from the start of loading.
        Host.Reset();
        Program.Start(false);
        var label = Program.Find("loadingLabel").GetComponent<UILabel>();
        var seen = new List<string>();
        for (var i = 0; i < 4; i++)
        {
            Do("wait 0.25");
            seen.Add(label.text);
        }

        // Each 0.25 s adds a dot, and after three dots the label wraps back to plain Loading.
        Assert.Equal(new[] { "Loading.", "Loading..", "Loading...", "Loading" }, seen);
        Assert.NotNull(GameManager.Instance.eventManager);
    }

    [Fact]
    public void StoneFallsUntilStopped()
    {
        Launch();
        var stone = Program.Find("stone");
        var y = stone.transform.position.y;
        Do("wait 1");
        // The stone drops 2.5 units in one second, compared to three decimal places.
        Assert.Equal(y - 2.5f, stone.transform.position.y, 3);

        // After Stop the stone keeps that height.
        Do("anim stone Stop", "wait 1");
        Assert.Equal(y - 2.5f, stone.transform.position.y, 3);
        Do("anim stone DisableObject");
        Assert.False(stone.activeSelf);
    }

    [Fact]
    public void ListSwapAndShuffleKeepEveryItem()
    {
        var list = new List<int> { 1, 2, 3, 4, 5 };
        list.Swap(0, 4);
        Assert.Equal(new[] { 5, 2, 3, 4, 1 }, list);

        // A seed of 1 makes the shuffle repeatable, and only the sorted contents are checked.
        list.Shuffle(new System.Random(1));
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, list.OrderBy(i => i));
    }
}

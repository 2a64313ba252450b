/*
 * Tests check the unique goblin: HP scaled by the modifier, attacks only above a set height, and
 * the achievements for killing it after a teleport or during a cast.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;
using static Game;

public class GoblinTests
{
    [Fact]
    public void StatsFollowTheHPModifier()
    {
        Launch();
        var goblin = Program.Find("goblin");
        Assert.Equal(21, goblin.GetComponent<UniqueGoblin>()._hp);

        // A modifier of 1.5 takes 21 HP to 31.5, which comes out as 32 once the goblin is enabled
        // again.
        GameManager.Instance.goblinsHPModifer = 1.5f;
        goblin.SetActive(false);
        goblin.SetActive(true);

        Assert.Equal(32, goblin.GetComponent<UniqueGoblin>()._hp);
        Assert.Equal(GameManager.Instance.uniquPenalty, goblin.GetComponent<UniqueGoblin>().PenaltyPoints);
    }

    [Fact]
    public void AttacksOrTeleportsOnlyAboveHeight()
    {
        Launch();
        var goblin = Program.Find("goblin");
        var animator = goblin.GetComponent<Animator>();
        // At a height of 1.5 no trigger fires in 20 s, while at 1.6 an attack or teleport fires
        // within 12 s.
        goblin.transform.position = new Vector3(0, 1.5f);
        Do("visible goblin", "wait 20");
        Assert.Null(animator.lastTrigger);

        goblin.transform.position = new Vector3(0, 1.6f);
        Do("wait 12");
        Assert.Contains(animator.lastTrigger, new[] { "attack", "teleport" });
    }

    [Fact]
    public void DeathAfterATeleportInTheWindowUnlocksWelcome()
    {
        Launch();
        var goblin = Program.Find("goblin");
        // A teleport moves the goblin off x = 0 to a height from 3 to 3.9. Killing it 3.5 s later
        // unlocks nothing, while a kill within 1 s unlocks welcome.
        Do("anim goblin changePosition", "wait 3.5");
        Assert.NotEqual(0f, goblin.transform.position.x);
        Assert.InRange(goblin.transform.position.y, 3f, 3.9f);
        KillGoblin();
        Assert.Empty(Unlocked());

        Launch();
        Do("anim goblin changePosition", "wait 1");
        KillGoblin();
        Do("wait 0.1");
        Assert.Equal(new[] { "achieve_welcome_name" }, Unlocked());
    }

    [Fact]
    public void DeathDuringACastUnlocksStop()
    {
        Launch();
        // If the cast ends before the kill, nothing unlocks. Killing the goblin mid-cast unlocks
        // stop, plays UniqueStopCastSound and counts one death.
        Do("anim goblin PlayCastSound", "anim goblin StopCastSound");
        KillGoblin();
        Assert.Empty(Unlocked());

        Launch();
        Do("anim goblin PlayCastSound");
        KillGoblin();
        Do("wait 0.2");
        Assert.Equal(new[] { "achieve_stop_name" }, Unlocked());
        Assert.Contains("UniqueStopCastSound", MasterAudio.Log);
        Assert.Equal(1, AchievementManager.Instance.totalGoblinsDeaths);
    }
}

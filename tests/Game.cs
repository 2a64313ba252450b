/*
 * These helpers start the game, send text commands through Program.Handle, and read back notices,
 * unlocks and the audio log. Parallel runs are off because all tests share static instances and
 * prefs.
 */
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Launches the game through the start program's scenes and runs it up to the battle.
static class Game
{
    public static void Launch(bool mobile = false, bool keepPrefs = false)
    {
        Host.Reset();
        // keepPrefs: true carries saved totals and settings into the new run.
        if (!keepPrefs) PlayerPrefs.DeleteAll();
        Program.Start(mobile);
        Do("wait 1.1");
    }

    public static void Do(params string[] lines)
    {
        foreach (var line in lines) Program.Handle(line);
    }

    public static void KillGoblin()
    {
        // The helper hits until the goblin object is inactive, whatever the number of hits.
        var goblin = Program.Find("goblin");
        while (goblin.activeSelf) Do("hit goblin");
    }

    public static string[] Notices()
    {
        return GameManager.Instance.eventManager.notices.Select(n => n[0] + "|" + n[1]).ToArray();
    }

    public static string[] Unlocked()
    {
        return AchievementManager.Instance.achievements.Where(a => a.Status).Select(a => a.NameKey).ToArray();
    }

    public static string Heard()
    {
        // Each call returns only the calls logged since the last one.
        var heard = string.Join(" ", MasterAudio.Log);
        MasterAudio.Log.Clear();
        return heard;
    }
}

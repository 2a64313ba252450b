/*
 * Tests check audio through MasterAudio's call log, which Heard reads and clears, and through
 * saved PlayerPrefs. They cover the mobile mute buttons, the slider volumes, effects paused and
 * resumed, queued stop events and the battle scene's mixer setup.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;
using static Game;

public class AudioTests
{
    [Fact]
    public void MobileButtonsMuteAndUnmute()
    {
        Launch(mobile: true);
        Do("click pause");
        // Heard is called here only to empty the log, so later asserts see just what the clicks
        // cause.
        Heard();

        Do("click musicOn", "click soundOn");
        Assert.Equal("MusicMute SoundMute MuteUI", Heard());
        // While music is muted, MusicStatus reads 1 and the off button is active; it returns to 0
        // once music is back on.
        Assert.Equal(1, PlayerPrefs.GetInt("MusicStatus"));
        Assert.True(Program.Find("musicOff").activeSelf);

        Do("click musicOff", "click continue");
        Assert.Equal("MusicUnmute", Heard());
        Assert.Equal(0, PlayerPrefs.GetInt("MusicStatus"));
    }

    [Fact]
    public void SliderVolumesAreSavedAndAppliedAtTheNextStart()
    {
        Launch();
        // Sliding music to 0 stores MusicStatus 1, the same as a mute.
        Do("click pause", "slide music 0", "slide sound 0.5", "click continue");
        Assert.Equal(0f, MasterAudio.PlaylistMasterVolume);
        Assert.Equal(1, PlayerPrefs.GetInt("MusicStatus"));
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("SoundVolume"));

        // A saved MusicVolume of 0.7 still starts the next run with the playlist at 0, because
        // MusicStatus is 1.
        PlayerPrefs.SetFloat("MusicVolume", 0.7f);
        Launch(keepPrefs: true);

        Assert.Equal(0f, MasterAudio.PlaylistMasterVolume);
        Assert.Equal(0.5f, MasterAudio.BusVolumes["SFX"]);
    }

    [Fact]
    public void EffectsStopOnPauseAndAtTheEndAndReturnOnResume()
    {
        Launch();
        // The manager is switched off and on again before the log is cleared.
        AudioManager.Instance.gameObject.SetActive(false);
        AudioManager.Instance.gameObject.SetActive(true);
        Heard();
        Do("click pause");
        Assert.StartsWith("StopAllSFX", Heard());
        Do("key Escape");
        Assert.Equal("ReturnAllSFX", Heard());

        // With sound slid to 0, continuing does not bring effects back.
        Do("click pause", "slide sound 0", "click continue");
        Assert.DoesNotContain("ReturnAllSFX", Heard());

        Do("click pause", "click quit");
        // Quitting ends with the full stop sequence, including goblin, character and reward
        // sounds.
        Assert.EndsWith("StopAllSFX StopNormalGoblinsStep StopRareGoblinsStep StopCharStep UniqueStopCastSound StopRewardSound", Heard());
    }

    [Fact]
    public void QueuedEventsFireInOrderWithAGapBetween()
    {
        Launch();
        Heard();
        AudioManager.Instance.AddFireStopStep("First");
        AudioManager.Instance.AddFireStopStep("Second");

        // The first queued event fires within 0.05 s, and the second comes after 0.1 s and by 0.2
        // s.
        Do("wait 0.05");
        Assert.Equal("First", Heard());
        Do("wait 0.05");
        Assert.Equal("", Heard());
        Do("wait 0.1");
        Assert.Equal("Second", Heard());
    }

    [Fact]
    public void TheBattleSceneSetsTheMusicMixerAndResetsStepFlagsEachWave()
    {
        Launch();
        float volume;
        // musicMixer is read by name through Program.Get, and the battle scene leaves
        // MusicMixerVolume at -13.
        Program.Get<AudioMixerGroup>(AudioManager.Instance, "musicMixer").audioMixer.GetFloat("MusicMixerVolume", out volume);
        Assert.Equal(-13f, volume);

        AudioManager.Instance.gobPlayStepIsFired = AudioManager.Instance.gobCastStartIsFired = true;
        // A new wave clears both step flags.
        Do("wave 2");
        Assert.False(AudioManager.Instance.gobPlayStepIsFired || AudioManager.Instance.gobCastStartIsFired);
    }
}

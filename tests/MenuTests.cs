/*
 * Drives the menu scene by the voice alone. Each test builds timed shouts, runs engine time to
 * absolute moments, and checks the active panels and entries, the printed picks, slider and source
 * volumes, slot clips and the saved files. With the highlight on the first entry from 2.03 s and
 * moving every 2 s, a shout in 4.03 to 6.03 picks Setting, in 6.03 to 8.03 Credit, and in 8.03 to
 * 10.03 Game Out.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The opening ends at 2.03 s. The highlight moves every 2 s, from the entry lit at the last shout;
// a shout locks selection for 1 s. Main menu: Game Start, Setting, Credit, Game Out. Settings:
// Resume, sound volume, SFX. SFX: previous slot, preview, record, back.
public class MenuTests
{
    [Fact]
    public void NoVoiceIsReadDuringTheOpening()
    {
        // The shout lies wholly inside the opening, so nothing is printed, and by 2.5 s the
        // opening has ended.
        Play.Menu(Play.Voice((1.0, 1.9, Play.Shout)));
        Engine.Run(2.5);
        Assert.Equal(0, Play.Printed("Game Start"));
        Assert.False(Play.Field<bool>(Play.Get<MenuManager>("MenuManager"), "isOpening"));
    }

    [Fact]
    public void ShoutOnGameStartLoadsTheGameAndAQuieterVoicePicksNothing()
    {
        // A loudness of 0.1 is below Play.Shout and picks nothing; the shout at 3.0 falls in Game
        // Start's first window.
        Play.Menu(Play.Voice((2.3, 2.6, 0.1f), (3.0, 3.2, Play.Shout)));
        Engine.Run(2.9);
        Assert.Null(Play.Get("Player"));
        Engine.Run(3.3);
        Assert.Equal(1, Play.Printed("Game Start"));
        // The loaded game scene's player is found by tag, and SoundManager.instance is tested as a
        // bool.
        Assert.NotNull(GameObject.FindGameObjectWithTag("Player"));
        Assert.True(SoundManager.instance);
    }

    [Fact]
    public void HighlightCyclesAndALongShoutPicksOnce()
    {
        Play.Menu(Play.Voice((12.5, 13.4, Play.Shout)));
        // The lit entries trace the cycle from 2.03 s: 0 until 4.03, 1 until 6.03, 2 until 8.03, 3
        // until 10.03, then 0 and 1 again.
        foreach ((double time, int lit) in new[] { (3.0, 0), (5.0, 1), (9.0, 3), (11.0, 0), (12.4, 1) })
        {
            Engine.Run(time);
            Assert.Equal(lit, Enumerable.Range(0, 4).Single(i => Play.Get("Main" + i).activeSelf));
        }
        Engine.Run(14);
        // The 0.9 s shout picks Setting once; its tail on the settings panel picks nothing, so
        // Resume is never printed.
        Assert.Equal(1, Play.Printed("Setting"));
        Assert.Equal(0, Play.Printed("Resume"));
        Assert.True(Play.Get("SettingMenuPanel").activeSelf);
    }

    [Fact]
    public void SettingOpensAndResumeReturns()
    {
        // The shout at 4.5 picks Setting; 1.3 s later the settings panel's first entry, Resume, is
        // lit and is picked.
        Play.Menu(Play.Shouts(4.5, 5.8));
        Engine.Run(5);
        Assert.True(Play.Get("SettingMenuPanel").activeSelf);
        Assert.False(Play.Get("MainMenuPanel").activeSelf);
        Engine.Run(6.2);
        Assert.False(Play.Get("SettingMenuPanel").activeSelf);
        Assert.True(Play.Get("MainMenuPanel").activeSelf);
    }

    [Fact]
    public void SoundVolumeStoresTheSweptSliders()
    {
        // After Setting at 4.5, the cycle counts from that shout, so Resume is lit until 6.5 and
        // sound volume until 8.5, which the shout at 7.0 picks.
        Play.Menu(Play.Shouts(4.5, 7.0, 8.5, 10.0, 11.5));
        Engine.Run(8.2);
        Assert.True(Play.Get("SoundPanel").activeSelf);
        Assert.InRange(Play.Get<Slider>("MusicSlider").value, 0.5f, 0.65f);
        Engine.Run(11.2);
        Assert.InRange(Play.Get<Slider>("MusicSlider").value, 0.6f, 0.9f);
        Assert.InRange(Play.Get<Slider>("SfxSlider").value, 0.6f, 0.9f);
        Engine.Run(13);
        SoundManager sound = SoundManager.instance;
        // Once the panel has closed, each source's volume equals its slider's value.
        Assert.Equal(Play.Get<Slider>("MusicSlider").value, Play.Field<AudioSource>(sound, "bgmSource").volume);
        Assert.Equal(Play.Get<Slider>("SfxSlider").value, Play.Field<AudioSource>(sound, "sfxSource").volume);
        Assert.True(Play.Get("SettingMenuPanel").activeSelf);
        Assert.False(Play.Get("SoundPanel").activeSelf);
    }

    [Fact]
    public void SfxSlotKeepsTheClipLastHeardAfterARestart()
    {
        // SFX, previous slot, preview, keep, back.
        Play.Menu(Play.Shouts(4.5, 9.0, 10.2, 12.7, 17.2, 21.7));
        Engine.Run(10.5);
        // One step to the previous slot shows tape with clip AudioClips7.
        Assert.Equal("tape : AudioClips7", Play.Get<TMP_Text>("SfxInfo").text);
        Engine.Run(17.5);
        // By 17.5 s two printed lines report MenuManager playing a clip, and the tape slot now
        // holds AudioClips2.
        Assert.Equal(2, Play.Printed("MenuManager plays"));
        Assert.Equal("AudioClips2", Play.Get<TMP_Text>("SfxText").text);
        Assert.Equal("AudioClips2", SoundManager.instance.sfxClips[(int)Sfx.tape].name);
        Engine.Run(22);
        Assert.True(Play.Get("SettingMenuPanel").activeSelf);

        // A restart on the same temp folder still gives the tape slot number 2 and clip
        // AudioClips2.
        Play.Menu(Play.Voice(), true);
        Assert.Equal(2, SoundManager.instance.sfxNums[(int)Sfx.tape]);
        Assert.Equal("AudioClips2", SoundManager.instance.sfxClips[(int)Sfx.tape].name);
    }

    [Fact]
    public void RecordSavesFiveSecondsAndThePreviewOffersThem()
    {
        // SFX, record with a voice in it, then the preview; the voice picks nothing while recording.
        Play.Menu(Play.Voice((4.5, 4.7, Play.Shout), (9.0, 9.2, Play.Shout), (13.5, 13.7, Play.Shout), (14.5, 15.5, 0.3f), (25.0, 25.2, Play.Shout)));
        // No file at 18.4 s and one at 18.6 s: the five seconds count from the record pick at
        // 13.5.
        Engine.Run(18.4);
        Assert.False(File.Exists(Path.Combine(Play.folder, "Resources", "AudioClips", "AudioClips8.wav")));
        Engine.Run(18.6);
        AudioClip recording = Resources.LoadAll<AudioClip>("AudioClips").Last();
        Assert.Equal("AudioClips8", recording.name);
        float[] samples = new float[recording.samples];
        recording.GetData(samples, 0);
        // Saved without the silence after the voice.
        Assert.Equal(0.3f, System.Math.Abs(samples.Last()));
        // One second of voice gives about 44,100 samples, against the 8000 per second the test's
        // voice is made at.
        Assert.InRange(samples.Count(s => s == 0.3f || s == -0.3f), 44000, 44200);
        Assert.False(Play.Field<bool>(Play.Get<MenuManager>("MenuManager"), "isChangeSfx"));
        Engine.Run(25.3);
        // By 25.3 s the menu's clip list ends with the new clip.
        Assert.Equal("AudioClips8", Play.Field<string[]>(Play.Get<MenuManager>("MenuManager"), "clipNames").Last());
    }

    [Fact]
    public void SilentRecordingIsSavedAndTheMenuGoesOn()
    {
        // The record shout ends before the frame that acts on it, so the five seconds are silent.
        Play.Menu(Play.Voice((4.5, 4.7, Play.Shout), (9.0, 9.2, Play.Shout), (13.51, 13.5165, Play.Shout)));
        // The shout lasts 0.0065 s, about 52 samples at 8000 per second.
        Engine.Run(18.6);
        Assert.False(Play.Field<bool>(Play.Get<MenuManager>("MenuManager"), "isRecording"));
        Assert.Equal("AudioClips8", Resources.LoadAll<AudioClip>("AudioClips").Last().name);
    }

    [Fact]
    public void CreditsSlideInAndAShoutSlidesThemAway()
    {
        // The second shout outlasts the slide out, and picks nothing on the main menu.
        Play.Menu(Play.Voice((6.5, 6.7, Play.Shout), (8.0, 8.7, Play.Shout)));
        // By 7.2 s the credits sit at y 0 with the main panel hidden; by 8.8 s they are back at
        // -1200 and the main panel shows again.
        Engine.Run(7.2);
        Assert.Equal(0, Play.Get("Credit").transform.position.y);
        Assert.False(Play.Get("MainMenuPanel").activeSelf);
        Engine.Run(8.8);
        Assert.Equal(1, Play.Printed("Credit"));
        Assert.Equal(-1200, Play.Get("Credit").transform.position.y);
        Assert.True(Play.Get("MainMenuPanel").activeSelf);
    }

    [Fact]
    public void GameOutQuits()
    {
        // The shout at 8.5 falls in Game Out's window of 8.03 to 10.03.
        Play.Menu(Play.Shouts(8.5));
        Engine.Run(20);
        Assert.True(Engine.quit);
        // Engine time stops near 8.5 s, although Engine.Run was asked for 20.
        Assert.InRange(Engine.time, 8.5, 8.6);
    }
}

/*
 * Drives the game scene through Play, with no menu input. Each test builds a voice of timed
 * loudness, loads the menu and then the game, and places the player by hand beside a named object.
 * It then runs engine time and checks positions, active flags, Time.timeScale and the lines the
 * scripts print. Play.Run advances from the current engine time, while Engine.Run goes to an
 * absolute time, so the checks that use Engine.Run count from the menu's start.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

// The game scene as the example builds it: the player at x 0, the monster at -10, then Hide 10,
// SlowOb 20, Paper 33, Bird 50, Bookmark 75, Cutter 100, Ruler 125, Scissors 150 (in the air),
// Spike 175, Tape 200 and Finish 230. Slot i plays AudioClips i.
public class GameTests
{
    /// <summary>
    /// Running loudness, a tenth of Play.Shout; the bird test starts below it at 0.02.
    /// </summary>
    const float Steady = 0.05f;

    [Fact]
    public void PlayerRunsWithTheVoiceAndSlowerInsideSlowOb()
    {
        // The voice sounds from 0 to 1 s and from 2 to 4 s; the ranges mean about 5 units in the
        // first second and none in the silent second.
        Play.Game(Play.Voice((0, 1, Steady), (2, 4, Steady)));
        Transform player = Play.Get("Player").transform;
        Engine.Run(1);
        Assert.InRange(player.position.x, 4.5f, 5.1f);
        Engine.Run(2);
        Assert.InRange(player.position.x, 4.5f, 5.1f);
        // Starting 2 left of SlowOb, a voiced second covers only about 2 units; from 10 past it,
        // about 5 again.
        Play.MovePlayer("SlowOb", -2);
        Engine.Run(3);
        Assert.InRange(player.position.x, 19.8f, 20.1f);
        Play.MovePlayer("SlowOb", 10);
        Engine.Run(4);
        Assert.InRange(player.position.x, 34.8f, 35.1f);
    }

    [Fact]
    public void EachObstacleTakesOneHpOnceWithItsCause()
    {
        // Bird's cause is empty, so a fatal touch writes "" rather than leaving the text null.
        Dictionary<string, string> causes = new Dictionary<string, string>
        {
            ["Bookmark"] = "갈피를 못 잡고 사망", ["Cutter"] = "반갈죽", ["Ruler"] = "자 살", ["Tape"] = "테이프 사고",
            ["Scissors"] = "꼬치가 되다", ["Spike"] = "열 번 찍어 안넘어가는 낙서 없다", ["Bird"] = ""
        };
        foreach ((string obstacle, string cause) in causes)
        {
            // With one hp the touch ends the run with its cause; with two, touching twice does not.
            for (int hp = 1; hp <= 2; hp++)
            {
                Play.Game(Play.Voice());
                Play.SetField(Play.Get<Player>("Player"), "hp", hp);
                Play.MovePlayer(obstacle);
                Play.Run(0.1);
                // Stepping 5 away ends the overlap, so the next move back is a fresh touch and a
                // second chance to lose hp.
                Play.MovePlayer(obstacle, -5);
                Play.Run(0.1);
                Play.MovePlayer(obstacle);
                Play.Run(2.5);
                Assert.Equal(hp == 1, Play.Get("EndPanel").activeSelf);
                // TMP_Text.text starts null, so null here means no end text was written.
                Assert.Equal(hp == 1 ? cause : null, Play.Get<TMP_Text>("EndText").text);
            }
        }
    }

    [Fact]
    public void ObstaclesPlayTheirSoundOnceWhenThePlayerNears()
    {
        Play.Game(Play.Voice());
        foreach ((string obstacle, string clip) in new[] { ("Bookmark", "AudioClips0"), ("Ruler", "AudioClips4"), ("Spike", "AudioClips6"), ("Tape", "AudioClips7") })
        {
            // At 21 left nothing plays and at 19 left one play follows, so the trigger distance
            // lies between them; staying half a second still counts once.
            Play.MovePlayer(obstacle, -21);
            Play.Run(0.1);
            Assert.Equal(0, Play.Printed(clip));
            Play.MovePlayer(obstacle, -19);
            Play.Run(0.5);
            Assert.Equal(1, Play.Printed(clip));
        }

        // Cutter: within 10 and only while the player is left of it; the Drag event resizes it.
        Play.MovePlayer("Cutter", 5);
        // The player starts 5 right of the Cutter, within 10, where it must stay silent.
        Play.Run(0.1);
        Play.MovePlayer("Cutter", -11);
        Play.Run(0.1);
        Assert.Equal(0, Play.Printed("AudioClips1"));
        Play.MovePlayer("Cutter", -9);
        Play.Run(0.5);
        Assert.Equal(1, Play.Printed("AudioClips1"));
        // The collider starts at 1 by 1, so an exact 2 along x shows the Drag event ran.
        Assert.Equal(2, Play.Get<BoxCollider2D>("Cutter").size.x);

        // Scissors: fly once the player, left of them, is within distance, and stop on a platform.
        Play.MovePlayer("Scissors", -16, -5);
        Play.Run(0.5);
        // At 16 left and 5 below, the scissors still hang at (150, 6); at 10 left they fly.
        Assert.Equal(new Vector2(150, 6), (Vector2)Play.Get("Scissors").transform.position);
        Play.MovePlayer("Scissors", -10, -5);
        Play.Run(1.5);
        Vector3 landed = Play.Get("Scissors").transform.position;
        // They come to rest between 0.5 and 1 high, and a further second leaves their x unchanged.
        Assert.InRange(landed.y, 0.5f, 1f);
        Assert.Equal(1, Play.Printed("AudioClips5"));
        Play.Run(1);
        Assert.Equal(landed.x, Play.Get("Scissors").transform.position.x);
    }

    [Fact]
    public void BirdIsPushedByALoudVoiceAndFadesAfterTheTouch()
    {
        Play.Game(Play.Voice((0, 1, 0.02f), (1, 4, Steady)));
        Rigidbody2D bird = Play.Get<Rigidbody2D>("Bird");
        // The voice runs the player after the bird, 15 behind it.
        Play.MovePlayer("Bird", -15);
        Engine.Run(1);
        // The bird's x velocity is compared exactly: 0 while the voice is at 0.02, then 5 and
        // later 10 under the steady voice.
        Assert.Equal(0, bird.velocity.x);
        Engine.Run(2.9);
        Assert.Equal(5, bird.velocity.x);
        Engine.Run(3.2);
        Assert.Equal(10, bird.velocity.x);
        Play.MovePlayer("Bird");
        Play.Run(0.6);
        Assert.False(bird.gameObject.activeSelf);
    }

    [Fact]
    public void HideFadesAwayAfterTheTouch()
    {
        Play.Game(Play.Voice());
        Play.MovePlayer("Hide");
        Play.Run(0.3);
        // By 0.3 s the collider is off and the sprite's alpha lies partway between 1 and 0; by 0.8
        // s the object is inactive.
        Assert.False(Play.Get<BoxCollider2D>("Hide").enabled);
        Assert.InRange(Play.Get<SpriteRenderer>("Hide").color.a, 0.1f, 0.9f);
        Play.Run(0.5);
        Assert.False(Play.Get("Hide").activeSelf);
    }

    [Fact]
    public void PaperFallsOnceTouchedAndBreaksThePlatform()
    {
        Play.Game(Play.Voice());
        // Single requires exactly one platform at x 30, the one under the paper at 33.
        GameObject platform = Engine.objects.Single(o => o.name == "Platform" && o.transform.position.x == 30);
        Transform paper = Play.Get("Paper").transform;
        // Moving the paper itself, with no player touch, must leave the platform standing.
        paper.position.y = 0.6f;
        Play.Run(0.2);
        paper.position.y = 1.5f;
        Play.Run(0.2);
        Assert.True(platform.activeSelf);
        Play.MovePlayer("Paper");
        Play.Run(0.5);
        Assert.False(platform.activeSelf);
        Assert.Equal(1, Play.Printed("AudioClips3"));
    }

    [Fact]
    public void MonsterSpawnsWithItsSoundAndMovesRight()
    {
        Play.Game(Play.Voice());
        // The monster's spawn sound is printed once while the game scene loads.
        Assert.Equal(1, Play.Printed("AudioClips2"));
        Play.Run(1);
        // From -10 to about -7 in one second: about 3 units per second.
        Assert.InRange(Play.Get("Monster").transform.position.x, -7.1f, -6.9f);
    }

    [Fact]
    public void LastHitStopsTimeAndTheMonsterEndsTheRun()
    {
        Play.Game(Play.Voice());
        Play.MovePlayer("Bookmark");
        Play.Run(0.1);
        Play.MovePlayer("Spike");
        Play.Run(0.1);
        // Two hits leave time running; the third, the Cutter, sets timeScale to 0.
        Assert.Equal(1, Time.timeScale);
        Play.MovePlayer("Cutter");
        Play.Run(0.1);
        Assert.Equal(0, Time.timeScale);
        // After 1.1 s the player is gone but the end panel is not yet shown; it appears within the
        // next second, with the Cutter's cause printed once.
        Play.Run(1.1);
        Assert.False(Play.Get("Player").activeSelf);
        Assert.False(Play.Get("EndPanel").activeSelf);
        Play.Run(1);
        Assert.True(Play.Get("EndPanel").activeSelf);
        Assert.Equal(1, Play.Printed("반갈죽"));
    }

    [Fact]
    public void FinishClearsTheStage()
    {
        Play.Game(Play.Voice());
        float monster = Play.Get("Monster").transform.position.x;
        Play.MovePlayer("Finish");
        Play.Run(1.1);
        Assert.Equal(0, Time.timeScale);
        // The monster ends 20 to the left of where it stood.
        Assert.InRange(Play.Get("Monster").transform.position.x, monster - 20, monster - 19.9f);
        Assert.True(Play.Get("EndPanel").activeSelf);
        Assert.Equal(1, Play.Printed("Stage Clear"));
    }

    [Fact]
    public void LayersMoveAgainstTheCamerasVerticalMoves()
    {
        Play.Game(Play.Voice());
        // The player moves 3 right and 2 up; the camera follows x, and Mountains and Clouds end at
        // y -0.4 and -1, compared to 3 decimal places.
        Play.MovePlayer("Player", 3, 2);
        Play.Run(0.1);
        Assert.Equal(Play.Get("Player").transform.position.x, Play.Get("Main Camera").transform.position.x);
        Assert.Equal(-0.4f, Play.Get("Mountains").transform.position.y, 3);
        Assert.Equal(-1f, Play.Get("Clouds").transform.position.y, 3);
    }

    [Fact]
    public void PlaySfxPlaysTheSlotsClipAtTheEffectsVolume()
    {
        Play.Game(Play.Voice());
        // The second argument is the effects volume the printed line reports.
        SoundManager.instance.ChangeSound(1, 0.25f);
        // Putting AudioClips5 in the book slot shows that the slot's clip, not a fixed one, is
        // played.
        SoundManager.instance.sfxClips[(int)Sfx.book] = Resources.LoadAll<AudioClip>("AudioClips")[5];
        Play.MovePlayer("Bookmark", -19);
        Play.Run(0.1);
        Assert.Equal(1, Play.Printed("SoundManager plays AudioClips5 at volume 0.25"));
    }
}

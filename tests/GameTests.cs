using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's state is static, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the game does, played through the start's scenes and commands.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        // xUnit builds a new instance for each test, so each test starts from a fresh menu with
        // the clock at zero and no keys or axes held.
        Game.Start();
    }

    static void Play(params string[] commands)
    {
        foreach (string command in commands)
            Game.Run(command);
    }

    [Fact]
    public void ChoosingALevelDropsTheMenuAndLoadsTheLevelFourSecondsLater()
    {
        var bodies = UnityEngine.Object.FindObjectsOfType<Rigidbody>();
        Assert.Equal(3, Array.FindAll(bodies, b => !b.useGravity).Length);
        Play("click menu LoadLevel 1");
        Assert.True(Array.TrueForAll(bodies, b => b.useGravity));
        // 3.9 s is 195 frames, short of the load; 0.2 s more makes 205 frames, or 4.1 s, by which
        // time the level has replaced the menu.
        Play("wait 3.9");
        Assert.Null(GameObject.Find("player"));
        Play("wait 0.2");
        Assert.NotNull(GameObject.Find("player"));
        Assert.Null(GameObject.Find("menu"));
    }

    [Fact]
    public void QuitAsksTheApplicationToQuit()
    {
        Play("click menu QuitGame");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void EachPanelClickFlipsOut()
    {
        var panel = GameObject.Find("panel").GetComponent<Animator>();
        Play("click panel MovePanel");
        Assert.True(panel.GetBool("out"));
        Play("click panel MovePanel");
        Assert.False(panel.GetBool("out"));
    }

    [Fact]
    public void OrbsSlideBetweenMinAndMaxAlongTheirOwnAxis()
    {
        Play("click menu LoadLevel 1", "wait 4.1");
        // The starting values lie outside the range, so the first frame sets both; the 100 frames
        // cover 2 s of sliding.
        float[] low = { 9, 9, 9 }, high = { 0, 0, 0 };
        for (int frame = 0; frame < 100; frame++)
        {
            Play("wait 0.02");
            // orb1 slides along X, orb2 along Y, orb3 along Z, each about (3i, 1, 5).
            for (int axis = 0; axis < 3; axis++)
            {
                var p = GameObject.Find("orb" + (axis + 1)).transform.position;
                float[] now = { p.x - 3 * (axis + 1), p.y - 1, p.z - 5 };
                for (int other = 0; other < 3; other++)
                    if (other != axis)
                        Assert.Equal(0, now[other]);
                low[axis] = Math.Min(low[axis], now[axis]);
                high[axis] = Math.Max(high[axis], now[axis]);
            }
        }
        Assert.All(low, l => Assert.Equal(-1, l, 0.05));
        Assert.All(high, h => Assert.Equal(1, h, 0.05));
    }

    [Fact]
    public void OnlyTheBallCollectsOrbs()
    {
        // Lava is tagged Kill, not Player, so only the first touch counts; the 0.1 s wait lets the
        // destroyed orb leave the scene at the end of a frame.
        Play("click menu LoadLevel 1", "wait 4.1", "touch player orb1", "touch lava orb2", "wait 0.1");
        Assert.Null(GameObject.Find("orb1"));
        Assert.NotNull(GameObject.Find("orb2"));
        Assert.Equal(" Orbs: 1", GameObject.Find("orbs").GetComponent<Text>().text);
    }

    [Fact]
    public void AWaveNeedsAFullCooldownAndSomeVolumeThenFadesRedYellowGreen()
    {
        // On the ground, once the opening wave's cooldown has refilled and the slider run down.
        Play("click menu LoadLevel 1", "wait 4.1", "touch player ground", "wait 10.2");
        var light = GameObject.Find("light").GetComponent<Light>();
        var audio = GameObject.Find("soundMenu").GetComponent<AudioSource>();
        var cooldown = GameObject.Find("cooldown").GetComponent<Image>();
        float range = light.range;
        // Cleared so that the next assertion can tell whether the click assigned a clip.
        audio.clip = null;
        // With the slider run down, the click is refused: the cooldown stays full and no clip is
        // set.
        Play("click soundMenu onWavePlay");
        Assert.Equal(1, cooldown.fillAmount);
        Assert.Null(audio.clip);

        Play("slide slider 3", "click soundMenu onWavePlay");
        Assert.Equal(6, light.intensity);
        Assert.Equal(range + 8, light.range);
        Assert.True(audio.isPlaying && audio.clip != null);
        Assert.Equal(0, cooldown.fillAmount);

        // Half a second on, the cooldown is not yet full, so the 5.6 is the first wave's light
        // fading from 6.
        Play("wait 0.5", "slide slider 3", "click soundMenu onWavePlay");
        Assert.Equal(5.6, light.intensity, 0.01);
        Assert.Equal(Color.red, light.color);
        // The colour follows the wave's age: red at 0.5 s, yellow at 3 s and green at 5.5 s, when
        // the range is back where it started.
        Play("wait 2.5");
        Assert.Equal(Color.yellow, light.color);
        Play("wait 2.5");
        Assert.Equal(Color.green, light.color);
        Assert.Equal(range, light.range);
        Assert.Equal("ring2", GameObject.Find("ring").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void HoldingRightRollsTheBallAlongX()
    {
        Play("click menu LoadLevel 1", "wait 4.1", "axis Horizontal 1", "wait 0.5");
        var position = GameObject.Find("player").transform.position;
        Assert.True(position.x > 0);
        Assert.Equal(0, position.z);
        // Frames of 0.01 s roll it as fast.
        var body = GameObject.Find("player").GetComponent<Rigidbody>();
        float speed = body.velocity.x;
        // A fresh run, in which 50 frames of 0.01 s span the same 0.5 s as the 25 frames of "wait
        // 0.5"; the new player's velocity must match within 0.01.
        Game.Start();
        Play("click menu LoadLevel 1", "wait 4.1", "axis Horizontal 1");
        for (int frame = 0; frame < 50; frame++)
            Engine.Frame(0.01f);
        Assert.Equal(speed, GameObject.Find("player").GetComponent<Rigidbody>().velocity.x, 0.01);
    }

    [Fact]
    public void TheArrowsMoveTheLiftOnlyFromInsideIt()
    {
        // A press lasts one frame, because the engine clears pressed keys at the end of it, so
        // each press is followed by a single 0.02 s frame.
        Play("click menu LoadLevel 1", "wait 4.1", "touch player lift", "press UpArrow", "wait 0.02");
        var floors = GameObject.Find("player").GetComponent<PlayerMovement>().floors;
        var lift = GameObject.Find("lift").GetComponent<Animator>();
        Assert.True(!floors[0].activeSelf && floors[1].activeSelf && lift.GetBool("up"));
        Play("press DownArrow", "wait 0.02");
        Assert.True(floors[0].activeSelf && !floors[1].activeSelf && !lift.GetBool("up"));
        Play("leave player lift", "press UpArrow", "wait 0.02");
        Assert.True(floors[0].activeSelf && !floors[1].activeSelf);
    }

    [Fact]
    public void OnTheGroundTheVolumeCountsDownAndKeysLiftTheBall()
    {
        // After the opening wave, which owns the light for ten seconds.
        Play("click menu LoadLevel 1", "wait 14.2", "touch player ground", "wait 0.04");
        var light = GameObject.Find("light").GetComponent<Light>();
        var ball = GameObject.Find("player").transform;
        // The volume is read off the light's intensity and must lie between 1 and 5; half a second
        // later it is one less, and the ring sprite shows that number.
        int volume = (int)light.intensity;
        Assert.InRange(volume, 1, 5);
        Play("wait 0.5");
        Assert.Equal(volume - 1, light.intensity);
        Assert.Equal("ring" + (volume - 1), GameObject.Find("ring").GetComponent<Image>().sprite.name);
        Play("wait 2.5");
        Assert.Equal(0, light.intensity);
        // The camera sits at the ball's (0, 1, 0) plus camRelative (0, 5, -10), that is (0, 6,
        // -10), compared field by field.
        Assert.Equal(new Vector3(0, 6, -10), GameObject.Find("camera").transform.position);

        Play("press Space", "wait 0.02");
        // Space lifts the ball from y 1 to 3; after it touches the ground again, R lifts it to 4.
        Assert.Equal(3, ball.position.y);
        Assert.Equal(1, light.intensity);
        Assert.Equal(Color.green, light.color);
        Play("touch player ground", "press R", "wait 0.02");
        Assert.Equal(4, ball.position.y);
    }

    [Fact]
    public void TheBallClimbsRedThenGreen()
    {
        Play("click menu LoadLevel 1", "wait 4.1");
        var material = GameObject.Find("player").GetComponent<Renderer>().material;
        float red = material.color.r;
        Play("wait 1.2");
        // Steps of 5/255 every 0.05 s, which frames of 0.02 s stretch to 0.06 s.
        float steps = (material.color.r - red) * 255 / 5;
        Assert.Equal(Math.Round(steps), steps, 0.01);
        Assert.InRange(steps, 20, 24);
        Assert.Equal(0, material.color.g);
        Play("wait 3");
        Assert.Equal(1, material.color.r);
        Assert.InRange(material.color.g, 0.01, 0.99);
        Assert.Equal(0, material.color.b);
    }

    [Fact]
    public void TenOrbsWinAndReturnToTheMenu()
    {
        Play("click menu LoadLevel 1", "wait 4.1");
        for (int i = 1; i <= 10; i++)
            Play("touch player orb" + i);
        Play("wait 0.02");
        Assert.True(GameObject.Find("win").activeSelf);
        Assert.NotNull(GameObject.Find("death(Clone)"));
        Play("wait 6");
        Assert.NotNull(GameObject.Find("menu"));
    }

    [Fact]
    public void TheKillSurfaceOrEscapeEndsTheRun()
    {
        // Each ending starts from a fresh menu, since the first one leaves the run over.
        foreach (string ending in new[] { "hit player lava", "press Escape" })
        {
            // On the ground while the opening wave fades, so the light is left at 8.
            Game.Start();
            Play("click menu LoadLevel 1", "wait 4.1", "touch player ground", ending, "wait 0.02");
            var ball = GameObject.Find("player");
            Assert.Equal(ball.transform.position, GameObject.Find("death(Clone)").transform.position);
            Assert.Equal(new Vector3(0, 6, -10), GameObject.Find("camera").transform.position);
            Assert.False(ball.GetComponent<Renderer>().enabled);
            Assert.Equal(8, GameObject.Find("light").GetComponent<Light>().intensity, 0.02);
            // With the 0.02 s frame before it, 5.9 s comes to 5.92 s, short of the return to the
            // menu; 0.2 s more passes six seconds.
            Play("wait 5.9");
            Assert.Null(GameObject.Find("menu"));
            Play("wait 0.2");
            Assert.NotNull(GameObject.Find("menu"));
        }
    }

    [Fact]
    public void TheTimerCountsDownAndEndsTheRunAtZero()
    {
        Play("click menu LoadLevel 1", "wait 4.1");
        var timer = GameObject.Find("timer").GetComponent<Text>();
        Assert.Equal(" Time Remaining: 60", timer.text);
        Play("wait 1");
        Assert.Equal(" Time Remaining: 59", timer.text);
        // 1 s plus 59.5 s takes the clock 0.5 s past the 60 that the timer started from.
        Play("wait 59.5");
        Assert.NotNull(GameObject.Find("death(Clone)"));
        Play("wait 6");
        Assert.NotNull(GameObject.Find("menu"));
    }
}

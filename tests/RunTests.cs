/*
 * Tests the running itself: when a run may start, speed and the camera, jumps, star throws, bumps,
 * running uphill and the HUD. Console captures the standard output of a block, and the "Sound:
 * ..." and "Running Up hill" lines in it are counted with Regex. Tap presses a key, runs a frame,
 * releases it and runs another frame, so each tap costs two frames.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
    [Fact]
    public void RunStartsOnceSettledAndSpeedsUpWithTheCameraFollowing()
    {
        FlatTerrainOnly();
        // After only one frame StartGame must leave the state at MENU. StartRun's 50 settling
        // frames then let it start.
        Engine.Frame();
        Scene.MainMenu.StartGame();
        Assert.Equal(Globals.State.MENU, Globals.GameState);

        StartRun();
        Assert.Equal(Globals.State.PLAYING, Globals.GameState);
        Assert.False(Scene.MainMenu.gameObject.activeSelf);
        float startX = Ninja.transform.position.x;
        float offset = Scene.Camera.transform.position.x - startX;
        Engine.Frames(150);
        // After 150 frames the speed must equal MaxSpeed, the ninja must have covered more than 15
        // units, and the camera must keep its starting x offset to 3 decimals.
        Assert.Equal(Ninja.MaxSpeed, Ninja.Rigidbody.velocity.x);
        Assert.True(Ninja.transform.position.x > startX + 15);
        Assert.Equal(Ninja.transform.position.x + offset, Scene.Camera.transform.position.x, 3);
    }

    [Fact]
    public void TapJumpsLateSecondTapDoubleJumpsHoldFloatsAndPlatformAddsBonus()
    {
        FlatTerrainOnly();
        StartRun();
        // The first tap sets vy to 6. A tap right after it must not lift him again. After 7 more
        // frames a tap must add over 3 to vy, and after 11 more a further tap must not.
        Tap(KeyCode.Space);
        Assert.Equal(6, Ninja.Rigidbody.velocity.y, 3);
        Tap(KeyCode.Space);
        Assert.True(Ninja.Rigidbody.velocity.y < 6);
        Engine.Frames(7);
        float before = Ninja.Rigidbody.velocity.y;
        Tap(KeyCode.Space);
        Assert.True(Ninja.Rigidbody.velocity.y > before + 3);
        Engine.Frames(11);
        before = Ninja.Rigidbody.velocity.y;
        Tap(KeyCode.Space);
        Assert.True(Ninja.Rigidbody.velocity.y < before);

        Engine.Frames(100);
        // Holding Space after a jump keeps the height constant for 5 frames, and he sinks again
        // once it is released.
        Tap(KeyCode.Space);
        Input.Press(KeyCode.Space);
        Engine.Frames(12);
        float height = Ninja.transform.position.y;
        Engine.Frames(5);
        Assert.Equal(height, Ninja.transform.position.y);
        Input.Release(KeyCode.Space);
        Engine.Frames(5);
        Assert.True(Ninja.transform.position.y < height);

        Engine.Frames(100);
        Tap(KeyCode.Space);
        Input.Press(KeyCode.Space);
        // Even while Space is held, he is falling after 60 frames. The next 100 frames must log
        // exactly one "Sound: Thud".
        Engine.Frames(60);
        Assert.True(Ninja.Rigidbody.velocity.y < 0);
        Assert.Single(Regex.Matches(Console(() => Engine.Frames(100)), "Sound: Thud"));
        Input.Release(KeyCode.Space);

        Engine.Frames(100);
        // The tag keeps the game's own spelling. This 20 by 0.3 box lies 5 ahead and 0.46 below
        // him. A jump from it must give 6.9 instead of the usual 6.
        Box("Ground Platfrom", Ninja.transform.position + new Vector3(5, -0.46f), 20, 0.3f);
        Engine.Frames(5);
        Tap(KeyCode.Space);
        Assert.Equal(6.9f, Ninja.Rigidbody.velocity.y, 3);
    }

    [Fact]
    public void ThrowsAStarAtMostOnceASecondThatDiesOnGroundOrWithTime()
    {
        FlatTerrainOnly();
        StartRun();
        Engine.Frames(100);
        string log = Console(() =>
        {
            Tap(KeyCode.T);
            ThrowingStar star = Find<ThrowingStar>();
            float x = star.transform.position.x;
            Engine.Frame();
            // The star's speed is measured over one frame and must equal the ninja's vx plus
            // AditionalSpeed, to 2 decimals.
            Assert.Equal(Ninja.Rigidbody.velocity.x + star.AditionalSpeed, (star.transform.position.x - x) / Time.deltaTime, 2);
            // This second tap comes right after the first. Only two "Sound: Throw" lines are
            // expected over the three taps, so it must not throw. The first star must be gone
            // after 100 frames.
            Tap(KeyCode.T);
            Engine.Frames(100);
            Assert.True(star == null);

            Tap(KeyCode.T);
            star = Find<ThrowingStar>();
            // A 0.5 square 3 ahead of a new star must destroy it within 20 frames.
            Box("Ground", star.transform.position + new Vector3(3, 0), 0.5f, 0.5f);
            Engine.Frames(20);
            Assert.True(star == null);
        });
        Assert.Equal(2, Regex.Matches(log, "Sound: Throw").Count);
    }

    [Fact]
    public void BumpingHalvesTheSpeedDownToMinSpeed()
    {
        FlatTerrainOnly();
        StartRun();
        Engine.Frames(100);
        // With no acceleration, only a bump changes the speed. From 8, the first case halves to 4.
        // In the second, half of 8 is below MinSpeed 5, so the speed stops at 5.
        Ninja.Acceleration = 0;
        foreach ((float minSpeed, float expected) in new[] { (1f, 4f), (5f, 5f) })
        {
            Ninja.MinSpeed = minSpeed;
            Ninja.CurrentSpeed = 8;
            GameObject obstacle = Box("Untagged", Ninja.transform.position + new Vector3(1, 0), 0.5f, 0.5f);
            Engine.Frames(10);
            Assert.Equal(expected, Ninja.CurrentSpeed);
            Object.Destroy(obstacle);
            Engine.Frame();
        }
    }

    [Fact]
    public void RunningUphillHalvesTheSpeedOnce()
    {
        // The run uses this fixed segment sequence instead of a random one.
        Scene.Factory.FixedDebugSequence = new[] { 3, 0, 0, 0 };
        Ninja.MinSpeed = 1;
        StartRun();
        var speeds = new List<float>();
        string log = Console(() =>
        {
            for (int frame = 0; frame < 200; frame++)
            {
                speeds.Add(Ninja.CurrentSpeed);
                Engine.Frame();
            }
        });
        // Drops are the frames whose speed is below the previous frame's; exactly one is allowed.
        // The new speed is the previous plus Acceleration, then halved: for example 7 and 1 give
        // 4.
        int[] drops = Enumerable.Range(1, speeds.Count - 1).Where(i => speeds[i] < speeds[i - 1]).ToArray();
        Assert.Single(drops);
        Assert.Equal((speeds[drops[0] - 1] + Ninja.Acceleration) / 2, speeds[drops[0]], 3);
        Assert.Single(Regex.Matches(log, "Running Up hill"));
    }

    [Fact]
    public void HudShowsScoreAndMultiplierAndFadesTheDifficultyBanner()
    {
        FlatTerrainOnly();
        // The 0.2 s difficulty interval lets the label reach x2 within 300 frames. The score must
        // then be about the distance run, within 1.5, and the banner must be faded in.
        Scene.GameController.DifficultyInterval = 0.2f;
        StartRun();
        Assert.Equal("x1", Scene.Hud.MultiplierLabel.text);
        Assert.Equal(0, Scene.Hud.DifficultyText.color.a);
        float startX = Ninja.transform.position.x;
        FramesUntil(() => Scene.Hud.MultiplierLabel.text == "x2", 300);
        Scene.GameController.DifficultyInterval = 1000;
        Assert.Equal((int)(Ninja.transform.position.x - startX), int.Parse(Scene.Hud.ScoreLabel.text), 1.5);
        Assert.True(Scene.Hud.DifficultyText.color.a > 0.95f);
        Assert.True(Scene.Hud.DifficultyOuter.color.a > 0.95f);

        int score = int.Parse(Scene.Hud.ScoreLabel.text);
        float x = Ninja.transform.position.x;
        Engine.Frames(150);
        // At x2, the score must grow by twice the distance covered. After 150 frames the banner's
        // alpha must be back to 0.
        Assert.Equal(2 * (Ninja.transform.position.x - x), int.Parse(Scene.Hud.ScoreLabel.text) - score, 1.5);
        Assert.Equal(0, Scene.Hud.DifficultyText.color.a);
    }
}

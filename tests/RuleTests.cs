/*
 * Tests the game's rules by driving it through Harness scripts (Title, Arcade, MainMenu, Play,
 * Tap) and then reading the shared static state of Main.Controller, Cube, HUD, Combos, Camera,
 * Audio, Bloom and the highscore component. The button test instead feeds hand-built pad frames
 * straight into a Button at 1/60 s per frame. Because this state is static and outlives each test,
 * tests that change a setting (camera direction, bloom editor, volumes) put it back in a finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Highscores;
using Mania;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

/// <summary>
/// The rules the jobs rest on, where a job's test would not catch a fault.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Builds a connected pad reading whose only input is the A button, pressed or released.
    /// </summary>
    static GamePadState Pad(bool a)
    {
        GamePadState state = new GamePadState();
        state.IsConnected = true;
        state.Buttons.A = a ? ButtonState.Pressed : ButtonState.Released;
        return state;
    }

    [Fact]
    public void ButtonFiresOnPressRepeatsWhileHeldAndNeverOnRelease()
    {
        Button button = new Button(Button.ButtonType.A);
        List<int> fired = new List<int>();
        GamePadState previous = Pad(false);
        // A is held on frames 0 to 49. At 1/60 s per frame the half-second delay ends on frame 30,
        // and each 0.15 s repeat is 9 frames, giving 39 and 48. The next repeat would fall on
        // frame 57, after the release.
        for (int frame = 0; frame < 60; frame++)
        {
            GamePadState current = Pad(frame < 50);
            button.UpdateGamePad(previous, current, 1.0f / 60.0f);
            Assert.Equal(frame < 50, button.IsHeld);
            if (button.WasPressed)
            {
                fired.Add(frame);
            }
            // Each update compares the previous reading with the current one, so the current frame
            // has to carry over.
            previous = current;
        }
        // The press, then after half a second a repeat every 0.15 s
        Assert.Equal(new int[] { 0, 30, 39, 48 }, fired.ToArray());

        // Held for as long as the repeat delay, the release fires nothing
        for (int held = 25; held < 35; held++)
        {
            // A fresh button each time, so no hold time carries over from the last case. Holds of
            // 25 to 34 frames fall on both sides of the 30-frame repeat delay.
            button = new Button(Button.ButtonType.A);
            previous = Pad(false);
            for (int frame = 0; frame <= held; frame++)
            {
                // The pad is pressed on every frame but the last, which is the release checked
                // below.
                GamePadState current = Pad(frame < held);
                button.UpdateGamePad(previous, current, 1.0f / 60.0f);
                previous = current;
            }
            Assert.False(button.WasPressed, "release after " + held + " frames");
        }
    }

    [Fact]
    public void ControllerSplitsSticksAndTriggersIntoAxes()
    {
        // One frame with the left stick left, the right stick up and the left trigger held.
        Harness.Title("1 LStickLeft RStickUp LTrigger");
        Assert.Equal(1.0f, Main.Controller.Left);
        Assert.Equal(0.0f, Main.Controller.Right);
        Assert.Equal(0.0f, Main.Controller.Backward);
        Assert.Equal(1.0f, Main.Controller.LookUp);
        Assert.Equal(0.0f, Main.Controller.LookDown);
        // The left trigger shows up on the Down axis, and Up stays at zero.
        Assert.Equal(1.0f, Main.Controller.Down);
        Assert.Equal(0.0f, Main.Controller.Up);
        Assert.True(Main.Controller.LTriggerIsHeld);

        // Unplugged, the pad keeps its last reading
        Harness.Play("1 Unplug");
        Assert.False(Main.Controller.ControllerIsConnected);
        Assert.Equal(1.0f, Main.Controller.Left);
        // The next frame with nothing held reads zero again.
        Harness.Play("1");
        Assert.Equal(0.0f, Main.Controller.Left);
    }

    [Fact]
    public void CubeTurnsAQuarterThenSnapsButKeepsTurningWhileHeld()
    {
        Harness.Arcade();
        // The cube may still be settling after the game starts, so this waits up to 60 frames for
        // it to snap.
        Assert.True(Harness.Until(() => Cube.Snapped, 60));
        Matrix before = Cube.World;
        Harness.Play("1 DPadRight");
        Assert.False(Cube.Snapped);
        Assert.True(Harness.Until(() => Cube.Snapped, 40));
        // The expected facing is the old world matrix turned 90 degrees about Y. A dot product
        // above 0.99 allows for float error.
        Vector3 expected = (before * Matrix.CreateRotationY(MathHelper.ToRadians(90.0f))).Right;
        Assert.True(Vector3.Dot(expected, Cube.World.Right) > 0.99f);

        // Held, it turns past the snap angles
        for (int frame = 0; frame < 60; frame++)
        {
            // DPadUp is held on all 60 frames, and the cube never counts as snapped while it is
            // held.
            Harness.Play("1 DPadUp");
            Assert.False(Cube.Snapped);
        }
        Assert.True(Harness.Until(() => Cube.Snapped, 40));

        // X, Y, A and B pick the four colours
        Harness.Tap("Y");
        Assert.Equal(1, Cube.CurrentColour);
        Harness.Tap("B");
        Assert.Equal(3, Cube.CurrentColour);
    }

    [Fact]
    public void EnergyIsClampedAndTheFrontEndNeverScores()
    {
        // Energy is clamped to the range 0 to 5 on every set.
        HUD.Energy = 7;
        Assert.Equal(5, HUD.Energy);
        HUD.Energy = -2;
        Assert.Equal(0, HUD.Energy);

        // The front end runs for 1500 frames of attract play. The score stays 0 and the energy
        // stays full.
        Harness.Title("");
        HUD.Reset(true, true);
        Harness.Play("1500");
        Assert.Equal(0, HUD.Score);
        Assert.Equal(5, HUD.Energy);
    }

    [Fact]
    public void CombosAdd500And1000And2000InARowInArcadeOnly()
    {
        Harness.Arcade();
        Combos.Reset();
        HUD.Score = 0;
        // The counts add up to runs of 5, 10, 20 and 25 matches. Each batch must add exactly its
        // bonus, so the fourth batch adds 500 again and not more.
        int[] bonuses = { 500, 1000, 2000, 500 };
        int[] counts = { 5, 5, 10, 5 };
        for (int i = 0; i < bonuses.Length; i++)
        {
            int score = HUD.Score;
            for (int match = 0; match < counts[i]; match++)
            {
                Combos.IncreaseCount(Vector3.Zero);
            }
            // Two updates run before each check.
            Combos.Update();
            Combos.Update();
            Assert.Equal(score + bonuses[i], HUD.Score);
        }

        // A miss breaks the run
        Combos.ResetCount();
        for (int match = 0; match < 4; match++)
        {
            Combos.IncreaseCount(Vector3.Zero);
        }
        Combos.ResetCount();
        Combos.IncreaseCount(Vector3.Zero);
        int before = HUD.Score;
        Combos.Update();
        Assert.Equal(before, HUD.Score);

        // Endurance counts no runs
        InGame.CurrentGameMode = InGame.GameMode.Endurance;
        for (int match = 0; match < 5; match++)
        {
            Combos.IncreaseCount(Vector3.Zero);
        }
        Combos.Update();
        InGame.CurrentGameMode = InGame.GameMode.Arcade;
        Combos.Update();
        Assert.Equal(before, HUD.Score);
    }

    /// <summary>
    /// Gives the camera's heading around the Y axis in radians, from its X and Z position.
    /// </summary>
    static float Angle(Vector3 position)
    {
        return (float)Math.Atan2(position.X, position.Z);
    }

    [Fact]
    public void CameraCirclesInTheFrontEndAndTurnsWithTheStickInPlay()
    {
        Harness.Title("2");
        float attract = Angle(Camera.InvView.Translation);
        // The inverse view's translation is the camera position, so its length is the distance
        // from the origin. 12√3 is about 20.785, checked to 3 decimals.
        Assert.Equal(12.0f * (float)Math.Sqrt(3), Camera.InvView.Translation.Length(), 3);
        Harness.Play("60");
        // After 60 frames in the front end the heading has changed, so the camera is circling.
        Assert.NotEqual(attract, Angle(Camera.InvView.Translation));

        // Selects through the main menu into play. The camera then sits 3.4√3 away, about 5.889.
        Harness.MainMenu("2 A\n2\n2 A\n2");
        Assert.Equal(3.4f * (float)Math.Sqrt(3), Camera.InvView.Translation.Length(), 3);
        Harness.Play("303");

        // The right stick turns the camera one way, the other way with the direction switched
        float start = Angle(Camera.InvView.Translation);
        Harness.Play("10 RStickRight");
        float turned = Angle(Camera.InvView.Translation) - start;
        // Ten frames of right stick turn the camera about 0.5 radians, roughly 0.05 per frame.
        Assert.Equal(0.5f, Math.Abs(turned), 2);
        // Set inside try/finally because the setting is static and would leak into later tests.
        Camera.SwitchRotateDirection = true;
        try
        {
            start = Angle(Camera.InvView.Translation);
            Harness.Play("10 RStickRight");
            // With the direction switched, the same input gives the same angle with the opposite
            // sign.
            Assert.Equal(-turned, Angle(Camera.InvView.Translation) - start, 2);
        }
        finally
        {
            Camera.SwitchRotateDirection = false;
        }
    }

    [Fact]
    public void MenusStopAtTheirEndsAndTheFullVersionHasNoUnlock()
    {
        // Runs the block with the game in full version, so the unlock item is absent.
        Harness.FullVersion(delegate
        {
            Harness.MainMenu("");
            Assert.DoesNotContain("Unlock full game", Harness.Screen);
            for (int i = 0; i < 5; i++)
            {
                // Five taps go past the last item. The cursor stays on Exit, drawn in #F4F4F4, the
                // colour of the current item.
                Harness.Tap("DPadDown");
            }
            Assert.Contains("Exit #F4F4F4", Harness.Screen);
            // A on Exit opens the dashboard prompt, and B backs out of it.
            Assert.Contains("Exit to dashboard", Harness.Tap("A"));
            Harness.Tap("B");
            for (int i = 0; i < 5; i++)
            {
                Harness.Tap("DPadUp");
            }
            Assert.Contains("Play game #F4F4F4", Harness.Screen);

            Harness.Arcade();
            // Start pauses the game, DPadDown moves to the second item and A opens it.
            Harness.Play("2 Start\n2\n2 DPadDown\n2\n2 A\n2");
            Assert.Contains("Help & Options #417B9A | Select options #417B9A | How to play #F4F4F4", Harness.Screen);
            // Two B presses back out to play.
            Harness.Play("2 B\n2\n2 B\n2");
            Assert.Equal(Gamestate.GamestateMode.InGame, Gamestate.CurrentGameState);
        });
    }

    [Fact]
    public void BloomEditorKeepsValuesInTheirRanges()
    {
        Bloom.IsEditorActive = true;
        try
        {
            Harness.Title("2");
            for (int row = 0; row < 8; row++)
            {
                // Eight rows down reach Bloom Amount, which shows its loaded value of 1.25.
                Harness.Tap("DPadDown");
            }
            Assert.Contains("Bloom Amount: 1.25 #FFFFFF", Harness.Screen);
            for (int row = 0; row < 2; row++)
            {
                Harness.Tap("DPadUp");
            }
            // Two rows up is Bloom Threshold. Twenty-five right taps leave it at its upper bound
            // of 1.00.
            for (int step = 0; step < 25; step++)
            {
                Harness.Tap("DPadRight");
            }
            Assert.Contains("Bloom Threshold: 1.00 #FFFFFF", Harness.Screen);
        }
        finally
        {
            // Turns the editor off, and Load restores the bloom values changed above.
            Bloom.IsEditorActive = false;
            Bloom.Load();
        }
    }

    [Fact]
    public void VolumesStepWithinTenStepsAndTheFrontEndDimsSoundEffects()
    {
        Harness.Title("");
        // Reads the Music and Sfx categories by name to see the volumes the game sets.
        AudioCategory music = new AudioEngine("").GetCategory("Music");
        AudioCategory sfx = new AudioEngine("").GetCategory("Sfx");
        try
        {
            // Volume steps are clamped to the range 0 to 10, and each step is a tenth of full
            // volume, so 7 gives 0.7.
            Audio.MusicVolume = 12;
            Assert.Equal(10, Audio.MusicVolume);
            Audio.MusicVolume = -1;
            Assert.Equal(0, Audio.MusicVolume);
            Audio.MusicVolume = 7;
            Assert.Equal(0.7f, music.Volume);

            Audio.SfxVolume = 8;
            Assert.Equal(0.8f, sfx.Volume);
            // The front end dims sound effects to a tenth, so 0.8 becomes 0.08. Arcade restores
            // 0.8.
            Harness.Title("");
            Assert.Equal(0.08f, sfx.Volume, 4);
            Harness.Arcade();
            Assert.Equal(0.8f, sfx.Volume);

            // Pausing stops music and effects but leaves the Menu category playing. B resumes
            // both.
            Harness.Tap("Start");
            Assert.True(music.IsPaused && sfx.IsPaused);
            Assert.False(new AudioEngine("").GetCategory("Menu").IsPaused);
            Harness.Tap("B");
            Assert.False(music.IsPaused || sfx.IsPaused);
        }
        finally
        {
            // Puts both volumes back to full for later tests.
            Audio.MusicVolume = 10;
            Audio.SfxVolume = 10;
        }
    }

    [Fact]
    public void RippleRisesWithTheShapeDiesAwayAndIsCleared()
    {
        Harness.Title("");
        Effect effect = Main.ContentManagerShaders.Load<Effect>("Ripple test");
        // The corners span x from -1 to 1 and y from 0 to 2 at z 0. That centres the wall at (0,
        // 1, 0) with its normal along +Z.
        Quad3DReflect wall = new Quad3DReflect(Main.GDevice, effect, 850, 450,
            new Vector3(-1, 0, 0), new Vector3(1, 0, 0), new Vector3(-1, 2, 0), new Vector3(1, 2, 0), 5,
            Quad3DReflect.Extra.Ripples);
        Assert.Equal(new Vector3(0, 1, 0), wall.Position);
        Assert.Equal(new Vector3(0, 0, 1), wall.NormalStandard);
        EffectParameter height = effect.Parameters["gfRippleHeight"];

        // Draw passes the ripple height to the shader as 0.3, and the star shape as its enum value
        // in a float.
        wall.SetShapeRipple(16, 7, Shape.Type.Star, 0.3f);
        wall.Draw();
        Assert.Equal(0.3f, height.GetValueSingle());
        Assert.Equal((float)Shape.Type.Star, effect.Parameters["gfRippleShape"].GetValueSingle());
        for (int frame = 0; frame < 10; frame++)
        {
            wall.Update();
        }
        wall.Draw();
        // Ten updates lower the height by 0.1, and Reset clears it to 0.
        Assert.Equal(0.2f, height.GetValueSingle(), 4);
        wall.Reset();
        wall.Draw();
        Assert.Equal(0.0f, height.GetValueSingle());
    }

    [Fact]
    public void HighscoresAreBestFirstAndLocalTablesHoldTheGamersOwn()
    {
        Harness.Title("");
        // Clears the game's own table so it cannot add to the counts below.
        HighscoreComponent.Global.ClearHighscores();
        string file = Path.Combine(Harness.Storage, "Mania", "highscores.xml");
        List<Highscore> table = new List<Highscore>();
        // Writes a table file holding two scores by another gamer, 900 and 300, for the new
        // component to load.
        foreach (long score in new long[] { 900, 300 })
        {
            Highscore other = new Highscore();
            other.Gamer = "someone else";
            other.Score = score;
            other.Message = "Arcade";
            table.Add(other);
        }
        using (FileStream fs = File.Create(file))
        {
            new XmlSerializer(typeof(List<Highscore>)).Serialize(fs, table);
        }

        HighscoreComponent component = new HighscoreComponent(null, Main.StorageDevice, "Mania");
        component.Initialize();
        Highscore best = null;
        component.HighscoresChanged += delegate(HighscoreComponent sender, Highscore highest) { best = highest; };
        // Adding 500 raises HighscoresChanged with the best entry, which is still the loaded 900.
        component.SetNewScore(PlayerIndex.One, 500, "Arcade");
        Assert.Equal(900, best.Score);

        Highscore[] buffer = new Highscore[5];
        // Three entries are returned, best first. The fourth and fifth slots stay null and read as
        // 0.
        Assert.Equal(3, component.GetHighscores(buffer));
        Assert.Equal(new long[] { 900, 500, 300 }, Array.ConvertAll(buffer, s => s == null ? 0 : s.Score)[0..3]);
        // Filtered by player, only the local gamer's 500 remains, stored under the signed-in user
        // name.
        Assert.Equal(1, component.GetHighscores(buffer, PlayerIndex.One));
        Assert.Equal(Environment.UserName, buffer[0].Gamer);
        // A two-slot buffer gets two entries, so the count never exceeds the buffer's length.
        Assert.Equal(2, component.GetHighscores(new Highscore[2]));

        // Clearing raises the event with null and leaves no entries.
        component.ClearHighscores();
        Assert.Null(best);
        Assert.Equal(0, component.GetHighscores(buffer));
        // The game's own table goes on being the one the game uses
        Harness.Start(new Main());
        Harness.Play("2");
    }
}

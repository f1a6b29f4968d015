using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Highscores;
using Mania;

/// <summary>
/// InGame class. Handles and keeps track of in-game elements
/// </summary>
public static class InGame
{
    public enum GameMode
    {
        Arcade,
        Endurance
    }

    private static DateTime time;
    private static int level = 0;
    /// <summary>
    /// Set once the arcade timer passes LevelDuration; Reset clears it, and the level only ends
    /// after the well is empty and the cube has snapped.
    /// </summary>
    private static bool levelOver = false;
    private static int continues;
    private static float fTime = 0.0f;

    public const int NumberOfLevels = 10;
    /// <summary>
    /// Arcade level length in seconds of Main.TimeSlice time; LevelProgression reaches 1.0 at this
    /// value.
    /// </summary>
    private const float LevelDuration = 180.0f;

    public const float SlowestSpeed = 0.7f;
    private const float FastestSpeed = 1.8f;

    private static float currentSpeed = SlowestSpeed;

    /// <summary>
    /// Progression into the current level
    /// </summary>
    public static float LevelProgression
    {
        get
        {
            // Clamped because fTime keeps counting after the level is over while the remaining
            // shapes are cleared, e.g. 200 / 180 would give 1.11.
            return Math.Min(1.0f, fTime / LevelDuration);
        }
    }

    /// <summary>
    /// Added once per in-game update rather than scaled by TimeSlice, so endurance speed-up depends
    /// on the update rate.
    /// </summary>
    private const float EnduranceSpeedIncrement = 0.00005f;

    private static GameMode gameMode;

    /// <summary>
    /// The time the player has been playing the game
    /// </summary>
    public static DateTime Time
    {
        get
        {
            return time;
        }
    }

    /// <summary>
    /// The current Level
    /// </summary>
    public static int Level
    {
        get
        {
            return level;
        }
        set
        {
            level = value;
            // Keeps the pre-game banner in step with the level; the display is one-based, so level
            // 0 shows as "Level 1".
            PreGame.LevelString = Strings.Level + " " + (level + 1).ToString();
        }
    }

    /// <summary>
    /// Number of continues
    /// </summary>
    public static int Continues
    {
        get
        {
            return continues;
        }
        set
        {
            continues = value;
        }
    }

    /// <summary>
    /// The current speed that the objects are moving
    /// </summary>
    public static float CurrentSpeed
    {
        get
        {
            return currentSpeed;
        }
        set
        {
            currentSpeed = value;
        }
    }

    /// <summary>
    /// Set to true when the current level is over
    /// </summary>
    public static bool LevelOver
    {
        get
        {
            return levelOver;
        }
    }

    /// <summary>
    /// Sets whether the game is arcade or endurance mode
    /// </summary>
    public static GameMode CurrentGameMode
    {
        set
        {
            gameMode = value;
        }
        get
        {
            return gameMode;
        }
    }

    /// <summary>
    /// Reset the game
    /// </summary>
    /// <param name="resetLevel">True to reset the level to 1</param>
    /// <param name="resetScore">True to reset the score</param>
    /// <param name="resetEnergy">True to reset the energy</param>
    /// <param name="resetTime">True to reset the time</param>
    public static void Reset(bool resetLevel, bool resetScore, bool resetEnergy, bool resetTime, bool updateHighScores)
    {
        // Trial mode never records high scores.
        if (!Guide.IsTrialMode)
        {
            if (updateHighScores && Main.UsingStorage)
            {
                if (gameMode == GameMode.Arcade)
                {
                    // Arcade scores of zero or less are not submitted.
                    if (HUD.Score > 0)
                    {   
                        HighscoreComponent.Global.SetNewScore(Main.Controller.ControllingPlayer, HUD.Score, "Arcade");
                    }
                }
                else
                {
                    // Set high score, storing the number of ticks in the Score field
                    HighscoreComponent.Global.SetNewScore(Main.Controller.ControllingPlayer, Time.Ticks, "Endurance");
                }
            }
        }

        // Set game mode the correct rich presence for Xbox LIVE.
        foreach (SignedInGamer gamer in Gamer.SignedInGamers)
        {
            // Only the controlling player's presence is updated; other signed-in gamers keep
            // theirs.
            if (gamer.PlayerIndex == Main.Controller.ControllingPlayer)
            {
                if (gameMode == GameMode.Arcade)
                {
                    gamer.Presence.PresenceMode = GamerPresenceMode.ArcadeMode;
                }
                else
                {
                    gamer.Presence.PresenceMode = GamerPresenceMode.SurvivalMode;
                }
            }
        }

        // Speed increment rate of the walls per level
        float levelIncrement = 0.11f;

        if (resetLevel)
        {
            // Reset level passed
            level = 0;
            PreGame.LevelString = Strings.Level + " " + (level + 1).ToString();

            // Reset number of continues
            continues = 3;

            // Reset the camera
            Camera.Reset();

            // Reset the cube
            Cube.Reset();
        }

        // Set the start speed, from the level after any reset of it; for level 3 it is 0.7 + 3 *
        // 0.11 = 1.03.
        currentSpeed = SlowestSpeed + (level * levelIncrement);

        if (resetTime)
        {
            // Reset time played
            fTime = 0.0f;
            // DateTime.MinValue serves as zero elapsed time, so Time.Ticks equals seconds played
            // times 10,000,000.
            time = DateTime.MinValue;
        }

        // Reset the controller
        Main.Controller.Reset();

        // Reset the HUD
        HUD.Reset(resetScore, resetEnergy);

        // Reset the background elements
        Glass.Reset();
        Shapes.Reset();
        Combos.Reset();

        // Load and play the main theme
        Audio.Play(Audio.Event.MainTheme);
        // Assigning the volume back to itself makes it apply again to the theme that has just
        // started.
        Audio.SfxVolume = Audio.SfxVolume;

        // Level is not completed
        levelOver = false; 
    }

    /// <summary>
    ///  Updates the in-game elements
    /// </summary>
    public static void Update()
    {
        // Update camera
        Camera.Update();

        // Update player cube
        Cube.Update();

        // Update glass around the cube
        Glass.Update();

        // Update the water at the bottom of the well
        Water.Update();

        // Update shapes
        Shapes.Update();

        Combos.Update();
        
        // If we're in-game
        if (Gamestate.CurrentGameState == Gamestate.GamestateMode.InGame)
        {
            // Update the time played
            fTime += Main.TimeSlice;
            // Kept alongside fTime so that endurance can report its time as ticks for the high
            // score table.
            time = time.AddSeconds(Main.TimeSlice);

            // Check if the player has lost
            if (HUD.Energy < 1)
            {
                // Go to the post game state and declare the game over
                Gamestate.NextGameState = Gamestate.GamestateMode.PostGame;
                PostGame.GameOver = true;
            }

            // Check if the level is complete
            if (gameMode == GameMode.Arcade)
            {
                // Only arcade levels run out of time; endurance never sets levelOver and instead
                // grows steadily faster.
                if (fTime > LevelDuration)
                {
                    levelOver = true;
                }
            }
            else
            {
                // Increment the current speed
                currentSpeed += EnduranceSpeedIncrement;
            }

            // If the level is over and empty
            if (levelOver && Shapes.ShapeUsedList.Count == 0 && Cube.Snapped)
            {
                // Go to the post game state and show the next level
                Gamestate.NextGameState = Gamestate.GamestateMode.PostGame;
                PostGame.GameOver = false;

                // If we've completed all the levels
                if (level == NumberOfLevels - 1)
                {
                    // Play the game complete sound
                    Audio.Play(Audio.Event.GameComplete);
                    PostGame.GameComplete = true;
                }
            }

            // If Start is pressed
            if (Main.Controller.StartWasPressed)
            {
                // Go to the pause game state
                Gamestate.NextGameState = Gamestate.GamestateMode.Pause;
                Pause.Reset();
                Audio.Pause();
                Audio.Play(Audio.Event.MenuSelect);

                // Turn off vibration
                Main.LowVibration = 0.0f;
                Main.HighVibration = 0.0f;
            }

            // If the controller has been disconnected
            if (!Main.Controller.ControllerIsConnected || Guide.IsVisible)
            {
                // Go to the pause game state
                Gamestate.NextGameState = Gamestate.GamestateMode.Pause;
                Pause.Reset();
                Audio.Pause();

                // Turn off vibration
                Main.LowVibration = 0.0f;
                Main.HighVibration = 0.0f;
            }
        }
    }

    /// <summary>
    ///  Draws the in-game elements
    /// </summary>
    public static void Draw()
    {
        // Backfaces culling
        Main.GDevice.RenderState.CullMode = CullMode.CullClockwiseFace;

        // Enable Z buffer
        Main.GDevice.RenderState.DepthBufferEnable = true;
        Main.GDevice.RenderState.DepthBufferWriteEnable = true;

        // Draw the water's reflection
        Water.DrawReflection();

        // Draw the glass' reflection
        Glass.DrawReflection();

        // Draw the background
        Background.Draw(false);

        // Draw the sky
        Sky.Draw();

        // Draw the well
        Well.Draw(true, false);
        
        // Draw the water
        Water.Draw();

        // Draw the cube
        Cube.Draw(false);

        // Draw the glass and shapes in the correct order
        if (Gamestate.CurrentGameState == Gamestate.GamestateMode.Frontend)
        {
            Shapes.Draw(false);
            Combos.Draw();
            Glass.Draw();
        }
        else
        {
            Glass.Draw();
            Shapes.Draw(false);
            Combos.Draw();
        }

        // Draw bloom
        if (Bloom.IsActive)
        {
            Bloom.Draw();
        }

        // If we're in-game or paused
        if ((Gamestate.CurrentGameState == Gamestate.GamestateMode.InGame) ||
            (Gamestate.CurrentGameState == Gamestate.GamestateMode.Pause))
        {
            // Draw the HUD
            HUD.Draw();
        }
    }
}

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Mania;

/// <summary>
/// Gamestate class. Methods to update and draw all the different gamestates
/// </summary>
public static class Gamestate
{
    /// <summary>
    /// Current state of the game
    /// </summary>
    public enum GamestateMode
    {
        Splash,
        Frontend,
        PreGame,
        InGame,
        PostGame,
        Pause
    }

    private static GamestateMode currentGameState;
    private static GamestateMode nextGameState;

    /// <summary>
    /// What game state the game is currently in
    /// </summary>
    public static GamestateMode CurrentGameState
    {
        get
        {
            return currentGameState;
        }
    }

    /// <summary>
    /// Next game state the game will be in
    /// </summary>
    public static GamestateMode NextGameState
    {
        set
        {
            nextGameState = value;
        }
    }

    /// <summary>
    /// Method to update the current gamestate
    /// </summary>
    public static void Update()
    {
        // Update inputs in the controller class
        Main.Controller.Update(Main.TimeSlice);

        // Update the current state
        currentGameState = nextGameState;

        // Call the update function for the correct state
        switch (currentGameState)
        {
            // Splash screen
            case GamestateMode.Splash:
                Splash.Update();
                break;

            // Frontend/main menu screen
            case GamestateMode.Frontend:
                // Menu-style states also run InGame.Update so the scene keeps animating behind
                // them.
                InGame.Update();
                Frontend.Update();
                break;


            // Start of level
            case GamestateMode.PreGame:
                InGame.Update();
                PreGame.Update();
                break;

            // Main in-game state
            case GamestateMode.InGame:
                InGame.Update();
                break;

            // End of level
            case GamestateMode.PostGame:
                InGame.Update();
                PostGame.Update();
                break;

            // Pause screen
            case GamestateMode.Pause:
                // Pause skips InGame.Update, so time, speed and shapes freeze while Draw still
                // renders the scene.
                Pause.Update();
                break;
        }
    }

    /// <summary>
    /// Method to draw the current gamestate
    /// </summary>
    public static void Draw()
    {
        // Call the draw function for the correct state
        switch (currentGameState)
        {
            // Splash screen
            case GamestateMode.Splash:
                Splash.Draw();
                break;

            // Frontend/main menu screen
            case GamestateMode.Frontend:
                InGame.Draw();
                Frontend.Draw();
                break;

            // Start of level
            case GamestateMode.PreGame:
                InGame.Draw();
                PreGame.Draw();
                break;

            // Main in-game state
            case GamestateMode.InGame:
                InGame.Draw();
                break;

            // End of level
            case GamestateMode.PostGame:
                InGame.Draw();
                PostGame.Draw();
                break;

            // Pause screen
            case GamestateMode.Pause:
                // The scene is still drawn while paused so the pause menu appears over the frozen
                // game.
                InGame.Draw();
                Pause.Draw();
                break;
        }
    }
}

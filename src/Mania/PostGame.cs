using Microsoft.Xna.Framework.Graphics;

namespace Mania
{
    /// <summary>
    /// Handles the end of play: the next level after a level is over, continues after a game over,
    /// and the way back to the front end once the last level is complete.
    /// </summary>
    public static class PostGame
    {
        private static bool gameOver;
        private static bool gameComplete;

        /// <summary>
        /// Cursor of the game over menu: 0 is Continue or Retry, 1 is Exit game.
        /// </summary>
        private static int menuItem;

        private static string[] continueMenuText = { Strings.Continue, Strings.ExitGame };
        private static string[] retryMenuText = { Strings.Retry, Strings.ExitGame };

        /// <summary>
        /// True when the energy ran out, false when the level is over. Setting it opens the screen
        /// on its first item.
        /// </summary>
        public static bool GameOver
        {
            set
            {
                gameOver = value;
                menuItem = 0;
            }
        }

        /// <summary>
        /// True once the last of InGame.NumberOfLevels levels is over.
        /// </summary>
        public static bool GameComplete
        {
            set { gameComplete = value; }
        }

        /// <summary>
        /// Runs the screen that fits how play ended.
        /// </summary>
        public static void Update()
        {
            if (gameOver)
            {
                UpdateGameOver();
            }
            else if (Main.Controller.AWasPressed)
            {
                Audio.Play(Audio.Event.MenuSelect);
                if (gameComplete)
                {
                    Audio.Stop(Audio.Event.GameComplete);
                    ExitGame();
                }
                else
                {
                    // The setter moves the banner on; Reset then sets the faster speed of the new
                    // level and keeps the score.
                    InGame.Level = InGame.Level + 1;
                    InGame.Reset(false, false, true, true, false);
                    Gamestate.NextGameState = Gamestate.GamestateMode.PreGame;
                }
            }
        }

        private static void UpdateGameOver()
        {
            if (Main.Controller.DPadUpWasPressed || Main.Controller.LStickUpWasPressed)
            {
                if (menuItem > 0)
                {
                    menuItem--;
                    Audio.Play(Audio.Event.MenuMove);
                }
            }
            if (Main.Controller.DPadDownWasPressed || Main.Controller.LStickDownWasPressed)
            {
                if (menuItem < 1)
                {
                    menuItem++;
                    Audio.Play(Audio.Event.MenuMove);
                }
            }
            if (Main.Controller.AWasPressed)
            {
                Audio.Play(Audio.Event.MenuSelect);
                if (menuItem == 1)
                {
                    ExitGame();
                }
                else if (InGame.Continues > 0)
                {
                    // Continue: the same level again with full energy
                    InGame.Continues--;
                    InGame.Reset(false, false, true, true, false);
                    Gamestate.NextGameState = Gamestate.GamestateMode.PreGame;
                }
                else
                {
                    // Retry: a new game from the first level, the ended score recorded
                    InGame.Reset(true, true, true, true, true);
                    Gamestate.NextGameState = Gamestate.GamestateMode.PreGame;
                }
            }
        }

        /// <summary>
        /// Back to the front end with the score recorded, as the pause menu's Exit game does.
        /// </summary>
        private static void ExitGame()
        {
            gameComplete = false;
            Gamestate.NextGameState = Gamestate.GamestateMode.Frontend;
            InGame.Reset(true, true, true, true, true);
            Frontend.Reset(false);
        }

        /// <summary>
        /// Draws the screen over the scene.
        /// </summary>
        public static void Draw()
        {
            Main.SpriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            Menu.DrawMenuBackground();
            if (gameOver)
            {
                Menu.DrawMenuLines(2);
                Menu.DrawMenuTitle(Strings.GameOver);
                if (InGame.Continues > 0)
                {
                    // ContinuesRemaining reads "% continue remaining", for one continue
                    string remaining = InGame.Continues == 1 ? Strings.ContinuesRemaining : Strings.ContinueRemaining;
                    Menu.DrawMenuSubtitle(remaining.Replace("%", InGame.Continues.ToString()));
                }
                Menu.DrawMenuSelectedBar(menuItem);
                Menu.DrawMenuIcons(menuItem, 2);
                Menu.DrawMenuText(menuItem, InGame.Continues > 0 ? continueMenuText : retryMenuText);
            }
            else if (gameComplete)
            {
                Menu.DrawMenuTitle(Strings.ArcadeModeComplete);
            }
            else
            {
                Menu.DrawMenuTitle(Strings.Congratulations);
            }
            Menu.DrawMenuSelect();
            Main.SpriteBatch.End();
        }
    }
}

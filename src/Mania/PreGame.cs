using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace Mania
{
    /// <summary>
    /// Handles the set of gamestates that lead into gameplay - starting with the "Get Ready" display.
    /// </summary>
    public static class PreGame
    {
        /// <summary>
        /// Duration determines how long the get ready message is displayed for - the
        /// length of this is tied to the fading in/out speeds to ensure smooth transition into
        /// gameplay.
        /// </summary>
        private const float Duration = 5.0f;
        
        /// <summary>
        /// Time records actual time into the get ready display
        /// </summary>
        private static float time = 0.0f;
        
        /// <summary>
        /// Fade level of the text
        /// </summary>
        private static float fade = 0.0f;

        /// <summary>
        /// Text position
        /// </summary>
        private static Vector2 levelPosition = new Vector2(0, 500);
        private static Vector2 getReadyPosition = new Vector2(0, 500);
        
        private static string levelString;
        
        private static Color colour = Color.White;
        
        public static string LevelString
        {
            set { levelString = value; }
        }

        /// <summary>
        /// Updates the current fade levels of the "Get ready" messaging, changes the gamestate to
        /// InGame after a duration specified in Duration.
        /// </summary>
        public static void Update()
        {
            // Time accumulates per update by Main.TimeSlice, so the banner lasts Duration seconds
            // of game time no matter the frame rate; the fade steps below are per update instead.
            time += Main.TimeSlice;
            if (time > Duration)
            {
                // Both time and fade go back to zero here so the next banner starts fully
                // transparent from the beginning.
                time = 0;
                fade = 0;
                Gamestate.NextGameState = Gamestate.GamestateMode.InGame;
            }
            // For the first Duration - 2 seconds (3 seconds) the text fades in, and for the last 2
            // seconds it fades out, so it is gone as gameplay starts.
            if (time < Duration - 2)
            {
                // The fade steps by 5 per update and is clamped to 0..255 so it fits the byte
                // alpha channel set in Draw; 51 updates take it from 0 to fully opaque.
                fade += 5.0f;
                if (fade > 255.0f)
                {
                    fade = 255.0f;
                }
            }
            else
            {
                fade -= 5.0f;
                if (fade < 0)
                {
                    fade = 0;
                }
            }

            // Titles differ in width per language, so each has its own X position. Y stays at 500,
            // and any language not listed keeps the last positions set.
            switch (Main.CurrentLanguage)
            {
                case Main.Language.English:
                    levelPosition.X = 895.0f;
                    getReadyPosition.X = 858.0f;
                    break;
                case Main.Language.French:
                    levelPosition.X = 875.0f;
                    getReadyPosition.X = 812.0f;
                    break;
                case Main.Language.Italian:
                    levelPosition.X = 885.0f;
                    getReadyPosition.X = 868.0f;
                    break;
                case Main.Language.Spanish:
                    levelPosition.X = 895.0f;
                    getReadyPosition.X = 858.0f;
                    break;
            }
        }

        /// <summary>
        /// Draws "Get Ready" messaging.
        /// </summary>
        public static void Draw()
        {
            Main.SpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);
            // Only the alpha of the shared colour changes; RGB stays white.
            colour.A = (byte)(fade);
            
            // Level mode shows the level banner set through LevelString, and other modes show the
            // generic get-ready text.
            if (InGame.CurrentGameMode == InGame.GameMode.Arcade)
            {
                Menu.DrawString(Main.Miramonte36BoldShadowFont, levelString, levelPosition.X, levelPosition.Y, 1.0f, 1.0f, colour);
            }
            else
            {
                Menu.DrawString(Main.Miramonte36BoldShadowFont, Strings.GetReady, getReadyPosition.X, getReadyPosition.Y, 1.0f, 1.0f, colour);
            }
            Main.SpriteBatch.End();
        }
    }
}

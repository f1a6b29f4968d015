/*
 * Holds the score and energy level as shared static state and draws them with the time or
 * best-time readouts on top of gameplay. Load must run before Draw, because every bar rectangle is
 * sized from the loaded textures and the title positions are chosen by language there. UpdateScore
 * judges each shape against the cube, changes score and energy only during the InGame state, and
 * tells the caller whether to deduct the time bonus. Draw opens one sprite batch and fills it in
 * one of two ways. In Arcade mode it shows the score, the high score and the time bar; in other
 * modes it shows the time and the best time. It always ends with the energy bar.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace Mania
{
    /// <summary>
    /// HUD displays ingame information including energy levels, score and time.
    /// </summary>
    public static class HUD
    {
        /// <summary>
        /// Backing field for Score. Changing it through the Score setter keeps scoreString in step;
        /// UpdateScore reads this field directly.
        /// </summary>
        private static int score = 0; // current score
        /// <summary>
        /// Kept within 0..EnergyMax by the Energy setter, so DrawEnergyBar never computes a
        /// negative width.
        /// </summary>
        private static int energy = 0; // current energy level
        private static Texture2D energyBarLeft; // background graphic for energy bar
        private static Texture2D energyBarRight; // background graphic for energy bar
        private static Texture2D energyBarDivider; // background graphic for energy bar
        private static Texture2D energyBarGreen; // part of the energy bar...
        private static Texture2D energyBarRed; // ...to emphasise energy gain and loss
        /// <summary>
        /// One middle texture is shared: it is stretched across both the energy bar and the time
        /// bar.
        /// </summary>
        private static Texture2D energyTimeBarMiddle;
        private static Texture2D timeBarLeft; // background graphic for time bar
        private static Texture2D timeBarRight; // background graphic for time bar
        private static Texture2D timeBarBlue; // actual time gauge
        /// <summary>
        /// Built once in Load. DrawEnergyBar rewrites the X and Width of the used, unused and
        /// divider rectangles on every frame.
        /// </summary>
        private static Rectangle energyBarLeftRect, energyBarMiddleRect, energyBarRightRect, 
            energyBarUsedRect, energyBarUnusedRect, energyBarDividerRect;
        private static Rectangle timeBarLeftRect, timeBarMiddleRect, timeBarRightRect, timeBarUsedRect;
        /// <summary>
        /// Six digits with leading zeros, so a score of 1234 reads "001234".
        /// </summary>
        private static string scoreString = 0.ToString("D6");
        private static string hiScoreString = 0.ToString("D6");
        /// <summary>
        /// Minutes and seconds as two digits each, so the readout starts as "00:00".
        /// </summary>
        private static string timeString = 0.ToString("D2") + ":" + 0.ToString("D2");
        private static string bestTimeString = 0.ToString("D2") + ":" + 0.ToString("D2");
        /// <summary>
        /// The score actually drawn. It is copied from scoreString only while the game clock has
        /// ticks, so the display holds its last value otherwise.
        /// </summary>
        private static string scoreStringDisplay = 0.ToString("D6");
        /// <summary>
        /// Five energy units; DrawEnergyBar's 0.2f factor turns each unit into one fifth of the 825
        /// pixel gauge.
        /// </summary>
        private const int EnergyMax = 5;
        private const int EnergyBarY = 100;
        private const int EnergyBarWidth = 920;
        private const int EnergyBarHeight = 50;
        private const int EnergyBarX = 500;
        private const int TimeBarY = 140;
        private const int TimeBarWidth = 920;
        private const int TimeBarHeight = 50;
        private const int TimeBarX = 500;
        /// <summary>
        /// A reusable buffer of 500 entries that GetHighscores fills on each Draw.
        /// </summary>
        private static Highscores.Highscore[] highScores;
        /// <summary>
        /// Text positions set in Load. Only the title X values vary by language.
        /// </summary>
        private static float scoreNumberX, scoreNumberY, scoreTitleX, scoreTitleY;
        private static float highScoreNumberX, highScoreNumberY, highScoreTitleX, highScoreTitleY;
        private static float timeNumberX, timeNumberY, timeTitleX, timeTitleY;
        private static float bestTimeNumberX, bestTimeNumberY, bestTimeTitleX, bestTimeTitleY;
        

        /// <summary>
        /// Energy is the current energy level of the player.
        /// </summary>
        public static int Energy
        {
            get { return energy; }
            set 
            {
                // The value is stored first and then clamped, so setting 7 gives 5 and setting -1
                // gives 0. Energy++ at full and Energy-- at empty therefore have no effect.
                energy = value;
                if (energy < 0)
                {
                    energy = 0;
                }
                if (energy > EnergyMax)
                {
                    energy = EnergyMax;
                }
            }
        }

        /// <summary>
        /// Score is the current game score.
        /// </summary>
        public static int Score
        {
            get { return score; }
            set 
            { 
                score = value; 
                // The string is formatted once per change rather than once per frame.
                scoreString = score.ToString("D6");
            }
        }

        /// <summary>
        /// Loads along with all other artwork in the game.
        /// </summary>
        public static void Load()
        {
            // These textures must be loaded before the rectangles below, which read their widths
            // and heights.
            energyBarLeft = Main.ContentManagerUI.Load<Texture2D>("Energy_LeftStart_Bar");
            energyBarRight = Main.ContentManagerUI.Load<Texture2D>("Energy_RightEnd_Bar");
            energyBarDivider = Main.ContentManagerUI.Load<Texture2D>("Energy_Divider_Bar");
            energyBarGreen = Main.ContentManagerUI.Load<Texture2D>("Energy_Green");
            energyBarRed = Main.ContentManagerUI.Load<Texture2D>("Energy_Red");
            energyTimeBarMiddle = Main.ContentManagerUI.Load<Texture2D>("EnergyTIme_Middle_Bar");
            timeBarLeft = Main.ContentManagerUI.Load<Texture2D>("Time_LeftStart_Bar");
            timeBarRight = Main.ContentManagerUI.Load<Texture2D>("Time_RightEnd_Bar");
            timeBarBlue = Main.ContentManagerUI.Load<Texture2D>("Time_Blue");

            // The middle section fills whatever the end caps leave of the 920 pixels. For example,
            // caps 40 pixels wide each would leave 840.
            int energyBarMiddleSize = 
                EnergyBarWidth - energyBarLeft.Width - energyBarRight.Width;
            energyBarLeftRect = new Rectangle(EnergyBarX, EnergyBarY, 
                energyBarLeft.Width, energyBarLeft.Height);
            energyBarMiddleRect = new Rectangle(
                EnergyBarX + energyBarLeft.Width, EnergyBarY, 
                energyBarMiddleSize, energyTimeBarMiddle.Height);
            // The right cap sits directly after the middle section, so the three pieces together
            // span EnergyBarWidth.
            energyBarRightRect = new Rectangle(
                EnergyBarX + energyBarLeft.Width + energyBarMiddleSize, 
                EnergyBarY, energyBarRight.Width, energyBarRight.Height);
            // The green gauge starts 48 pixels in from the bar's left edge at y 114. Its width
            // stays zero until DrawEnergyBar sets it.
            energyBarUsedRect = new Rectangle(
                EnergyBarX + 48, 114, 
                0, energyBarGreen.Height);
            // The X value here is a placeholder; DrawEnergyBar moves the rectangle each frame to
            // the right edge of the green part.
            energyBarUnusedRect = new Rectangle(0, 114, 
                0, energyBarGreen.Height);
            // Dividers sit 8 pixels below the top of the bar; their X is set per divider while
            // drawing.
            energyBarDividerRect = new Rectangle(0, EnergyBarY + 8, 
                energyBarDivider.Width, energyBarDivider.Height);

            timeBarLeftRect = new Rectangle(TimeBarX, TimeBarY, 
                timeBarLeft.Width, timeBarLeft.Height);
            // The time bar's middle section reuses the width computed from the energy bar's caps
            // rather than the time bar's own caps.
            timeBarMiddleRect = new Rectangle(
                TimeBarX + timeBarLeft.Width, TimeBarY, 
                energyBarMiddleSize, energyTimeBarMiddle.Height);
            timeBarRightRect = new Rectangle(
                TimeBarX + timeBarLeft.Width + energyBarMiddleSize, 
                TimeBarY, timeBarRight.Width, timeBarRight.Height);
            timeBarUsedRect = new Rectangle(
                TimeBarX + 48, 154, 
                0, timeBarBlue.Height);

            // Allocated once here and reused by every high-score lookup in Draw.
            highScores = new Highscores.Highscore[500];
            
            scoreNumberX = 255f;
            scoreNumberY = 130f;
            scoreTitleY = 80f;
            highScoreNumberX = 1500f;
            highScoreNumberY = 130f;
            highScoreTitleY = 80f;
            timeNumberX = 290f;
            timeNumberY = 130f;
            timeTitleY = 80f;
            bestTimeNumberX = 1520f;
            bestTimeNumberY = 130f;
            bestTimeTitleY = 80f;
            
            // Localized titles differ in length, so each language gets its own title X. For a
            // language not listed here, the title X values keep their previous values, which are 0
            // before any load.
            switch (Main.CurrentLanguage)
            {
                case Main.Language.English:
                    scoreTitleX = 281f;
                    highScoreTitleX = 1503f;
                    timeTitleX = 300f;
                    bestTimeTitleX = 1480f;
                    break;
                case Main.Language.French:
                    scoreTitleX = 281f;
                    highScoreTitleX = 1440f;
                    timeTitleX = 285f;
                    bestTimeTitleX = 1430f;
                    break;
                case Main.Language.Italian:
                    scoreTitleX = 235f;
                    highScoreTitleX = 1430f;
                    timeTitleX = 282f;
                    bestTimeTitleX = 1435f;
                    break;
                case Main.Language.Spanish:
                    scoreTitleX = 230f;
                    highScoreTitleX = 1430f;
                    timeTitleX = 277f;
                    bestTimeTitleX = 1445f;
                    break;
            }
        }

        /// <summary>
        /// Resets score and energy upon new game or level.
        /// </summary>
        /// <param name="resetScore">True - Score is reset; False - Score is not reset</param>
        /// <param name="resetEnergy">True - Energy is reset; False - Energy is not reset</param>
        public static void Reset(bool resetScore, bool resetEnergy)
        {
            if (resetScore)
            {
                // Assigned through the property so that scoreString is reset to "000000" as well.
                Score = 0;
            }
            if (resetEnergy)
            {
                // A reset fills energy to the maximum of five units.
                Energy = EnergyMax;
            }
        }

        /// <summary>
        /// Updates the score based on shape matches and/or misses.
        /// </summary>
        /// <param name="shape">Shape object is a 3D shape approaching the player</param>
        /// <returns>True - Bonus time will be deducted</returns>
        public static bool UpdateScore(Shape shape)
        {
            bool deductTimeBonus = false;
            float dot = Cube.DotProductWithShape(shape);
            // A match needs both a dot product below -0.8 from Cube.DotProductWithShape and a
            // shape colour equal to the cube's current colour.
            if (dot < -0.8f && shape.CurrentColour == Cube.CurrentColour)
            {
                // Score and energy change only in the InGame state. A match in any other state
                // still returns true.
                if (Gamestate.CurrentGameState == Gamestate.GamestateMode.InGame)
                {
                    // Each match is worth 100 points.
                    Score += 100;
                    Energy++;
                }
                deductTimeBonus = true;
            }
            else
            {
                if (Gamestate.CurrentGameState == Gamestate.GamestateMode.InGame)
                {
                    // A miss costs one energy unit, floored at zero by the setter. The score is
                    // left unchanged.
                    Energy--;
                    if (score < 0)
                    {
                        score = 0;
                    }
                }
            }
            return deductTimeBonus;
        }

        /// <summary>
        /// Draws the energy bar, score and time.
        /// </summary>
        public static void Draw()
        {
            // Immediate sort mode draws sprites in call order, so later sprites cover earlier
            // ones; for example, the dividers are drawn over the green and red segments.
            Main.SpriteBatch.Begin(SpriteBlendMode.AlphaBlend,
                SpriteSortMode.Immediate, SaveStateMode.None);

            // Drawing score / time
            if (InGame.CurrentGameMode == InGame.GameMode.Arcade)
            {
                Menu.DrawString(Main.Miramonte36BoldShadowFont, Strings.Score, scoreTitleX, scoreTitleY,
                        1.0f, 1.0f, Color.White);
                // While the clock has no ticks, the previous score keeps showing.
                if (InGame.Time.Ticks != 0)
                {
                    scoreStringDisplay = scoreString;
                }
                Menu.DrawString(Main.Miramonte36BoldShadowFont, scoreStringDisplay, scoreNumberX, scoreNumberY, 1.0f,
                                1.0f, Color.White);
                // The stored table is read only outside trial mode and when storage is in use.
                // Otherwise hiScoreString keeps its last value, starting at "000000".
                if (!Guide.IsTrialMode && Main.UsingStorage)
                {
                    // The table is queried every frame, and the first entry tagged "Arcade" in the
                    // returned order is the one shown.
                    int total = Highscores.HighscoreComponent.Global.GetHighscores(highScores);
                    for (int i = 0; i < total; i++)
                    {
                        if (highScores[i].Message == "Arcade")
                        {
                            hiScoreString = highScores[i].Score.ToString("D6");
                            break;
                        }
                    }
                }
                Menu.DrawString(Main.Miramonte36BoldShadowFont, Strings.HighScore, highScoreTitleX, highScoreTitleY, 
                    1.0f, 1.0f, Color.White);
                Menu.DrawString(Main.Miramonte36BoldShadowFont, hiScoreString, highScoreNumberX, 
                    highScoreNumberY, 1.0f, 1.0f, Color.White);

                DrawTimeBar();
            }
            else
            {
                Menu.DrawString(Main.Miramonte36BoldShadowFont, Strings.Time, timeTitleX, timeTitleY, 1.0f,
                                1.0f, Color.White);
                if (InGame.Time.Ticks != 0)
                {
                    timeString = InGame.Time.Minute.ToString("D2") + ":" +
                        InGame.Time.Second.ToString("D2");
                }
                Menu.DrawString(Main.Miramonte36BoldShadowFont, timeString, timeNumberX, 
                    timeNumberY, 1.0f, 1.0f, Color.White);
                if (!Guide.IsTrialMode && Main.UsingStorage)
                {
                    int total = Highscores.HighscoreComponent.Global.GetHighscores(highScores);
                    for (int i = 0; i < total; i++)
                    {
                        if (highScores[i].Message == "Endurance")
                        {
                            // The Endurance entry stores its score as a tick count, which is
                            // turned back into a TimeSpan to format as minutes and seconds.
                            TimeSpan ts = new TimeSpan(highScores[i].Score);
                            bestTimeString = ts.Minutes.ToString("D2") + ":" + ts.Seconds.ToString("D2");
                            break;
                        }
                    }
                }
                Menu.DrawString(Main.Miramonte36BoldShadowFont, Strings.BestTime, bestTimeTitleX, bestTimeTitleY,
                    1.0f, 1.0f, Color.White);
                Menu.DrawString(Main.Miramonte36BoldShadowFont, bestTimeString, bestTimeNumberX, bestTimeNumberY, 
                    1.0f, 1.0f, Color.White);
            }

            // Drawn in both branches, after the text, so the energy bar appears in every game
            // mode.
            DrawEnergyBar();

            Main.SpriteBatch.End();
        }

        /// <summary>
        /// Draws the Energy Bar with artwork dependent on current energy level.
        /// </summary>
        private static void DrawEnergyBar()
        {
            Menu.DrawSprite(energyBarLeft, energyBarLeftRect, Color.White);
            Menu.DrawSprite(energyTimeBarMiddle, energyBarMiddleRect, Color.White);
            Menu.DrawSprite(energyBarRight, energyBarRightRect, Color.White);
            // Green width is 825 × 0.2 × energy. At energy 3 that gives 495 pixels, leaving 825 ×
            // 0.2 × 2 = 330 pixels of red.
            float width = 825.0f * (0.2f * energy);
            energyBarUsedRect.Width = (int)width;
            Menu.DrawSprite(energyBarGreen, energyBarUsedRect, Color.White);
            // Red starts where green ends, so the two parts together span 825 pixels at any energy
            // level.
            energyBarUnusedRect.X = energyBarUsedRect.X + energyBarUsedRect.Width;
            width = 825.0f * (0.2f * (EnergyMax - energy));
            energyBarUnusedRect.Width = (int)width;
            Menu.DrawSprite(energyBarRed, energyBarUnusedRect, Color.White);

            // The 825 pixels split into five 165-pixel slots. Four dividers are drawn at 165, 330,
            // 495 and 660 pixels past the gauge start, each shifted 2 pixels left.
            float divPos = 825.0f / EnergyMax;
            for (int n = 0; n < EnergyMax - 1; n++)
            {
                energyBarDividerRect.X = (int)(energyBarUsedRect.X +
                    (divPos * (n + 1))) - 2;
                Menu.DrawSprite(energyBarDivider, energyBarDividerRect, Color.White);
            }
        }

        /// <summary>
        /// Draws the Time Bar which indicates relative time left.
        /// </summary>
        private static void DrawTimeBar()
        {
            Menu.DrawSprite(timeBarLeft, timeBarLeftRect, Color.White);
            Menu.DrawSprite(energyTimeBarMiddle, timeBarMiddleRect, Color.White);
            Menu.DrawSprite(timeBarRight, timeBarRightRect, Color.White);
            // The blue gauge width is InGame.LevelProgression scaled by 825. For example, 0.5
            // gives 412 pixels after truncation.
            float width = 825.0f * InGame.LevelProgression;
            timeBarUsedRect.Width = (int)width;
            Menu.DrawSprite(timeBarBlue, timeBarUsedRect, Color.White);
        }
    }
}

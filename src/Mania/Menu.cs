/*
 * Draws the game's menu screens with Main.SpriteBatch. It covers the framed background and title
 * bar, item lists with a highlight bar, the arcade and endurance high-score tables, settings
 * toggles, a volume bar, text pages and the button prompts along the bottom. Load must run first,
 * because it fills the static textures and the per-language icon and text columns that the drawing
 * methods read. Positions and sizes are given in a fixed layout space, and the DrawString and
 * DrawSprite helpers at the end turn them into screen pixels by multiplying by Main.DisplayScaleX
 * and DisplayScaleY. Lines, highlight bar, arrows, labels and score rows share one 73-unit row
 * spacing, which keeps them aligned. The high-score methods also refresh the counts exposed by
 * NumActualArcadeHighScores and NumActualEnduranceHighScores.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace Mania
{
    /// <summary>
    /// Static state here (loaded textures, per-language columns, last high-score counts) is shared
    /// by every screen that calls these methods. As with any SpriteBatch drawing, calls must come
    /// between Begin and End on Main.SpriteBatch.
    /// </summary>
    public static class Menu
    {
        #region Variables

        /// <summary>
        /// Scales for the 40-point font used by item labels and button captions. They are public so
        /// other screens can match them. DrawString multiplies them again by the display scale, so
        /// 0.699 at a DisplayScaleX of 0.5 becomes 0.3495.
        /// </summary>
        public const float FontScaleX = 0.699f;
        public const float FontScaleY = 0.74f;

        /// <summary>
        /// Top-left of the frame. The left corners and left edge share this X, and the top corners
        /// and top edge share this Y.
        /// </summary>
        private const float MenuPositionX = 560f;
        private const float MenuPositionY = 280f;

        /// <summary>
        /// Start point for DrawMenuLines. The Y is advanced before the first draw, so the first
        /// separator lands at 429 + 73 = 502.
        /// </summary>
        private const float MenuLinePositionX = 630f;
        private const float MenuLinePositionY = 429f;

        /// <summary>
        /// Row pitch shared by separators, the highlight bar, arrow icons, item labels and
        /// high-score rows. Changing it moves all of them together.
        /// </summary>
        private const float MenuYLineSpacing = 73f;

        private const float MenuTitleBackgroundX = 630f;
        private const float MenuTitleBackgroundY = 350f;

        public const float MenuTitleX = 660f;
        public const float MenuTitleY = 348f;

        private const float MenuSubtitleX = 660f;
        private const float MenuSubtitleY = 390f;

        /// <summary>
        /// Highlight bar position for row 0. Row n is drawn at 430.5 + n × 73, so row 2 is at
        /// 576.5.
        /// </summary>
        private const float MenuSelectedX = 630f;
        private const float MenuSelectedY = 430.5f;
    
        /// <summary>
        /// Y of the row-0 arrow and label. Their X values come from menuIconX and menuTextX, which
        /// Load sets per language.
        /// </summary>
        private const float MenuIconY = 445f;
        private const float MenuTextY = 435f;

        /// <summary>
        /// Anchors for the bottom prompts: the B button for Back on the left, X for Clear in the
        /// middle and A for Select on the right. Each caption is drawn 50 units below its button.
        /// </summary>
        public const float MenuBackX = 603f;
        public const float MenuBackY = 880f;

        public const float MenuSelectX = 1262f;
        public const float MenuSelectY = 880f;

        public const float MenuClearX = 932f;
        public const float MenuClearY = 880f;

        /// <summary>
        /// X and Y of the rank column for the first high-score row. The name and score columns are
        /// fixed at 710 and 1170 inside the draw methods.
        /// </summary>
        private const float MenuHighScoresX = 650f;
        private const float MenuHighScoresY = 449f;

        private const float MenuHowToPlayX = 630f;
        private const float MenuHowToPlayY = 440f;

        private const float MenuTrialX = 630f;
        private const float MenuTrialY = 480f;

        private const float MenuUnlockFullGameX = 630f;
        private const float MenuUnlockFullGameY = 480f;

        private const float MenuCreditsX = 630f;
        private const float MenuCreditsY = 440f;

        /// <summary>
        /// The volume percentage text goes here. The bar itself starts at 855 inside
        /// DrawMenuSoundBar.
        /// </summary>
        private const float MenuSoundBarX = 685f;
        private const float MenuSoundBarY = 550f;

        /// <summary>
        /// The vibration, stick and camera toggles all use row 550. Their highlight sits at X 630
        /// for the first choice and 960 for the second.
        /// </summary>
        private const float MenuVibrationX = 630f;
        private const float MenuVibrationY = 550f;

        private const float MenuSwitchSticksX = 630f;
        private const float MenuSwitchSticksY = 550f;

        private const float MenuCameraX = 630f;
        private const float MenuCameraY = 550f;

        private const float MenuControlsX = 630f;
        private const float MenuControlsY = 460f;

        /// <summary>
        /// Textures are null until Load runs. The public ones are drawn by code outside this class
        /// as well.
        /// </summary>
        public static Texture2D maniaLogo;
        private static Texture2D arrow;
        private static Texture2D topBar;
        private static Texture2D selected;
        private static Texture2D selectedEnd;
        public static Texture2D boxFill;
        private static Texture2D line;
        private static Texture2D cornerTL;
        private static Texture2D cornerTR;
        private static Texture2D cornerBL;
        private static Texture2D cornerBR;
        private static Texture2D cornerH;
        private static Texture2D cornerV;
        private static Texture2D settingsArrow;
        private static Texture2D settingsArrowL;
        private static Texture2D onBar;
        private static Texture2D settingsSelected;
        private static Texture2D soundBar;
        public static Texture2D buttonA;
        public static Texture2D buttonB;
        public static Texture2D buttonX;
        public static Texture2D buttonY;

        /// <summary>
        /// colSelected and colUnSelected are chosen by the bool overloads of DrawString and
        /// DrawSprite. Color built from three components has alpha 255.
        /// </summary>
        private static Color colTopBar = new Color(255, 226, 228);
        public static Color colTitle = new Color(65, 123, 154);
        private static Color colSubtitle = new Color(65, 123, 154);
        private static Color colSelected = new Color(244, 244, 244);
        private static Color colUnSelected = new Color(6, 57, 85);
        public static Color colTextButtons = new Color(105, 171, 206);

        /// <summary>
        /// Column X values for the arrow icons and item labels, set by Load from
        /// Main.CurrentLanguage. They stay 0 before Load and keep their previous values for a
        /// language without a case.
        /// </summary>
        private static float menuIconX, menuTextX;

        /// <summary>
        /// Buffer from the latest high-score draw. It is replaced by a new 500-slot array on every
        /// call, and only the first numActualHighScores entries are read.
        /// </summary>
        private static Highscores.Highscore[] scores;
        private static Int32 numActualHighScores;
        /// <summary>
        /// Entries whose Message is "Arcade" or "Endurance". Each count is updated only when its
        /// own draw method runs, so the property returns the count from the last time that table
        /// was drawn.
        /// </summary>
        private static Int32 numActualArcadeHighScores;
        private static Int32 numActualEnduranceHighScores;

        public static Int32 NumActualArcadeHighScores { get { return numActualArcadeHighScores; } }
        public static Int32 NumActualEnduranceHighScores { get { return numActualEnduranceHighScores; } }

        #endregion

        /// <summary>
        /// Loads all menu textures from Main.ContentManagerUI and sets the icon and text columns
        /// for the current language. It has to be called again after Main.CurrentLanguage changes,
        /// because the draw methods read the stored columns rather than working them out each
        /// frame.
        /// </summary>
        public static void Load()
        {
            maniaLogo = Main.ContentManagerUI.Load<Texture2D>("ManiaLogo");
            arrow = Main.ContentManagerUI.Load<Texture2D>("A_UI_Arrow");
            topBar = Main.ContentManagerUI.Load<Texture2D>("A_UI_TopBar");
            selected = Main.ContentManagerUI.Load<Texture2D>("A_UI_Selected");
            selectedEnd = Main.ContentManagerUI.Load<Texture2D>("A_UI_Selected_End");
            boxFill = Main.ContentManagerUI.Load<Texture2D>("A_UI_BoxFill");
            line = Main.ContentManagerUI.Load<Texture2D>("A_UI_Line");
            cornerTL = Main.ContentManagerUI.Load<Texture2D>("A_UI_Corner_TL");
            cornerTR = Main.ContentManagerUI.Load<Texture2D>("A_UI_Corner_TR");
            cornerBL = Main.ContentManagerUI.Load<Texture2D>("A_UI_Corner_BL");
            cornerBR = Main.ContentManagerUI.Load<Texture2D>("A_UI_Corner_BR");
            cornerH = Main.ContentManagerUI.Load<Texture2D>("A_UI_Corner_Line_Horizontal");
            cornerV = Main.ContentManagerUI.Load<Texture2D>("A_UI_Corner_Line_Vertical");
            settingsArrow = Main.ContentManagerUI.Load<Texture2D>("A_UI_Settings_Arrow");
            settingsArrowL = Main.ContentManagerUI.Load<Texture2D>("A_UI_Settings_Arrow_L");
            onBar = Main.ContentManagerUI.Load<Texture2D>("A_UI_Settings_OnBar");
            settingsSelected = Main.ContentManagerUI.Load<Texture2D>("A_UI_Settings_Selected");
            soundBar = Main.ContentManagerUI.Load<Texture2D>("A_UI_Settings_SoundBar");
            buttonA = Main.ContentManagerUI.Load<Texture2D>("button_a");
            buttonB = Main.ContentManagerUI.Load<Texture2D>("button_b");
            buttonX = Main.ContentManagerUI.Load<Texture2D>("button_x");
            buttonY = Main.ContentManagerUI.Load<Texture2D>("button_y");

            // Each language moves both columns. English puts the arrow at 680 and labels at 830, a
            // 150-unit gap, while Spanish uses 650 and 725, a 75-unit gap.
            switch (Main.CurrentLanguage)
            {
                case Main.Language.English:
                    {
                        menuIconX = 680f;
                        menuTextX = 830f;
                        break;
                    }
                case Main.Language.French:
                    {
                        menuIconX = 660f;
                        menuTextX = 760f;
                        break;
                    }
                case Main.Language.Italian:
                    {
                        menuIconX = 670f;
                        menuTextX = 790f;
                        break;
                    }
                case Main.Language.Spanish:
                    {
                        menuIconX = 650f;
                        menuTextX = 725f;
                        break;
                    }
            }
        }

        /// <summary>
        /// Draws the logo, the stretched fill, four corners, edge strips and the tinted title bar.
        /// Under the default deferred sort, sprites are drawn in submission order, so this must be
        /// called before the title, lines and labels to sit beneath them.
        /// </summary>
        public static void DrawMenuBackground()
        {   
            DrawSprite(maniaLogo, 501f, 90f, 0.9f, 0.9f, Color.White);
            // The fill texture is stretched 99.5 times horizontally, so its drawn width is
            // texture.Width × 99.5 × DisplayScaleX.
            DrawSprite(boxFill, 564f, 284f, 99.5f, 0.85f, Color.White);

            DrawSprite(cornerTL, MenuPositionX, MenuPositionY, 1f, 1f, Color.White);
            DrawSprite(cornerTR, 1297f, MenuPositionY, 1f, 1f, Color.White);
            DrawSprite(cornerBL, MenuPositionX, 804f, 1f, 1f, Color.White);
            DrawSprite(cornerBR, 1297f, 804f, 1f, 1f, Color.White);

            // Edge strips are stretched 12 times along X for the top and bottom, and 8.5 times
            // along Y for the sides, to span between the corners.
            DrawSprite(cornerH, 585f, MenuPositionY, 12f, 1f, Color.White);
            DrawSprite(cornerH, 585f, 864f, 12f, 1f, Color.White);
            DrawSprite(cornerV, MenuPositionX, 305f, 1f, 8.5f, Color.White);
            DrawSprite(cornerV, 1357f, 305f, 1f, 8.5f, Color.White);

            DrawSprite(topBar, MenuTitleBackgroundX, MenuTitleBackgroundY, 20.6f, 1.25f, colTopBar);
        }

        /// <summary>
        /// Draws one separator per item, and none for zero items. For five items they fall at 502,
        /// 575, 648, 721 and 794.
        /// </summary>
        public static void DrawMenuLines(Int32 numMenuItems)
        {
            float menuLineY = MenuLinePositionY;
            
            for (Int32 i = 0; i < numMenuItems; ++i)
            {
                // The += inside the argument advances the Y before each draw, which is why no
                // separator appears at 429 itself.
                DrawSprite(line, MenuLinePositionX, menuLineY += MenuYLineSpacing, 82.5f, 2f, Color.White);
            }
        }

        public static void DrawMenuTitle(string title)
        {
            // The title uses the bold 40-point font in colTitle at the shared font scale.
            DrawString(Main.Miramonte40BoldFont, title, MenuTitleX, MenuTitleY, FontScaleX, FontScaleY, colTitle);
        }

        public static void DrawMenuSubtitle(string subtitle)
        {
            // The subtitle sits below the title in the regular 20-point font.
            DrawString(Main.Miramonte20RegularFont, subtitle, MenuSubtitleX, MenuSubtitleY, FontScaleX, FontScaleY, colSubtitle);
        }

        /// <summary>
        /// currentMenuItem counts from 0 and is not checked against the number of items. The bar is
        /// 20.6 texture widths wide, to cover a full row.
        /// </summary>
        public static void DrawMenuSelectedBar(Int32 currentMenuItem)
        {
            DrawSprite(selected, MenuSelectedX, MenuSelectedY + (currentMenuItem * MenuYLineSpacing), 20.6f, 1.27f, Color.White);
        }

        /// <summary>
        /// Draws one arrow per row, 73 units apart, starting at 445. The arrow on currentMenuItem
        /// is tinted colSelected and the others colUnSelected. An alpha of 1 keeps them fully
        /// opaque.
        /// </summary>
        public static void DrawMenuIcons(Int32 currentMenuItem, Int32 numMenuItems)
        {
            float menuIconY = MenuIconY;
            for (Int32 i = 0; i < numMenuItems; ++i)
            {
                DrawSprite(arrow, menuIconX, menuIconY, 1f, 1f, 1f, currentMenuItem == i);
                menuIconY += MenuYLineSpacing;
            }
        }

        /// <summary>
        /// The row count comes from text.Length rather than a separate count. Pass the same number
        /// to DrawMenuIcons and DrawMenuLines so labels, arrows and lines stay paired. Labels start
        /// at 435 and step by 73.
        /// </summary>
        public static void DrawMenuText(Int32 currentMenuItem, string[] text)
        {
            float menuTextY = MenuTextY;
            for (Int32 i = 0; i < text.Length; ++i)
            {
                DrawString(Main.Miramonte40BoldFont, text[i], menuTextX, menuTextY, FontScaleX, FontScaleY, currentMenuItem == i);
                menuTextY += MenuYLineSpacing;
            }
        }

        /// <summary>
        /// Fetches the whole score list on every call: the controlling player's scores when local
        /// is true, otherwise the global list. It first counts the "Arcade" entries, then draws a
        /// window of up to five of them starting at zero-based position scoreOffset. Ranks are
        /// numbered by position among the arcade entries, in the order GetHighscores returns them.
        /// </summary>
        public static void DrawMenuArcadeHighScores(Int32 scoreOffset, bool local)
        {
            DrawMenuLines(5);

            scores = new Highscores.Highscore[500];
            // The return value is used as the number of filled slots in scores.
            if (local) numActualHighScores = Highscores.HighscoreComponent.Global.GetHighscores(scores, Main.Controller.ControllingPlayer);
            else numActualHighScores = Highscores.HighscoreComponent.Global.GetHighscores(scores);
            
            // The count is reset before the first pass so it reflects only this fetch.
            numActualArcadeHighScores = 0;
            for (Int32 i = 0; i < numActualHighScores; ++i)
            {
                if (scores[i].Message == "Arcade") ++numActualArcadeHighScores;
            }

            float menuLineY = MenuHighScoresY;

            // The window holds five rows, or fewer when there are fewer arcade entries. With 3
            // entries it holds 3.
            Int32 maxLines = numActualArcadeHighScores <= 5 ? numActualArcadeHighScores : 5;

            Int32 count = 0;
            for (Int32 i = 0; i < numActualHighScores; ++i)
            {
                if (scores[i].Message == "Arcade")
                {
                    // With 10 arcade entries and a scoreOffset of 3, counts 3 to 7 pass the test
                    // and ranks 4 to 8 are drawn at Y 449, 522, 595, 668 and 741. With a
                    // scoreOffset of 8, only ranks 9 and 10 appear.
                    if (count >= scoreOffset && count < scoreOffset + maxLines)
                    {
                        DrawString(Main.Miramonte20BoldFont, (count + 1) + ".", MenuHighScoresX, menuLineY, 1.0f, 1.0f, colUnSelected);
                        // Concatenating with an empty string yields text even when Gamer is null.
                        DrawString(Main.Miramonte20BoldFont, scores[i].Gamer + "", 710, menuLineY, 1.0f, 1.0f, colUnSelected);
                        // D6 pads the score to six digits, so 4250 is shown as 004250.
                        DrawString(Main.Miramonte20BoldFont, scores[i].Score.ToString("D6"), 1170, menuLineY, 1.0f, 1.0f, colUnSelected);
                        menuLineY += MenuYLineSpacing;
                    }
                    // count advances for every arcade entry, drawn or not, so rank numbers stay
                    // correct when the window is scrolled.
                    ++count;
                }
            }
        }

        /// <summary>
        /// Same two-pass windowing as the arcade table, but it filters on "Endurance" and shows
        /// each score as a time.
        /// </summary>
        public static void DrawMenuEnduranceHighScores(Int32 scoreOffset, bool local)
        {
            DrawMenuLines(5);

            scores = new Highscores.Highscore[500];
            if (local) numActualHighScores = Highscores.HighscoreComponent.Global.GetHighscores(scores, Main.Controller.ControllingPlayer);
            else numActualHighScores = Highscores.HighscoreComponent.Global.GetHighscores(scores);

            numActualEnduranceHighScores = 0;
            for (Int32 i = 0; i < numActualHighScores; ++i)
            {
                if (scores[i].Message == "Endurance") ++numActualEnduranceHighScores;
            }

            float menuLineY = MenuHighScoresY;

            Int32 maxLines = numActualEnduranceHighScores <= 5 ? numActualEnduranceHighScores : 5;

            Int32 count = 0;
            for (Int32 i = 0; i < numActualHighScores; ++i)
            {
                if (scores[i].Message == "Endurance")
                {
                    if (count >= scoreOffset && count < scoreOffset + maxLines)
                    {
                        DrawString(Main.Miramonte20BoldFont, (count + 1) + ".", MenuHighScoresX, menuLineY, 1.0f, 1.0f, colUnSelected);
                        DrawString(Main.Miramonte20BoldFont, scores[i].Gamer + "", 710, menuLineY, 1.0f, 1.0f, colUnSelected);
                        // The score is read as a tick count of 100 nanoseconds each. For example,
                        // 754,000,000 ticks is 75.4 seconds.
                        TimeSpan ts = new TimeSpan(scores[i].Score);
                        // Only the Minutes and Seconds components are printed, so 75.4 seconds is
                        // shown as 01:15. Whole hours are not part of the text.
                        DrawString(Main.Miramonte20BoldFont, ts.Minutes.ToString("D2") + ":" + ts.Seconds.ToString("D2"), 1170, menuLineY, 1.0f, 1.0f, colUnSelected);
                        menuLineY += MenuYLineSpacing;
                    }
                    ++count;
                }
            }
        }

        /// <summary>
        /// Shows the control layout using glyphs from the controller font. The two glyphs in the
        /// first row and the one in the second row change with Main.Controller.SwitchSticks, so the
        /// rotate labels follow the current stick assignment.
        /// </summary>
        public static void DrawMenuControls()
        {
            if (Main.Controller.SwitchSticks)
            {
                DrawString(Main.XBoxControllerFont, "\"", MenuControlsX, MenuControlsY, 0.5f, 0.5f, Color.White);
            }
            else
            {
                DrawString(Main.XBoxControllerFont, " ", MenuControlsX, MenuControlsY, 0.5f, 0.5f, Color.White);
            }

            // Strings.Or is placed between the two glyphs of the first row.
            DrawString(Main.Miramonte20BoldFont, Strings.Or, 725f, 490, 1f, 1f, colUnSelected);

            DrawString(Main.XBoxControllerFont, "!", 770f, MenuControlsY + 2f, 0.5f, 0.5f, Color.White);
            // The nine leading spaces push each label right of its X, leaving room beside the
            // glyphs.
            DrawString(Main.Miramonte20BoldFont, "         " + Strings.RotateCube, 885f, 492f, 1f, 1f, colUnSelected);

            if (Main.Controller.SwitchSticks)
            {
                DrawString(Main.XBoxControllerFont, " ", 700f, 585f, 0.5f, 0.5f, Color.White);
            }
            else
            {
                DrawString(Main.XBoxControllerFont, "\"", 700f, 585f, 0.5f, 0.5f, Color.White);
            }
            DrawString(Main.Miramonte20BoldFont, "         " + Strings.RotateCamera, 885f, 620f, 1f, 1f, colUnSelected);

            // The four face-button sprites are spaced 60 units apart, ahead of the colour-change
            // label.
            DrawSprite(buttonA, 630f, 730f, 0.9f, 0.9f, Color.White);
            DrawSprite(buttonB, 690f, 730f, 0.9f, 0.9f, Color.White);
            DrawSprite(buttonX, 750f, 730f, 0.9f, 0.9f, Color.White);
            DrawSprite(buttonY, 810f, 730f, 0.9f, 0.9f, Color.White);
            DrawString(Main.Miramonte20BoldFont, "         " + Strings.ChangeCubeColor, 885f, 740f, 1f, 1f, colUnSelected);
        }

        /// <summary>
        /// currentLevel is multiplied by 10 to give a percentage, which is not clamped. For level 7
        /// the text reads 70%, and the fill is topBar stretched 70 / 10.72 ≈ 6.53 times wide; level
        /// 10 gives about 9.33. The soundBar outline is drawn after the fill in colUnSelected, then
        /// the left and right arrows.
        /// </summary>
        public static void DrawMenuSoundBar(Int32 currentLevel)
        {
            Int32 soundPercentage = currentLevel * 10;
            DrawString(Main.Miramonte40BoldFont, soundPercentage.ToString() + "%", MenuSoundBarX, MenuSoundBarY, 1f, 1f, colUnSelected);
            DrawSprite(topBar, 855f, 565f, soundPercentage / 10.72f, 0.67f, Color.White);
            DrawSprite(soundBar, 855f, 565f, 1f, 1f, colUnSelected);
            DrawSprite(settingsArrowL, 835f, 576f, 1f, 1f, Color.White);
            DrawSprite(settingsArrow, 1157f, 576f, 1f, 1f, Color.White);
        }

        /// <summary>
        /// The onBar highlight sits under Off at X 630 when vibration is off, and under On at X 960
        /// when it is on. The label that matches the current state is drawn in colSelected.
        /// </summary>
        public static void DrawMenuVibration()
        {
            if (Main.Controller.Vibration == false)
            {
                DrawSprite(onBar, MenuVibrationX, MenuVibrationY, 1.75f, 1.5f, Color.White);
            }
            else
            {
                DrawSprite(onBar, 960, MenuVibrationY, 1.75f, 1.5f, Color.White);
            }
            
            float xOff1 = 0f, xOff2 = 0f, yOff2 = 0f, fontScaleX = 0f, fontScaleY = 0f;
            // English draws both labels at full scale with no vertical shift. French, Italian and
            // Spanish use the shared FontScaleX/Y and move the labels 10 units down.
            switch (Main.CurrentLanguage)
            {
                case Main.Language.English:
                {
                    xOff1 = 125f; xOff2 = 460f; yOff2 = 0f; fontScaleX = 1f; fontScaleY = 1f;
                    break;
                }
                case Main.Language.French:
                {
                    xOff1 = 70f; xOff2 = 430f; yOff2 = 10f; fontScaleX = FontScaleX; fontScaleY = FontScaleY;
                    break;
                }
                case Main.Language.Italian:
                {
                    xOff1 = 90f; xOff2 = 405f; yOff2 = 10f; fontScaleX = FontScaleX; fontScaleY = FontScaleY;
                    break;
                }
                case Main.Language.Spanish:
                {
                    xOff1 = 90f; xOff2 = 405f; yOff2 = 10f; fontScaleX = FontScaleX; fontScaleY = FontScaleY;
                    break;
                }
            }
            DrawString(Main.Miramonte40BoldFont, Strings.Off, MenuVibrationX + xOff1, MenuVibrationY + yOff2, fontScaleX, fontScaleY, !Main.Controller.Vibration);
            DrawString(Main.Miramonte40BoldFont, Strings.On, MenuVibrationX + xOff2, MenuVibrationY + yOff2, fontScaleX, fontScaleY, Main.Controller.Vibration);
        }

        /// <summary>
        /// Same layout as the vibration toggle, showing No and Yes for
        /// Main.Controller.SwitchSticks. All four languages draw at scale 1 and only change the X
        /// offsets.
        /// </summary>
        public static void DrawMenuSwitchSticks()
        {
            if (Main.Controller.SwitchSticks == false)
            {
                DrawSprite(onBar, MenuSwitchSticksX, MenuSwitchSticksY, 1.75f, 1.5f, Color.White);
            }
            else
            {
                DrawSprite(onBar, 960, MenuSwitchSticksY, 1.75f, 1.5f, Color.White);
            }
            float xOff1 = 0f, xOff2 = 0f, yOff2 = 0f, fontScaleX = 0f, fontScaleY = 0f;
            switch (Main.CurrentLanguage)
            {
                case Main.Language.English:
                {
                    xOff1 = 125f; xOff2 = 460f; yOff2 = 0f; fontScaleX = 1f; fontScaleY = 1f;
                    break;
                }
                case Main.Language.French:
                {
                    xOff1 = 115f; xOff2 = 450f; yOff2 = 0f; fontScaleX = 1f; fontScaleY = 1f;
                    break;
                }
                case Main.Language.Italian:
                {
                    xOff1 = 130f; xOff2 = 470f; yOff2 = 0f; fontScaleX = 1f; fontScaleY = 1f;
                    break;
                }
                case Main.Language.Spanish:
                {
                    xOff1 = 130f; xOff2 = 470f; yOff2 = 0f; fontScaleX = 1f; fontScaleY = 1f;
                    break;
                }
            }
            DrawString(Main.Miramonte40BoldFont, Strings.No, MenuSwitchSticksX + xOff1, MenuSwitchSticksY + yOff2, fontScaleX, fontScaleY, !Main.Controller.SwitchSticks);
            DrawString(Main.Miramonte40BoldFont, Strings.Yes, MenuSwitchSticksX + xOff2, MenuSwitchSticksY + yOff2, fontScaleX, fontScaleY, Main.Controller.SwitchSticks);
        }

        /// <summary>
        /// Same toggle layout, driven by Camera.SwitchRotateDirection instead of a controller
        /// setting.
        /// </summary>
        public static void DrawMenuCamera()
        {
            if (Camera.SwitchRotateDirection == false)
            {
                DrawSprite(onBar, MenuCameraX, MenuCameraY, 1.75f, 1.5f, Color.White);
            }
            else
            {
                DrawSprite(onBar, 960, MenuCameraY, 1.75f, 1.5f, Color.White);
            }
            float xOff1 = 0f, xOff2 = 0f, yOff2 = 0f, fontScaleX = 0f, fontScaleY = 0f;
            switch (Main.CurrentLanguage)
            {
                case Main.Language.English:
                {
                    xOff1 = 125f; xOff2 = 460f; yOff2 = 0f; fontScaleX = 1f; fontScaleY = 1f;
                    break;
                }
                case Main.Language.French:
                {
                    xOff1 = 115f; xOff2 = 450f; yOff2 = 0f; fontScaleX = 1f; fontScaleY = 1f;
                    break;
                }
                case Main.Language.Italian:
                {
                    xOff1 = 130f; xOff2 = 470f; yOff2 = 0f; fontScaleX = 1f; fontScaleY = 1f;
                    break;
                }
                case Main.Language.Spanish:
                {
                    xOff1 = 130f; xOff2 = 470f; yOff2 = 0f; fontScaleX = 1f; fontScaleY = 1f;
                    break;
                }
            }
            DrawString(Main.Miramonte40BoldFont, Strings.No, MenuCameraX + xOff1, MenuCameraY + yOff2, fontScaleX, fontScaleY, !Camera.SwitchRotateDirection);
            DrawString(Main.Miramonte40BoldFont, Strings.Yes, MenuCameraX + xOff2, MenuCameraY + yOff2, fontScaleX, fontScaleY, Camera.SwitchRotateDirection);
        }

        public static void DrawMenuHowToPlay()
        {
            float menuLineY = MenuHowToPlayY;
            DrawString(Main.Miramonte20BoldFont, Strings.MenuHowToPlayLine1, MenuHowToPlayX, menuLineY, 1.0f, 1.0f, colUnSelected);
            DrawString(Main.Miramonte20RegularFont, Strings.MenuHowToPlayLine2, MenuHowToPlayX, menuLineY += 30f, 1.0f, 1.0f, colUnSelected);
            DrawString(Main.Miramonte20RegularFont, Strings.MenuHowToPlayLine3, MenuHowToPlayX, menuLineY += 30f, 1.0f, 1.0f, colUnSelected);
            DrawString(Main.Miramonte20RegularFont, Strings.MenuHowToPlayLine4, MenuHowToPlayX, menuLineY += 30f, 1.0f, 1.0f, colUnSelected);
            DrawString(Main.Miramonte20RegularFont, Strings.MenuHowToPlayLine5, MenuHowToPlayX, menuLineY += 30f, 1.0f, 1.0f, colUnSelected);
            DrawString(Main.Miramonte20RegularFont, Strings.MenuHowToPlayLine6, MenuHowToPlayX, menuLineY += 30f, 1.0f, 1.0f, colUnSelected);
            DrawString(Main.Miramonte20RegularFont, Strings.MenuHowToPlayLine7, MenuHowToPlayX, menuLineY += 30f, 1.0f, 1.0f, colUnSelected);
            if (Main.CurrentLanguage != Main.Language.English) DrawString(Main.Miramonte20RegularFont, Strings.MenuHowToPlayLine8, MenuHowToPlayX, menuLineY += 30f, 1.0f, 1.0f, colUnSelected);
            DrawString(Main.Miramonte20BoldFont, Strings.MenuHowToPlayLine9, MenuHowToPlayX, menuLineY += 40f, 1.0f, 1.0f, colUnSelected);
            DrawString(Main.Miramonte20RegularFont, Strings.MenuHowToPlayLine10, MenuHowToPlayX, menuLineY += 30f, 1.0f, 1.0f, colUnSelected);
            DrawString(Main.Miramonte20RegularFont, Strings.MenuHowToPlayLine11, MenuHowToPlayX, menuLineY += 30f, 1.0f, 1.0f, colUnSelected);
            DrawString(Main.Miramonte20BoldFont, Strings.MenuHowToPlayLine12, MenuHowToPlayX, menuLineY += 40f, 1.0f, 1.0f, colUnSelected);
            DrawString(Main.Miramonte20RegularFont, Strings.MenuHowToPlayLine13, MenuHowToPlayX, menuLineY += 30f, 1.0f, 1.0f, colUnSelected);
            DrawString(Main.Miramonte20RegularFont, Strings.MenuHowToPlayLine14, MenuHowToPlayX, menuLineY += 30f, 1.0f, 1.0f, colUnSelected);
        }

        public static void DrawMenuTrial()
        {
            float menuLineY = MenuTrialY;
            DrawString(Main.Miramonte20RegularFont, Strings.MenuTrialLine1, MenuTrialX, menuLineY, 1.0f, 1.0f, colUnSelected);
            DrawString(Main.Miramonte20RegularFont, Strings.MenuTrialLine2, MenuTrialX, menuLineY += 24f, 1.0f, 1.0f, colUnSelected);
            DrawString(Main.Miramonte20RegularFont, Strings.MenuTrialLine3, MenuTrialX, menuLineY += 80f, 1.0f, 1.0f, colUnSelected);
            DrawString(Main.Miramonte20RegularFont, Strings.MenuTrialLine4, MenuTrialX, menuLineY += 24f, 1.0f, 1.0f, colUnSelected);
        }

        /// <summary>
        /// Uses the same start point and 24-unit step as the first two trial lines, at 480 and 504.
        /// </summary>
        public static void DrawUnlockFullGame()
        {
            float menuLineY = MenuUnlockFullGameY;
            DrawString(Main.Miramonte20RegularFont, Strings.MenuUnlockFullGameLine1, MenuUnlockFullGameX, menuLineY, 1.0f, 1.0f, colUnSelected);
            DrawString(Main.Miramonte20RegularFont, Strings.MenuUnlockFullGameLine2, MenuUnlockFullGameX, menuLineY += 24f, 1.0f, 1.0f, colUnSelected);
        }

        /// <summary>
        /// Bold headings come from Strings and get a 50-unit gap above each group. Entries within a
        /// group are 24 units apart. The name entries are literal text and are not localised.
        /// </summary>
        public static void DrawMenuCredits()
        {
            float menuLineY = MenuCreditsY;
            DrawString(Main.Miramonte20BoldFont, Strings.MenuCreditsLine1, MenuCreditsX, menuLineY, 1.0f, 1.0f, colUnSelected);
            DrawString(Main.Miramonte20RegularFont, "sam porter", MenuCreditsX, menuLineY += 24f, 1.0f, 1.0f, colUnSelected);
            DrawString(Main.Miramonte20BoldFont, Strings.MenuCreditsLine2, MenuCreditsX, menuLineY += 50f, 1.0f, 1.0f, colUnSelected);
            DrawString(Main.Miramonte20RegularFont, "jo baker", MenuCreditsX, menuLineY += 24f, 1.0f, 1.0f, colUnSelected);
            DrawString(Main.Miramonte20RegularFont, "lee carver", MenuCreditsX, menuLineY += 24f, 1.0f, 1.0f, colUnSelected);
            DrawString(Main.Miramonte20RegularFont, "kim walsh", MenuCreditsX, menuLineY += 24f, 1.0f, 1.0f, colUnSelected);
            DrawString(Main.Miramonte20BoldFont, Strings.MenuCreditsLine3, MenuCreditsX, menuLineY += 50f, 1.0f, 1.0f, colUnSelected);
            DrawString(Main.Miramonte20RegularFont, Strings.MenuCreditsLine4, MenuCreditsX, menuLineY += 24f, 1.0f, 1.0f, colUnSelected);
            DrawString(Main.Miramonte20RegularFont, Strings.MenuCreditsLine5, MenuCreditsX, menuLineY += 24f, 1.0f, 1.0f, colUnSelected);
            DrawString(Main.Miramonte20RegularFont, Strings.MenuCreditsLine6, MenuCreditsX, menuLineY += 24f, 1.0f, 1.0f, colUnSelected);
            DrawString(Main.Miramonte20BoldFont, Strings.MenuCreditsLine7, MenuCreditsX, menuLineY += 50f, 1.0f, 1.0f, colUnSelected);
            DrawString(Main.Miramonte20BoldFont, Strings.MenuCreditsLine8, MenuCreditsX, menuLineY += 24f, 1.0f, 1.0f, colUnSelected);
        }

        /// <summary>
        /// Draws the B button and, 50 units below it, the Back caption shifted left by a
        /// per-language amount: 12 for English up to 38 for Italian. A language without a case
        /// leaves fontX at 0, the left edge.
        /// </summary>
        public static void DrawMenuBack()
        {
            DrawSprite(buttonB, MenuBackX, MenuBackY, 0.9f, 0.9f, Color.White);
            float fontX = 0f;
            switch (Main.CurrentLanguage)
            {
                case Main.Language.English:
                {
                    fontX = MenuBackX - 12f;
                    break;
                }
                case Main.Language.French:
                {
                    fontX = MenuBackX - 25f;
                    break;
                }
                case Main.Language.Italian:
                {
                    fontX = MenuBackX - 38f;
                    break;
                }
                case Main.Language.Spanish:
                {
                    fontX = MenuBackX - 15f;
                    break;
                }
            }
            DrawString(Main.Miramonte40BoldFont, Strings.Back, fontX, MenuBackY + 50f, FontScaleX, FontScaleY, colTextButtons);
        }

        /// <summary>
        /// Same pattern with the A button. The leftward shift runs from 20 for English to 130 for
        /// French.
        /// </summary>
        public static void DrawMenuSelect()
        {
            DrawSprite(buttonA, MenuSelectX, MenuSelectY, 0.9f, 0.9f, Color.White);
            float fontX = 0f;
            switch (Main.CurrentLanguage)
            {
                case Main.Language.English:
                {
                    fontX = MenuSelectX - 20f;
                    break;
                }
                case Main.Language.French:
                {
                    fontX = MenuSelectX - 130f;
                    break;
                }
                case Main.Language.Italian:
                {
                    fontX = MenuSelectX - 65f;
                    break;
                }
                case Main.Language.Spanish:
                {
                    fontX = MenuSelectX - 105f;
                    break;
                }
            }
            DrawString(Main.Miramonte40BoldFont, Strings.Select, fontX, MenuSelectY + 50f, FontScaleX, FontScaleY, colTextButtons);
        }

        /// <summary>
        /// Same pattern with the X button. The shift runs from 15 for English to 37 for Italian.
        /// </summary>
        public static void DrawMenuClearHighScores()
        {
            DrawSprite(buttonX, MenuClearX, MenuClearY, 0.9f, 0.9f, Color.White);
            float fontX = 0f;
            switch (Main.CurrentLanguage)
            {
                case Main.Language.English:
                {
                    fontX = MenuClearX - 15f;
                    break;
                }
                case Main.Language.French:
                {
                    fontX = MenuClearX - 33f;
                    break;
                }
                case Main.Language.Italian:
                {
                    fontX = MenuClearX - 37f;
                    break;
                }
                case Main.Language.Spanish:
                {
                    fontX = MenuClearX - 27f;
                    break;
                }
            }
            DrawString(Main.Miramonte40BoldFont, Strings.Clear, fontX, MenuClearY + 50f, FontScaleX, FontScaleY, colTextButtons);
        }

        #region DrawString and DrawSprite

        /// <summary>
        /// Picks colSelected or colUnSelected from the flag so list labels and toggles do not need
        /// to choose colours themselves.
        /// </summary>
        public static void DrawString(SpriteFont font, string text, float x, float y, float scalex, float scaley, bool selected)
        {
            // Both the position and the glyph scale are multiplied by the display factors, so
            // layout units follow the current resolution. At 0.5, X 660 becomes pixel 330.
            Vector2 position = new Vector2(x * Main.DisplayScaleX, y * Main.DisplayScaleY);
            Vector2 scale = new Vector2(scalex * Main.DisplayScaleX, scaley * Main.DisplayScaleY);
            Color color;
            if (selected) color = colSelected;
            else color = colUnSelected;

            // With zero rotation and a zero origin, the position is the text's top-left corner.
            // The layer depth is 0.
            Main.SpriteBatch.DrawString(font, text, position, color, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
        }

        public static void DrawString(SpriteFont font, string text, float x, float y, float scalex, float scaley, Color col)
        {
            Vector2 position = new Vector2(x * Main.DisplayScaleX, y * Main.DisplayScaleY);
            Vector2 scale = new Vector2(scalex * Main.DisplayScaleX, scaley * Main.DisplayScaleY);

            Main.SpriteBatch.DrawString(font, text, position, col, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Tints with the selected or unselected colour and multiplies its alpha by the given
        /// factor.
        /// </summary>
        public static void DrawSprite(Texture2D texture, float x, float y, float scalex, float scaley, float alpha, bool selected)
        {
            Color color;
            if (selected) color = colSelected;
            else color = colUnSelected;
            // Both base colours have alpha 255, so an alpha of 0.5 gives (Byte)127.5 = 127, and 1
            // leaves 255.
            color = new Color(color.R, color.G, color.B, (Byte)(color.A * alpha));

            // The destination rectangle is the texture's own size times the sprite scale and the
            // display scale, truncated to whole pixels. A 32-pixel-wide texture at scalex 20.6 and
            // display scale 1 is 659 pixels wide.
            Main.SpriteBatch.Draw(texture, new Rectangle((Int32)(x * Main.DisplayScaleX), (Int32)(y * Main.DisplayScaleY),
                (Int32)(texture.Width * scalex * Main.DisplayScaleX),
                (Int32)(texture.Height * scaley * Main.DisplayScaleY)),
                color);
        }

        /// <summary>
        /// Same destination maths as the overload above, but with a colour given by the caller.
        /// </summary>
        public static void DrawSprite(Texture2D texture, float x, float y, float scalex, float scaley, Color col)
        {
            Main.SpriteBatch.Draw(texture, new Rectangle((Int32)(x * Main.DisplayScaleX), (Int32)(y * Main.DisplayScaleY),
                (Int32)(texture.Width * scalex * Main.DisplayScaleX),
                (Int32)(texture.Height * scaley * Main.DisplayScaleY)),
                col);
        }

        /// <summary>
        /// The rectangle is already in layout units, so only the display scale is applied before
        /// truncation to whole pixels.
        /// </summary>
        public static void DrawSprite(Texture2D texture, Rectangle rect, Color col)
        {
            Main.SpriteBatch.Draw(texture, new Rectangle((Int32)(rect.X * Main.DisplayScaleX), (Int32)(rect.Y * Main.DisplayScaleY),
                (Int32)(rect.Width * Main.DisplayScaleX),
                (Int32)(rect.Height * Main.DisplayScaleY)),
                col);
        }

        #endregion

    }
}

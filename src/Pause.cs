/*
 * Runs the in-game pause screen as a state machine of nested menu screens, all held in static
 * fields. Update looks at the current screen, reads controller presses, moves that screen's
 * clamped cursor, plays menu sounds and switches screens. Draw renders the same screen with the
 * Menu helpers, all between one SpriteBatch Begin and End. The code here leaves the pause screen
 * by setting Gamestate.NextGameState: back to play with Audio.Resume, or out to the front end
 * after resetting InGame and Frontend. Reset returns to the top screen with every cursor at 0, and
 * the static constructor calls it once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Highscores;
using Mania;

public static class Pause
{
    /// <summary>
    /// Selects which handler Update and which renderer Draw run. Every screen change below is a
    /// plain assignment to this field, so together with the cursors it is the whole navigation
    /// state.
    /// </summary>
    private static PauseMenu pauseMenu;
    /// <summary>
    /// Main screen cursor, 0-based. Its meaning depends on trial mode, because trial mode inserts
    /// an extra entry at index 1.
    /// </summary>
    private static int mainMenuItem;
    /// <summary>
    /// High scores list cursor, 0 to 3. It is not cleared when a scores table opens, and the Arcade
    /// and Endurance screens read it to pick the local or online board.
    /// </summary>
    private static int highScoresMenuItem;
    /// <summary>
    /// 0 is No and 1 is Yes. It is set to 0 each time the confirmation opens, so the default answer
    /// keeps the scores.
    /// </summary>
    private static int clearHighScoresMenuItem;
    /// <summary>
    /// Scroll position in the arcade table, kept between 0 and the stored score count minus 5.
    /// </summary>
    private static int arcadeScoresMenuItem;
    /// <summary>
    /// Scroll position in the endurance table, with the same limits as the arcade one but using the
    /// endurance score count.
    /// </summary>
    private static int enduranceScoresMenuItem;
    /// <summary>
    /// Reset to 0 only when this screen is entered from the main screen. Returning from one of its
    /// sub-screens keeps the cursor where it was.
    /// </summary>
    private static int helpAndOptionsMenuItem;
    /// <summary>
    /// Changed only by Reset and by up and down presses, so the settings screen reopens on the last
    /// entry used.
    /// </summary>
    private static int settingsMenuItem;
    /// <summary>
    /// Set to 0, the No entry, each time the exit confirmation opens.
    /// </summary>
    private static int exitMenuItem;

    /// <summary>
    /// Three grey levels for selected, unselected and unselectable text, from full white down to
    /// dark grey.
    /// </summary>
    private static Color colSelected = new Color(255, 255, 255);
    private static Color colUnSelected = new Color(180, 180, 180);
    private static Color colUnSelectable = new Color(50, 50, 50);

    /// <summary>
    /// Main screen entry count for the current licence state, recomputed at the start of every
    /// UpdateMainMenu call. DrawMainMenu reads it, so it is 0 until the first update has run.
    /// </summary>
    private static int numMainMenuItems;
    /// <summary>
    /// Trial labels. Each index must match the trial branch of the same case in UpdateMainMenu; for
    /// example, index 1 is Unlock Full Game.
    /// </summary>
    private static string[] mainMenuTrialText = {
        Strings.ResumeGame, Strings.UnlockFullGame, Strings.HelpAndOptions,
        Strings.HighScores, Strings.ExitGame
    };
    /// <summary>
    /// Full-game labels, one fewer than the trial set. Here index 1 is Help and Options, which case
    /// 1 handles in its non-trial branch.
    /// </summary>
    private static string[] mainMenuText = {
        Strings.ResumeGame, Strings.HelpAndOptions,
        Strings.HighScores, Strings.ExitGame
    };
    /// <summary>
    /// The order carries meaning beyond display. Entries 0 and 2 are local and 1 and 3 are online,
    /// and the scores screens test highScoresMenuItem against 0 and 2 to choose local titles and
    /// data.
    /// </summary>
    private static string[] highScoresMenuText = {
        Strings.ArcadeLocal, Strings.ArcadeOnline,
        Strings.EnduranceLocal, Strings.EnduranceOnline
    };
    /// <summary>
    /// Index 0 is No, so the cursor's default position cancels.
    /// </summary>
    private static string[] clearHighScoresMenuText = {
        Strings.No, Strings.Yes
    };
    /// <summary>
    /// The order must match the cases in UpdateHelpAndOptionsMenu: 0 How to play, 1 Controls, 2
    /// Settings, 3 Credits.
    /// </summary>
    private static string[] helpAndOptionsMenuText = {
        Strings.HowToPlay, Strings.Controls,
        Strings.Settings, Strings.Credits
    };
    /// <summary>
    /// The order must match the cases in UpdateSettingsMenu, which map indices 0 to 4 onto the
    /// Music, Sfx, Vibration, Sticks and Camera screens.
    /// </summary>
    private static string[] settingsMenuText = {
        Strings.MusicVolume, Strings.SoundFXVolume, Strings.Vibration,
        Strings.ControlSticks, Strings.CameraDirection
    };
    /// <summary>
    /// Index 0 is No, matching case 0 in UpdateExitMenu.
    /// </summary>
    private static string[] exitMenuText = {
        Strings.No, Strings.Yes
    };

    /// <summary>
    /// One value per pause screen. Update and Draw each switch over all eighteen values, so a new
    /// screen needs a case in both.
    /// </summary>
    public enum PauseMenu
    {
        Main,
        Trial,
        HighScores,
        ClearHighScores,
        ArcadeScores,
        EnduranceScores,
        HelpAndOptions,
        UnlockFullGame,
        HowToPlay,
        Controls,
        Settings,
        Music,
        Sfx,
        Vibration,
        Sticks,
        Camera,
        Credits,
        Exit
    }

    /// <summary>
    /// Runs before any static member is first used, so the pause screen starts on Main with all
    /// cursors at 0 even if Reset is never called.
    /// </summary>
    static Pause()
    {
        Reset();
    }

    /// <summary>
    /// Returns to the top screen and zeroes every cursor. numMainMenuItems is left alone because
    /// UpdateMainMenu recomputes it on each call.
    /// </summary>
    public static void Reset()
    {
        // Reset menu
        pauseMenu = PauseMenu.Main;
        mainMenuItem = 0;
        highScoresMenuItem = 0;
        clearHighScoresMenuItem = 0;
        arcadeScoresMenuItem = 0;
        enduranceScoresMenuItem = 0;
        helpAndOptionsMenuItem = 0;
        settingsMenuItem = 0;
        exitMenuItem = 0;
    }

    /// <summary>
    /// Only the active screen's handler runs per call. A screen change made here is therefore
    /// handled from the next call on, while a Draw made after this call already shows the new
    /// screen.
    /// </summary>
    public static void Update()
    {
        switch (pauseMenu)
        {
            case PauseMenu.Main:
                UpdateMainMenu();
                break;
            case PauseMenu.Trial:
                UpdateTrialMenu();
                break;
            case PauseMenu.HighScores:
                UpdateHighScoresMenu();
                break;
            case PauseMenu.ClearHighScores:
                UpdateClearHighScoresMenu();
                break;
            case PauseMenu.ArcadeScores:
                UpdateArcadeScoresMenu();
                break;
            case PauseMenu.EnduranceScores:
                UpdateEnduranceScoresMenu();
                break;
            case PauseMenu.HelpAndOptions:
                UpdateHelpAndOptionsMenu();
                break;
            case PauseMenu.UnlockFullGame:
                UpdateUnlockFullGameMenu();
                break;
            case PauseMenu.HowToPlay:
                UpdateHowToPlayMenu();
                break;
            case PauseMenu.Controls:
                UpdateControlsMenu();
                break;
            case PauseMenu.Settings:
                UpdateSettingsMenu();
                break;
            case PauseMenu.Music:
                UpdateMusicMenu();
                break;
            case PauseMenu.Sfx:
                UpdateSfxMenu();
                break;
             case PauseMenu.Vibration:
                UpdateVibrationMenu();
                break;
            case PauseMenu.Sticks:
                UpdateSticksMenu();
                break;
            case PauseMenu.Camera:
                UpdateCameraMenu();
                break;
            case PauseMenu.Credits:
                UpdateCreditsMenu();
                break;
            case PauseMenu.Exit:
                UpdateExitMenu();
                break;
        }
    }

    public static void Draw()
    {
        // All per-screen drawing below happens inside this one alpha-blended batch, so the End
        // after the switch must stay paired with this Begin.
        Main.SpriteBatch.Begin(SpriteBlendMode.AlphaBlend);
        switch (pauseMenu)
        {
            case PauseMenu.Main:
                DrawMainMenu();
                break;
            case PauseMenu.Trial:
                DrawTrialMenu();
                break;
            case PauseMenu.HighScores:
                DrawHighScoresMenu();
                break;
            case PauseMenu.ClearHighScores:
                DrawClearHighScoresMenu();
                break;
            case PauseMenu.ArcadeScores:
                DrawArcadeScoresMenu();
                break;
            case PauseMenu.EnduranceScores:
                DrawEnduranceScoresMenu();
                break;
            case PauseMenu.HelpAndOptions:
                DrawHelpAndOptionsMenu();
                break;
            case PauseMenu.UnlockFullGame:
                DrawUnlockFullGameMenu();
                break;
            case PauseMenu.HowToPlay:
                DrawHowToPlayMenu();
                break;
            case PauseMenu.Controls:
                DrawControlsMenu();
                break;
            case PauseMenu.Settings:
                DrawSettingsMenu();
                break;
            case PauseMenu.Music:
                DrawMusicMenu();
                break;
            case PauseMenu.Sfx:
                DrawSfxMenu();
                break;
            case PauseMenu.Vibration:
                DrawVibrationMenu();
                break;
            case PauseMenu.Sticks:
                DrawSticksMenu();
                break;
            case PauseMenu.Camera:
                DrawCameraMenu();
                break;
            case PauseMenu.Credits:
                DrawCreditsMenu();
                break;
            case PauseMenu.Exit:
                DrawExitMenu();
                break;
        }
        Main.SpriteBatch.End();
    }

    #region Main menu
    /// <summary>
    /// Trial mode inserts Unlock Full Game at index 1 and shifts the later entries down by one, so
    /// each case checks Guide.IsTrialMode to map the index to its action. Example: index 3 opens
    /// the Trial screen in trial mode but the exit confirmation in the full game.
    /// </summary>
    private static void UpdateMainMenu()
    {
        // Recomputed on every call, so the count always follows Guide.IsTrialMode as it is now: 5
        // in trial, 4 otherwise.
        if (Guide.IsTrialMode) {
            numMainMenuItems = 5;
        } else {
            numMainMenuItems = 4;
        }

        // Check for user input
        if (Main.Controller.DPadUpWasPressed || Main.Controller.LStickUpWasPressed)
        {
            // Step up. At the top the value becomes -1, is clamped back to 0, and no move sound
            // plays.
            mainMenuItem--;
            if (mainMenuItem < 0) {
                mainMenuItem = 0;
            } else {
                Audio.Play(Audio.Event.MenuMove);
            }
        }
        // Step down. Example in the full game with 4 entries: from 3 the value becomes 4, exceeds
        // 3, is put back to 3 and stays silent.
        if (Main.Controller.DPadDownWasPressed || Main.Controller.LStickDownWasPressed)
        {
            mainMenuItem++;
            if (mainMenuItem > numMainMenuItems - 1) {
                mainMenuItem = numMainMenuItems - 1;
            } else {
                Audio.Play(Audio.Event.MenuMove);
            }
        }
        if (Main.Controller.AWasPressed)
        {
            // The select sound below plays after this switch whatever the index is.
            switch (mainMenuItem) {
                // Resume Game
                case 0:
                    // Resume only requests the state change. Audio.Resume is called in the same
                    // step so sound restarts together with play.
                    Gamestate.NextGameState = Gamestate.GamestateMode.InGame;
                    Audio.Resume();
                    break;

                // Unlock Full Game || Help and Options
                case 1:
                    if (Guide.IsTrialMode) {
                        // If content can be bought, the marketplace is shown for the controlling
                        // player and this screen stays on Main. Otherwise the UnlockFullGame
                        // screen is shown instead.
                        if (Main.CanPurchaseContent()) {
                            Guide.ShowMarketplace(Main.Controller.ControllingPlayer);
                        } else {
                            // Cannot purchase via Xbox Marketplace
                            pauseMenu = PauseMenu.UnlockFullGame;
                        }
                    } else {
                        pauseMenu = PauseMenu.HelpAndOptions;
                        // Help and Options always opens on its first entry when reached from here.
                        helpAndOptionsMenuItem = 0;
                    }
                    break;

                // Help and Options || High Scores
                case 2:
                    if (Guide.IsTrialMode) {
                        pauseMenu = PauseMenu.HelpAndOptions;
                        helpAndOptionsMenuItem = 0;
                    } else {
                        // The high scores cursor is not reset here, so the list reopens on the
                        // last board chosen.
                        pauseMenu = PauseMenu.HighScores;
                    }
                    break;

                // High Scores (trial menu) || Exit game
                case 3:
                    if (Guide.IsTrialMode) {
                        // In trial mode this index opens the Trial screen rather than the score
                        // lists.
                        pauseMenu = PauseMenu.Trial;
                    } else {
                        pauseMenu = PauseMenu.Exit;
                        // Start the confirmation on No.
                        exitMenuItem = 0;
                    }
                    break;
                    
                // Exit game || Ignore
                case 4:
                    // Index 4 exists only in trial mode. In the full game the down clamp stops the
                    // cursor at 3.
                    if (Guide.IsTrialMode) {
                        pauseMenu = PauseMenu.Exit;
                        exitMenuItem = 0;
                    }
                    break;                    
            }
            Audio.Play(Audio.Event.MenuSelect);
        }
        // Start or B resumes from the main screen whatever the cursor is on, the same as choosing
        // entry 0.
        if (Main.Controller.StartWasPressed || Main.Controller.BWasPressed)
        {
            Gamestate.NextGameState = Gamestate.GamestateMode.InGame;
            Audio.Resume();
        }
    }

    /// <summary>
    /// Uses the numMainMenuItems value from the last UpdateMainMenu for the lines and icons. It
    /// picks the label set with the same trial check, so the count and the array length agree.
    /// </summary>
    private static void DrawMainMenu() {
        Menu.DrawMenuBackground();
        Menu.DrawMenuLines(numMainMenuItems);
        Menu.DrawMenuTitle(Strings.PauseMenu);
        Menu.DrawMenuSubtitle(Strings.SelectOptions);
        Menu.DrawMenuSelectedBar(mainMenuItem);
        Menu.DrawMenuIcons(mainMenuItem, numMainMenuItems);
        if (Guide.IsTrialMode) {
            Menu.DrawMenuText(mainMenuItem, mainMenuTrialText);
        } else {
            Menu.DrawMenuText(mainMenuItem, mainMenuText);
        }
        Menu.DrawMenuBack();
        Menu.DrawMenuSelect();
    }
    #endregion

    #region Trial menu
    /// <summary>
    /// Only B does anything here. It returns to Main, where the cursor still sits on the entry that
    /// opened this screen.
    /// </summary>
    private static void UpdateTrialMenu()
    {
        // Check for user input
        if (Main.Controller.BWasPressed)
        {
            pauseMenu = PauseMenu.Main;
            Audio.Play(Audio.Event.MenuBack);
        }
    }

    private static void DrawTrialMenu() {
        Menu.DrawMenuBackground();
        Menu.DrawMenuTitle(Strings.TrialGame);
        Menu.DrawMenuTrial();
        Menu.DrawMenuBack();
    }
    #endregion

    #region High scores menu
    /// <summary>
    /// Items 0 and 1 both open the arcade table, and items 2 and 3 the endurance table. The local
    /// or online choice stays in highScoresMenuItem, which the scores screens read.
    /// </summary>
    private static void UpdateHighScoresMenu()
    {
        // Check for user input
        if (Main.Controller.DPadUpWasPressed || Main.Controller.LStickUpWasPressed)
        {
            highScoresMenuItem--;
            if (highScoresMenuItem < 0) {
                highScoresMenuItem = 0;
            } else {
                Audio.Play(Audio.Event.MenuMove);
            }
        }
        if (Main.Controller.DPadDownWasPressed || Main.Controller.LStickDownWasPressed)
        {
            highScoresMenuItem++;
            // Clamped at 3, the last of the four highScoresMenuText entries.
            if (highScoresMenuItem > 3) {
                highScoresMenuItem = 3;
            } else {
                Audio.Play(Audio.Event.MenuMove);
            }
        }
        if (Main.Controller.AWasPressed)
        {
            switch (highScoresMenuItem) {
                // Arcade high scores (local)
                case 0:
                    pauseMenu = PauseMenu.ArcadeScores;
                    arcadeScoresMenuItem = 0;
                    break;
                // Arcade high scores (online)
                case 1:
                    pauseMenu = PauseMenu.ArcadeScores;
                    arcadeScoresMenuItem = 0;
                    break;
                // Endurance high scores (local)
                case 2:
                    pauseMenu = PauseMenu.EnduranceScores;
                    enduranceScoresMenuItem = 0;
                    break;
                // Endurance high scores (online)
                case 3:
                    pauseMenu = PauseMenu.EnduranceScores;
                    enduranceScoresMenuItem = 0;
                    break;
            }
            Audio.Play(Audio.Event.MenuSelect);
        }
        // X opens the clear confirmation with No preselected.
        if (Main.Controller.XWasPressed) {
            pauseMenu = PauseMenu.ClearHighScores;
            clearHighScoresMenuItem = 0;
        }
        if (Main.Controller.BWasPressed)
        {
            pauseMenu = PauseMenu.Main;
            Audio.Play(Audio.Event.MenuBack);
        }
    }

    /// <summary>
    /// The clear-scores prompt is drawn here because X on this screen opens that confirmation.
    /// </summary>
    private static void DrawHighScoresMenu() {
        Menu.DrawMenuBackground();
        Menu.DrawMenuLines(4);
        Menu.DrawMenuTitle(Strings.HighScores);
        Menu.DrawMenuSubtitle(Strings.SelectOptions);
        Menu.DrawMenuSelectedBar(highScoresMenuItem);
        Menu.DrawMenuIcons(highScoresMenuItem, 4);
        Menu.DrawMenuText(highScoresMenuItem, highScoresMenuText);
        Menu.DrawMenuBack();
        Menu.DrawMenuClearHighScores();
        Menu.DrawMenuSelect();
    }
    #endregion

    #region Clear high scores menu
    private static void UpdateClearHighScoresMenu()
    {
        // Check for user input
        if (Main.Controller.DPadUpWasPressed || Main.Controller.LStickUpWasPressed)
        {
            clearHighScoresMenuItem--;
            if (clearHighScoresMenuItem < 0) {
                clearHighScoresMenuItem = 0;
            } else {
                Audio.Play(Audio.Event.MenuMove);
            }
        }
        if (Main.Controller.DPadDownWasPressed || Main.Controller.LStickDownWasPressed)
        {
            clearHighScoresMenuItem++;
            if (clearHighScoresMenuItem > 1) {
                clearHighScoresMenuItem = 1;
            } else {
                Audio.Play(Audio.Event.MenuMove);
            }
        }
        if (Main.Controller.AWasPressed)
        {
            // Both answers return to the high scores list; only Yes calls ClearHighscores first.
            switch (clearHighScoresMenuItem) {
                case 0:
                    pauseMenu = PauseMenu.HighScores;
                    break;
                case 1:
                    // Clears through the global HighscoreComponent, then the screen changes back.
                    HighscoreComponent.Global.ClearHighscores();
                    pauseMenu = PauseMenu.HighScores;
                    break;
            }
            Audio.Play(Audio.Event.MenuSelect);
        }
        // B cancels like No and clears nothing.
        if (Main.Controller.BWasPressed)
        {
            pauseMenu = PauseMenu.HighScores;
            Audio.Play(Audio.Event.MenuBack);
        }
    }

    private static void DrawClearHighScoresMenu() {
        Menu.DrawMenuBackground();
        Menu.DrawMenuTitle(Strings.ClearHighScores);
        Menu.DrawMenuSubtitle(Strings.SelectOptions);
        Menu.DrawMenuSelectedBar(clearHighScoresMenuItem);
        Menu.DrawMenuIcons(clearHighScoresMenuItem, 2);
        Menu.DrawMenuText(clearHighScoresMenuItem, clearHighScoresMenuText);
        Menu.DrawMenuBack();
        Menu.DrawMenuSelect();
    }
    #endregion

    #region Arcade high scores menu
    /// <summary>
    /// Up and down scroll the table between 0 and the stored score count minus 5. Nothing is
    /// selected here, so A is ignored.
    /// </summary>
    private static void UpdateArcadeScoresMenu()
    {
        // Check for user input
        if (Main.Controller.DPadUpWasPressed || Main.Controller.LStickUpWasPressed)
        {
            arcadeScoresMenuItem--;
            if (arcadeScoresMenuItem < 0) {
                arcadeScoresMenuItem = 0;
            } else {
                Audio.Play(Audio.Event.MenuMove);
            }
        }
        if (Main.Controller.DPadDownWasPressed || Main.Controller.LStickDownWasPressed)
        {
            arcadeScoresMenuItem++;
            // Example: with 8 scores the value can reach 3; a further press gives 4, which exceeds
            // 3, so it goes back to 3 with no sound. With 5 or fewer scores it is forced to 0 and
            // no sound plays, so the table cannot scroll.
            if (Menu.NumActualArcadeHighScores < 6) {
                arcadeScoresMenuItem = 0;
            } else if (arcadeScoresMenuItem > Menu.NumActualArcadeHighScores - 5) {
                arcadeScoresMenuItem = Menu.NumActualArcadeHighScores - 5;
            } else {
                Audio.Play(Audio.Event.MenuMove);
            }
        }
        if (Main.Controller.BWasPressed)
        {
            pauseMenu = PauseMenu.HighScores;
            Audio.Play(Audio.Event.MenuBack);
        }
    }

    private static void DrawArcadeScoresMenu() {
        Menu.DrawMenuBackground();
        // highScoresMenuItem 0 means the local arcade board was chosen; 1 gives the online title.
        if (highScoresMenuItem == 0) {
            Menu.DrawMenuTitle(Strings.LocalScoresArcade);
        } else {
            Menu.DrawMenuTitle(Strings.OnlineScoresArcade);
        }
        Menu.DrawMenuSubtitle(Strings.MoveUpAndDown);
        // The second argument is true for the local board (item 0) and false for online (item 1).
        Menu.DrawMenuArcadeHighScores(arcadeScoresMenuItem,
            highScoresMenuItem == 0);
        Menu.DrawMenuBack();
    }
    #endregion

    #region Endurance high scores menu
    private static void UpdateEnduranceScoresMenu()
    {
        // Check for user input
        if (Main.Controller.DPadUpWasPressed || Main.Controller.LStickUpWasPressed)
        {
            enduranceScoresMenuItem--;
            if (enduranceScoresMenuItem < 0) {
                enduranceScoresMenuItem = 0;
            } else {
                Audio.Play(Audio.Event.MenuMove);
            }
        }
        if (Main.Controller.DPadDownWasPressed || Main.Controller.LStickDownWasPressed)
        {
            enduranceScoresMenuItem++;
            // Same rule as the arcade table but with the endurance count. For example, 6 scores
            // allow values 0 and 1.
            if (Menu.NumActualEnduranceHighScores < 6) {
                enduranceScoresMenuItem = 0;
            } else if (enduranceScoresMenuItem > Menu.NumActualEnduranceHighScores - 5) {
                enduranceScoresMenuItem = Menu.NumActualEnduranceHighScores - 5;
            } else {
                Audio.Play(Audio.Event.MenuMove);
            }
        }
        if (Main.Controller.BWasPressed)
        {
            pauseMenu = PauseMenu.HighScores;
            Audio.Play(Audio.Event.MenuBack);
        }
    }

    private static void DrawEnduranceScoresMenu() {
        Menu.DrawMenuBackground();
        // Item 2 is local endurance and item 3 is online.
        if (highScoresMenuItem == 2) {
            Menu.DrawMenuTitle(Strings.LocalScoresEndurance);
        } else {
            Menu.DrawMenuTitle(Strings.OnlineScoresEndurance);
        }
        Menu.DrawMenuSubtitle(Strings.MoveUpAndDown);
        Menu.DrawMenuEnduranceHighScores(enduranceScoresMenuItem,
            highScoresMenuItem == 2);
        Menu.DrawMenuBack();
    }
    #endregion

    #region Help and Options menu
    /// <summary>
    /// Four entries clamped to 0 to 3, each opening its own screen. B returns to Main and keeps
    /// this cursor.
    /// </summary>
    private static void UpdateHelpAndOptionsMenu()
    {
        // Check for user input
        if (Main.Controller.DPadUpWasPressed || Main.Controller.LStickUpWasPressed)
        {
            helpAndOptionsMenuItem--;
            if (helpAndOptionsMenuItem < 0) {
                helpAndOptionsMenuItem = 0;
            } else {
                Audio.Play(Audio.Event.MenuMove);
            }
        }
        if (Main.Controller.DPadDownWasPressed || Main.Controller.LStickDownWasPressed)
        {
            helpAndOptionsMenuItem++;
            if (helpAndOptionsMenuItem > 3) {
                helpAndOptionsMenuItem = 3;
            } else {
                Audio.Play(Audio.Event.MenuMove);
            }
        }
        if (Main.Controller.AWasPressed)
        {
            // Entering any of these screens leaves helpAndOptionsMenuItem unchanged, so B from
            // them lands back on the same entry.
            switch (helpAndOptionsMenuItem) {
                // How to play
                case 0:
                    pauseMenu = PauseMenu.HowToPlay;
                    break;
                // Controls
                case 1:
                    pauseMenu = PauseMenu.Controls;
                    break;
                // Settings
                case 2:
                    pauseMenu = PauseMenu.Settings;
                    break;
                // Credits
                case 3:
                    pauseMenu = PauseMenu.Credits;
                    break;  
            }
            Audio.Play(Audio.Event.MenuSelect);
        }
        if (Main.Controller.BWasPressed)
        {
            pauseMenu = PauseMenu.Main;
            Audio.Play(Audio.Event.MenuBack);
        }
    }

    private static void DrawHelpAndOptionsMenu() {
        Menu.DrawMenuBackground();
        Menu.DrawMenuLines(4);
        Menu.DrawMenuTitle(Strings.HelpAndOptions);
        Menu.DrawMenuSubtitle(Strings.SelectOptions);
        Menu.DrawMenuSelectedBar(helpAndOptionsMenuItem);
        Menu.DrawMenuIcons(helpAndOptionsMenuItem, 4);
        Menu.DrawMenuText(helpAndOptionsMenuItem, helpAndOptionsMenuText);
        Menu.DrawMenuBack();
        Menu.DrawMenuSelect();
    }
    #endregion

    #region Unlock Full Game menu
    /// <summary>
    /// Reached from the main screen only when content cannot be bought. B returns to Main.
    /// </summary>
    private static void UpdateUnlockFullGameMenu()
    {
        // Check for user input
        if (Main.Controller.BWasPressed)
        {
            pauseMenu = PauseMenu.Main;
            Audio.Play(Audio.Event.MenuBack);
        }
    }

    private static void DrawUnlockFullGameMenu()
    {
        Menu.DrawMenuBackground();
        Menu.DrawMenuTitle(Strings.UnlockFullGame);
        Menu.DrawUnlockFullGame();
        Menu.DrawMenuBack();
    }
    #endregion

    #region How to play menu
    /// <summary>
    /// An information screen with no cursor. B returns to Help and Options, whose cursor still
    /// points at How to play.
    /// </summary>
    private static void UpdateHowToPlayMenu()
    {
        // Check for user input
        if (Main.Controller.BWasPressed)
        {
            pauseMenu = PauseMenu.HelpAndOptions;
            Audio.Play(Audio.Event.MenuBack);
        }
    }

    private static void DrawHowToPlayMenu() {
        Menu.DrawMenuBackground();
        Menu.DrawMenuTitle(Strings.HowToPlay);
        Menu.DrawMenuHowToPlay();
        Menu.DrawMenuBack();
    }
    #endregion

    #region Controls menu
    /// <summary>
    /// B goes back to Help and Options, whose cursor still points at Controls.
    /// </summary>
    private static void UpdateControlsMenu()
    {
        // Check for user input
        if (Main.Controller.BWasPressed)
        {
            pauseMenu = PauseMenu.HelpAndOptions;
            Audio.Play(Audio.Event.MenuBack);
        }
    }

    private static void DrawControlsMenu() {
        Menu.DrawMenuBackground();
        Menu.DrawMenuTitle(Strings.Controls);
        Menu.DrawMenuControls();
        Menu.DrawMenuBack();
    }
    #endregion

    #region Settings menu
    /// <summary>
    /// Five entries clamped to 0 to 4, each opening a screen that changes one setting with left and
    /// right. B goes back to Help and Options.
    /// </summary>
    private static void UpdateSettingsMenu()
    {
        // Check for user input
        if (Main.Controller.DPadUpWasPressed || Main.Controller.LStickUpWasPressed)
        {
            settingsMenuItem--;
            if (settingsMenuItem < 0) {
                settingsMenuItem = 0;
            } else {
                Audio.Play(Audio.Event.MenuMove);
            }
        }
        if (Main.Controller.DPadDownWasPressed || Main.Controller.LStickDownWasPressed)
        {
            settingsMenuItem++;
            if (settingsMenuItem > 4) {
                settingsMenuItem = 4;
            } else {
                Audio.Play(Audio.Event.MenuMove);
            }
        }
        if (Main.Controller.AWasPressed)
        {
            // The cases follow the order of settingsMenuText.
            switch (settingsMenuItem) {
                // Music volume
                case 0:
                    pauseMenu = PauseMenu.Music;
                    break;
                // Sfx volume
                case 1:
                    pauseMenu = PauseMenu.Sfx;
                    break;
                // Vibration
                case 2:
                    pauseMenu = PauseMenu.Vibration;
                    break;
                // Switch control sticks
                case 3:
                    pauseMenu = PauseMenu.Sticks;
                    break;
                // Switch camera direction
                case 4:
                    pauseMenu = PauseMenu.Camera;
                    break;
            }
            Audio.Play(Audio.Event.MenuSelect);
        }
        if (Main.Controller.BWasPressed)
        {
            pauseMenu = PauseMenu.HelpAndOptions;
            Audio.Play(Audio.Event.MenuBack);
        }
    }

    private static void DrawSettingsMenu() {
        Menu.DrawMenuBackground();
        Menu.DrawMenuLines(5);
        Menu.DrawMenuTitle(Strings.Settings);
        Menu.DrawMenuSubtitle(Strings.SelectOptions);
        Menu.DrawMenuSelectedBar(settingsMenuItem);
        Menu.DrawMenuIcons(settingsMenuItem, 5);
        Menu.DrawMenuText(settingsMenuItem, settingsMenuText);
        Menu.DrawMenuBack();
        Menu.DrawMenuSelect();
    }
    #endregion

    #region Music menu
    /// <summary>
    /// Left and right step the music volume by one. The move sound plays only if the volume before
    /// the step is above 0 for left or below 10 for right.
    /// </summary>
    private static void UpdateMusicMenu()
    {
        // Check for user input
        if (Main.Controller.DPadLeftWasPressed || Main.Controller.LStickLeftWasPressed)
        {
            if (Audio.MusicVolume > 0) {
                Audio.Play(Audio.Event.MenuMove);
            }
            // The decrement runs on every left press, whether or not the sound played, and
            // DrawMusicMenu shows the resulting value.
            Audio.MusicVolume--;
        }
        if (Main.Controller.DPadRightWasPressed || Main.Controller.LStickRightWasPressed)
        {
            if (Audio.MusicVolume < 10) {
                Audio.Play(Audio.Event.MenuMove);
            }
            Audio.MusicVolume++;
        }
        if (Main.Controller.BWasPressed)
        {
            pauseMenu = PauseMenu.Settings;
            Audio.Play(Audio.Event.MenuBack);
        }
    }

    private static void DrawMusicMenu() {
        Menu.DrawMenuBackground();
        Menu.DrawMenuTitle(Strings.MusicVolume);
        Menu.DrawMenuSubtitle(Strings.MoveLeftAndRight);
        Menu.DrawMenuSoundBar(Audio.MusicVolume);
        Menu.DrawMenuBack();
    }
    #endregion

    #region Sfx menu
    /// <summary>
    /// Same stepping as the music screen, but each press moves SfxVolume and MenuVolume together,
    /// so menu sounds follow the effects setting.
    /// </summary>
    private static void UpdateSfxMenu()
    {
        // Check for user input
        if (Main.Controller.DPadLeftWasPressed || Main.Controller.LStickLeftWasPressed)
        {
            // Only SfxVolume decides whether the move sound plays; MenuVolume is not checked.
            if (Audio.SfxVolume > 0) {
                Audio.Play(Audio.Event.MenuMove);
            }

            Audio.SfxVolume--;
            Audio.MenuVolume--;
        }
        if (Main.Controller.DPadRightWasPressed || Main.Controller.LStickRightWasPressed)
        {
            if (Audio.SfxVolume < 10) {
                Audio.Play(Audio.Event.MenuMove);
            }

            Audio.SfxVolume++;
            Audio.MenuVolume++;
        }
        if (Main.Controller.BWasPressed)
        {
            pauseMenu = PauseMenu.Settings;
            Audio.Play(Audio.Event.MenuBack);
        }
    }

    private static void DrawSfxMenu() {
        Menu.DrawMenuBackground();
        Menu.DrawMenuTitle(Strings.SoundFXVolume);
        Menu.DrawMenuSubtitle(Strings.MoveLeftAndRight);
        // Only SfxVolume is drawn. MenuVolume changes alongside it but has no bar of its own.
        Menu.DrawMenuSoundBar(Audio.SfxVolume);
        Menu.DrawMenuBack();
    }
    #endregion

    #region Vibration menu
    /// <summary>
    /// Left turns vibration off and right turns it on. A press toward the value already set changes
    /// nothing and plays no sound.
    /// </summary>
    private static void UpdateVibrationMenu()
    {
        // Check for user input
        if (Main.Controller.DPadLeftWasPressed || Main.Controller.LStickLeftWasPressed)
        {
            if (Main.Controller.Vibration) {
                Audio.Play(Audio.Event.MenuMove);
                Main.Controller.Vibration = false;
            }
        }
        if (Main.Controller.DPadRightWasPressed || Main.Controller.LStickRightWasPressed)
        {
            if (!Main.Controller.Vibration) {
                Audio.Play(Audio.Event.MenuMove);
                Main.Controller.Vibration = true;
            }
        }
        if (Main.Controller.BWasPressed)
        {
            pauseMenu = PauseMenu.Settings;
            Audio.Play(Audio.Event.MenuBack);
        }
    }

    private static void DrawVibrationMenu() {
        Menu.DrawMenuBackground();
        Menu.DrawMenuTitle(Strings.Vibration);
        Menu.DrawMenuSubtitle(Strings.MoveLeftAndRight);
        Menu.DrawMenuVibration();
        Menu.DrawMenuBack();
    }
    #endregion

    #region Control sticks menu
    /// <summary>
    /// Same left-off, right-on pattern as the vibration screen, applied to Controller.SwitchSticks.
    /// </summary>
    private static void UpdateSticksMenu()
    {
        // Check for user input
        if (Main.Controller.DPadLeftWasPressed || Main.Controller.LStickLeftWasPressed)
        {
            if (Main.Controller.SwitchSticks) {
                Audio.Play(Audio.Event.MenuMove);
                Main.Controller.SwitchSticks = false;
            }
        }
        if (Main.Controller.DPadRightWasPressed || Main.Controller.LStickRightWasPressed)
        {
            if (!Main.Controller.SwitchSticks) {
                Audio.Play(Audio.Event.MenuMove);
                Main.Controller.SwitchSticks = true;
            }
        }
        if (Main.Controller.BWasPressed)
        {
            pauseMenu = PauseMenu.Settings;
            Audio.Play(Audio.Event.MenuBack);
        }
    }

    private static void DrawSticksMenu() {
        Menu.DrawMenuBackground();
        Menu.DrawMenuTitle(Strings.SwitchControlSticks);
        Menu.DrawMenuSubtitle(Strings.MoveLeftAndRight);
        Menu.DrawMenuSwitchSticks();
        Menu.DrawMenuBack();
    }
    #endregion

    #region Camera menu
    /// <summary>
    /// Same left-off, right-on pattern, applied to Camera.SwitchRotateDirection.
    /// </summary>
    private static void UpdateCameraMenu()
    {
        // Check for user input
        if (Main.Controller.DPadLeftWasPressed || Main.Controller.LStickLeftWasPressed)
        {
            if (Camera.SwitchRotateDirection) {
                Audio.Play(Audio.Event.MenuMove);
                Camera.SwitchRotateDirection = false;
            }
        }
        if (Main.Controller.DPadRightWasPressed || Main.Controller.LStickRightWasPressed)
        {
            if (!Camera.SwitchRotateDirection) {
                Audio.Play(Audio.Event.MenuMove);
                Camera.SwitchRotateDirection = true;
            }
        }
        if (Main.Controller.BWasPressed)
        {
            pauseMenu = PauseMenu.Settings;
            Audio.Play(Audio.Event.MenuBack);
        }
    }

    private static void DrawCameraMenu() {
        Menu.DrawMenuBackground();
        Menu.DrawMenuTitle(Strings.SwitchCameraDirection);
        Menu.DrawMenuSubtitle(Strings.MoveLeftAndRight);
        Menu.DrawMenuCamera();
        Menu.DrawMenuBack();
    }
    #endregion

    #region Credits menu
    /// <summary>
    /// B goes back to Help and Options, whose cursor still points at Credits.
    /// </summary>
    private static void UpdateCreditsMenu()
    {
        // Check for user input
        if (Main.Controller.BWasPressed)
        {
            pauseMenu = PauseMenu.HelpAndOptions;
            Audio.Play(Audio.Event.MenuBack);
        }
    }

    private static void DrawCreditsMenu() {
        Menu.DrawMenuBackground();
        Menu.DrawMenuTitle(Strings.Credits);
        Menu.DrawMenuCredits();
        Menu.DrawMenuBack();
    }
    #endregion
    
    #region Exit menu
    /// <summary>
    /// Two-entry confirmation clamped to 0 and 1, where 0 is No. B behaves like No.
    /// </summary>
    private static void UpdateExitMenu()
    {
        // Check for user input
        if (Main.Controller.DPadUpWasPressed || Main.Controller.LStickUpWasPressed)
        {
            exitMenuItem--;
            if (exitMenuItem < 0) {
                exitMenuItem = 0;
            } else {
                Audio.Play(Audio.Event.MenuMove);
            }
        }
        if (Main.Controller.DPadDownWasPressed || Main.Controller.LStickDownWasPressed)
        {
            exitMenuItem++;
            if (exitMenuItem > 1) {
                exitMenuItem = 1;
            } else {
                Audio.Play(Audio.Event.MenuMove);
            }
        }
        if (Main.Controller.AWasPressed)
        {
            switch (exitMenuItem) {
                case 0:
                    // No
                    pauseMenu = PauseMenu.Main;
                    break;
                case 1:
                    // Yes, go back to the main menu
                    Gamestate.NextGameState = Gamestate.GamestateMode.Frontend;
                    InGame.Reset(true, true, true, true, true);
                    Frontend.Reset(false);
                    break;
            }
            // The select sound plays for both answers.
            Audio.Play(Audio.Event.MenuSelect);
        }
        if (Main.Controller.BWasPressed)
        {
            pauseMenu = PauseMenu.Main;
            Audio.Play(Audio.Event.MenuBack);
        }
    }

    private static void DrawExitMenu() {
        Menu.DrawMenuBackground();
        Menu.DrawMenuLines(2);
        Menu.DrawMenuTitle(Strings.ExitGame);
        Menu.DrawMenuSubtitle(Strings.SelectOptions);
        Menu.DrawMenuSelectedBar(exitMenuItem);
        Menu.DrawMenuIcons(exitMenuItem, 2);
        Menu.DrawMenuText(exitMenuItem, exitMenuText);
        Menu.DrawMenuBack();
        Menu.DrawMenuSelect();
    }
    #endregion
}

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Mania;

public static class Frontend
{
    #region Frontend definitions
    
    public enum FrontendMenu
    {
        Start,
        Main,
        PlayGame,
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

    private const float MenuTimeOut = 60;

    #endregion

    #region Variables

    private static FrontendMenu frontendMenu;
    private static int mainMenuItem;
    private static int playGameMenuItem;
    private static int highScoresMenuItem;
    private static int clearHighScoresMenuItem;
    private static int arcadeScoresMenuItem;
    private static int enduranceScoresMenuItem;
    private static int helpAndOptionsMenuItem;
    private static int settingsMenuItem;
    private static int exitMenuItem;
    private static float menuTime;
    private static int numMainMenuItems;

    #endregion
    #region Reset // void (bool firstTime)
    /// <summary>
    /// Reset the frontend menu system
    /// </summary>
    /// <param name="firstTime">Whether it's the first time game is booted up</param>
    public static void Reset(bool firstTime)
    {
        if (firstTime)
            frontendMenu = FrontendMenu.Start;
        else
            frontendMenu = FrontendMenu.Main;
        
        mainMenuItem = 0;
        playGameMenuItem = 0;
        highScoresMenuItem = 0;
        clearHighScoresMenuItem = 0;
        arcadeScoresMenuItem = 0;
        enduranceScoresMenuItem = 0;
        helpAndOptionsMenuItem = 0;
        settingsMenuItem = 0;
        exitMenuItem = 0;

        Audio.Play(Audio.Event.FrontendTheme);
        Audio.DimSfxVolume();
        
        InGame.CurrentSpeed = InGame.SlowestSpeed;

#if WINDOWS
#else
        Cube.Reset();
        Glass.Reset();
        Shapes.Reset();
        Combos.Reset();
        
        foreach (SignedInGamer gamer in Gamer.SignedInGamers)
        {
            if (gamer.PlayerIndex == Main.Controller.ControllingPlayer)
                gamer.Presence.PresenceMode = GamerPresenceMode.MainMenu;
        }
#endif
    }
    #endregion
    #region Update // void ()
    /// <summary>
    /// Handles all updating for each menu
    /// </summary>
    public static void Update()
    {
        switch (frontendMenu)
        {
            case FrontendMenu.Start:
                UpdateStartMenu(); break;
            case FrontendMenu.Main:
                UpdateMainMenu(); break;
            case FrontendMenu.PlayGame:
                UpdatePlayGameMenu(); break;
            case FrontendMenu.Trial:
                UpdateTrialMenu(); break;
            case FrontendMenu.HighScores:
                UpdateHighScoresMenu(); break;
            case FrontendMenu.ClearHighScores:
                UpdateClearHighScoresMenu(); break;
            case FrontendMenu.ArcadeScores:
                UpdateArcadeScoresMenu(); break;
            case FrontendMenu.EnduranceScores:
                UpdateEnduranceScoresMenu(); break;
            case FrontendMenu.HelpAndOptions:
                UpdateHelpAndOptionsMenu(); break;
            case FrontendMenu.UnlockFullGame:
                UpdateUnlockFullGameMenu(); break;
            case FrontendMenu.HowToPlay:
                UpdateHowToPlayMenu(); break;
            case FrontendMenu.Controls:
                UpdateControlsMenu(); break;
            case FrontendMenu.Settings:
                UpdateSettingsMenu(); break;
            case FrontendMenu.Music:
                UpdateMusicMenu(); break;
            case FrontendMenu.Sfx:
                UpdateSfxMenu(); break;
            case FrontendMenu.Vibration:
                UpdateVibrationMenu(); break;
            case FrontendMenu.Sticks:
                UpdateSticksMenu(); break;
            case FrontendMenu.Camera:
                UpdateCameraMenu(); break;
            case FrontendMenu.Credits:
                UpdateCreditsMenu(); break;
            case FrontendMenu.Exit:
                UpdateExitMenu(); break;
        }

        if (frontendMenu != FrontendMenu.Start)
        {
            menuTime += Main.TimeSlice;
            
            if (menuTime > MenuTimeOut)
            {
                frontendMenu = FrontendMenu.Start;
                menuTime = 0;
            }
        }
    }
    #endregion
    #region Draw // void ()
    /// <summary>
    /// Handles all drawing for each menu
    /// </summary>
    public static void Draw()
    {
        Main.SpriteBatch.Begin();

        switch (frontendMenu)
        {
            case FrontendMenu.Start:
                DrawStartMenu(); break;
            case FrontendMenu.Main:
                DrawMainMenu(); break;
            case FrontendMenu.PlayGame:
                DrawPlayGameMenu(); break;
            case FrontendMenu.Trial:
                DrawTrialMenu(); break;
            case FrontendMenu.HighScores:
                DrawHighScoresMenu(); break;
            case FrontendMenu.ClearHighScores:
                DrawClearHighScoresMenu(); break;
            case FrontendMenu.ArcadeScores:
                DrawArcadeScoresMenu(); break;
            case FrontendMenu.EnduranceScores:
                DrawEnduranceScoresMenu(); break;
            case FrontendMenu.HelpAndOptions:
                DrawHelpAndOptionsMenu(); break;
            case FrontendMenu.UnlockFullGame:
                DrawUnlockFullGameMenu(); break;
            case FrontendMenu.HowToPlay:
                DrawHowToPlayMenu(); break;
            case FrontendMenu.Controls:
                DrawControlsMenu(); break;
            case FrontendMenu.Settings:
                DrawSettingsMenu(); break;
            case FrontendMenu.Music:
                DrawMusicMenu(); break;
            case FrontendMenu.Sfx:
                DrawSfxMenu(); break;
            case FrontendMenu.Vibration:
                DrawVibrationMenu(); break;
            case FrontendMenu.Sticks:
                DrawSticksMenu(); break;
            case FrontendMenu.Camera:
                DrawCameraMenu(); break;
            case FrontendMenu.Credits:
                DrawCreditsMenu(); break;
            case FrontendMenu.Exit:
                DrawExitMenu(); break;
        }

        Main.SpriteBatch.End();
    }
    #endregion
    #region Start menu variables

    private static byte startAlpha = 255;
    private static bool startAlphaUp = false;
    private static Vector2 pressStartPosition = new Vector2(0, 900);

    #endregion
    #region UpdateStartMenu // void ()
    /// <summary>
    /// Update the start menu
    /// </summary>
    private static void UpdateStartMenu()
    {
        if (startAlphaUp)
        {
            if (startAlpha < 252)
                startAlpha += 3;
            else
                startAlphaUp = false;
        }
        else
        {
            if (startAlpha > 80)
                startAlpha -= 3;
            else
                startAlphaUp = true;
        }

        foreach (PlayerIndex playerIndex in new PlayerIndex[] { PlayerIndex.One, PlayerIndex.Two, PlayerIndex.Three, PlayerIndex.Four })
        {
            GamePadState gamePadState = GamePad.GetState(playerIndex);

            if (gamePadState.Buttons.Start == ButtonState.Pressed
                || gamePadState.Buttons.A == ButtonState.Pressed)
            {
                Main.Controller.ControllingPlayer = playerIndex;
                Main.Controller.Reset();

                frontendMenu = FrontendMenu.Main;
                mainMenuItem = 0;

                Audio.Play(Audio.Event.MenuSelect);

                Main.UsingStorage = Main.StorageDevice != null;
                Main.LoadSettings();

                break;
            }
        }
    }
    #endregion
    #region DrawStartMenu // void ()
    /// <summary>
    /// Draw the start menu
    /// </summary>
    public static void DrawStartMenu()
    {
        Menu.DrawSprite(Menu.maniaLogo, 501, 90, 0.9f, 0.9f, Color.White);

        switch (Main.CurrentLanguage)
        {
            case Main.Language.English:
                pressStartPosition.X = 848;
                break;
            case Main.Language.French:
                pressStartPosition.X = 740;
                break;
            case Main.Language.Italian:
                pressStartPosition.X = 840;
                break;
            case Main.Language.Spanish:
                pressStartPosition.X = 850;
                break;
        }

        Menu.DrawString(Main.Miramonte36BoldShadowFont, Mania.Strings.PressStart, pressStartPosition.X, pressStartPosition.Y, 1, 1, new Color(255, 255, 255, startAlpha));
    }
    #endregion
    #region UpdateMainMenu // void ()
    /// <summary>
    /// Update the main menu
    /// </summary>
    private static void UpdateMainMenu()
    {
        if (Guide.IsTrialMode)
            numMainMenuItems = 5;
        else
            numMainMenuItems = 4;

        if (Main.Controller.DPadUpWasPressed
            || Main.Controller.LStickUpWasPressed)
        {
            mainMenuItem--;
            
            if (mainMenuItem < 0)
                mainMenuItem = 0;
            else
                Audio.Play(Audio.Event.MenuMove);

            menuTime = 0;
        }

        if (Main.Controller.DPadDownWasPressed
            || Main.Controller.LStickDownWasPressed)
        {
            mainMenuItem++;

            if (mainMenuItem > numMainMenuItems - 1)
                mainMenuItem = numMainMenuItems - 1;
            else
                Audio.Play(Audio.Event.MenuMove);

            menuTime = 0;
        }

        if (Main.Controller.AWasPressed)
        {
            switch (mainMenuItem)
            {
                case 0: // Play Game
                    frontendMenu = FrontendMenu.PlayGame;
                    playGameMenuItem = 0;
                    break;

                case 1: // High Scores
                    if (Guide.IsTrialMode)
                        frontendMenu = FrontendMenu.Trial;
                    else
                        frontendMenu = FrontendMenu.HighScores;
                    break;

                case 2: // Help And Options
                    frontendMenu = FrontendMenu.HelpAndOptions;
                    helpAndOptionsMenuItem = 0;
                    break;

                case 3: // Exit/Unlock
                    if (Guide.IsTrialMode)
                    {
                        if (Main.CanPurchaseContent())
                        {
                            Guide.ShowMarketplace(Main.Controller.ControllingPlayer);
                        }
                        else
                        {
                            frontendMenu = FrontendMenu.UnlockFullGame;
                        }
                    }
                    else
                    {
                        frontendMenu = FrontendMenu.Exit;
                        exitMenuItem = 0;
                    }
                    break;

                case 4: // Exit
                    if (Guide.IsTrialMode)
                    {
                        frontendMenu = FrontendMenu.Exit;
                        exitMenuItem = 0;
                    }
                    break;
            }

            Audio.Play(Audio.Event.MenuSelect);
            menuTime = 0;
        }
    }
    #endregion
    #region DrawMainMenu // void ()
    private static string[] mainMenuTrialText = new string[] { Mania.Strings.PlayGame, Mania.Strings.HighScores, Mania.Strings.HelpAndOptions, Mania.Strings.UnlockFullGame, Mania.Strings.Exit };
    private static string[] mainMenuText = new string[] { Mania.Strings.PlayGame, Mania.Strings.HighScores, Mania.Strings.HelpAndOptions, Mania.Strings.Exit };
    /// <summary>
    /// Draw the main menu
    /// </summary>
    private static void DrawMainMenu()
    {
        // Background
        Menu.DrawMenuBackground();
        
        // Boxes drawn last
        Menu.DrawMenuLines(numMainMenuItems);
        
        // Title
        Menu.DrawMenuTitle(Mania.Strings.MainMenu);
        
        // Subtitle
        Menu.DrawMenuSubtitle(Mania.Strings.SelectOptions);

        // Selected bar
        Menu.DrawMenuSelectedBar(mainMenuItem);

        // Icons
        Menu.DrawMenuIcons(mainMenuItem, numMainMenuItems);

        // Menu Text
        if (Guide.IsTrialMode)
            Menu.DrawMenuText(mainMenuItem, mainMenuTrialText);
        else
            Menu.DrawMenuText(mainMenuItem, mainMenuText);

        // Controls
        Menu.DrawMenuSelect();
    }
    #endregion
    #region UpdatePlayGameMenu // void ()
    /// <summary>
    /// Update the play game menu
    /// </summary>
    private static void UpdatePlayGameMenu()
    {
        if (Main.Controller.DPadUpWasPressed
            || Main.Controller.LStickUpWasPressed)
        {
            playGameMenuItem--;
            
            if (playGameMenuItem < 0)
                playGameMenuItem = 0;
            else
                Audio.Play(Audio.Event.MenuMove);

            menuTime = 0;
        }

        if (Main.Controller.DPadDownWasPressed
            || Main.Controller.LStickDownWasPressed)
        {
            playGameMenuItem++;

            if (playGameMenuItem > 1)
                playGameMenuItem = 1;
            else
                Audio.Play(Audio.Event.MenuMove);

            menuTime = 0;
        }

        if (Main.Controller.AWasPressed)
        {
            switch (playGameMenuItem)
            {
                case 0: // Arcade
                    Gamestate.NextGameState = Gamestate.GamestateMode.PreGame;
                    InGame.Reset(true, true, true, true, false);
                    InGame.CurrentGameMode = InGame.GameMode.Arcade;
                    break;

                case 1: // Endurance
                    if (Guide.IsTrialMode)
                    {
                        frontendMenu = FrontendMenu.Trial;
                    }
                    else
                    {
                        Gamestate.NextGameState = Gamestate.GamestateMode.PreGame;
                        InGame.Reset(true, true, true, true, false);
                        InGame.CurrentGameMode = InGame.GameMode.Endurance;
                    }
                    break;
            }

            Audio.Play(Audio.Event.MenuSelect);
            menuTime = 0;
        }

        if (Main.Controller.BWasPressed)
        {
            frontendMenu = FrontendMenu.Main;

            Audio.Play(Audio.Event.MenuBack);
            menuTime = 0;
        }
    }
    #endregion
    #region DrawPlayGameMenu // void ()
    private static string[] playGameMenuText = new string[] { Mania.Strings.Arcade, Mania.Strings.Endurance };
    /// <summary>
    /// Draw the play game menu
    /// </summary>
    private static void DrawPlayGameMenu()
    {
        // Background
        Menu.DrawMenuBackground();
        
        // Boxes drawn last
        Menu.DrawMenuLines(2);
        
        // Title
        Menu.DrawMenuTitle(Mania.Strings.PlayGame);
        
        // Subtitle
        Menu.DrawMenuSubtitle(Mania.Strings.SelectOptions);

        // Selected bar
        Menu.DrawMenuSelectedBar(playGameMenuItem);

        // Icons
        Menu.DrawMenuIcons(playGameMenuItem, 2);

        // Menu Text
        Menu.DrawMenuText(playGameMenuItem, playGameMenuText);

        // Controls
        Menu.DrawMenuBack();
        Menu.DrawMenuSelect();
    }
    #endregion
    #region UpdateTrialMenu // void ()
    /// <summary>
    /// Update the trial menu
    /// </summary>
    private static void UpdateTrialMenu()
    {
        if (Main.Controller.BWasPressed)
        {
            frontendMenu = FrontendMenu.Main;

            Audio.Play(Audio.Event.MenuBack);
            menuTime = 0;
        }
    }
    #endregion
    #region DrawTrialMenu // void ()
    /// <summary>
    /// Draw the trial menu
    /// </summary>
    private static void DrawTrialMenu()
    {
        // Background
        Menu.DrawMenuBackground();
        
        // Title
        Menu.DrawMenuTitle(Mania.Strings.TrialGame);

        Menu.DrawMenuTrial();

        // Controls
        Menu.DrawMenuBack();
    }
    #endregion
    #region UpdateHighScoresMenu // void ()
    /// <summary>
    /// Update the high score menu
    /// </summary>
    private static void UpdateHighScoresMenu()
    {
        if (Main.Controller.DPadUpWasPressed
            || Main.Controller.LStickUpWasPressed)
        {
            highScoresMenuItem--;
            
            if (highScoresMenuItem < 0)
                highScoresMenuItem = 0;
            else
                Audio.Play(Audio.Event.MenuMove);

            menuTime = 0;
        }

        if (Main.Controller.DPadDownWasPressed
            || Main.Controller.LStickDownWasPressed)
        {
            highScoresMenuItem++;

            if (highScoresMenuItem > 3)
                highScoresMenuItem = 3;
            else
                Audio.Play(Audio.Event.MenuMove);

            menuTime = 0;
        }

        if (Main.Controller.AWasPressed)
        {
            switch (highScoresMenuItem)
            {
                case 0: // Arcade Local
                    frontendMenu = FrontendMenu.ArcadeScores;
                    arcadeScoresMenuItem = 0;
                    break;

                case 1: // Arcade Online
                    frontendMenu = FrontendMenu.ArcadeScores;
                    arcadeScoresMenuItem = 0;
                    break;

                case 2: // Endurance Local
                    frontendMenu = FrontendMenu.EnduranceScores;
                    enduranceScoresMenuItem = 0;
                    break;

                case 3: // Endurance Online
                    frontendMenu = FrontendMenu.EnduranceScores;
                    enduranceScoresMenuItem = 0;
                    break;
            }
            
            Audio.Play(Audio.Event.MenuSelect);
            menuTime = 0;
        }

        if (Main.Controller.XWasPressed)
        {
            frontendMenu = FrontendMenu.ClearHighScores;
            clearHighScoresMenuItem = 0;
        }

        if (Main.Controller.BWasPressed)
        {
            frontendMenu = FrontendMenu.Main;

            Audio.Play(Audio.Event.MenuBack);
            menuTime = 0;
        }
    }
    #endregion
    #region DrawHighScoresMenu // void ()
    private static string[] highScoresMenuText = new string[] { Mania.Strings.ArcadeLocal, Mania.Strings.ArcadeOnline, Mania.Strings.EnduranceLocal, Mania.Strings.EnduranceOnline };
    /// <summary>
    /// Draw the high score menu
    /// </summary>
    private static void DrawHighScoresMenu()
    {
        // Background
        Menu.DrawMenuBackground();
        
        // Boxes drawn last
        Menu.DrawMenuLines(4);
        
        // Title
        Menu.DrawMenuTitle(Mania.Strings.HighScores);
        
        // Subtitle
        Menu.DrawMenuSubtitle(Mania.Strings.SelectOptions);

        // Selected bar
        Menu.DrawMenuSelectedBar(highScoresMenuItem);

        // Icons
        Menu.DrawMenuIcons(highScoresMenuItem, 4);

        // Menu Text
        Menu.DrawMenuText(highScoresMenuItem, highScoresMenuText);

        // Controls
        Menu.DrawMenuBack();
        Menu.DrawMenuClearHighScores();
        Menu.DrawMenuSelect();
    }
    #endregion
    #region UpdateClearHighScoresMenu // void ()
    /// <summary>
    /// Update the clear high score menu
    /// </summary>
    private static void UpdateClearHighScoresMenu()
    {
        if (Main.Controller.DPadUpWasPressed
            || Main.Controller.LStickUpWasPressed)
        {
            clearHighScoresMenuItem--;

            if (clearHighScoresMenuItem < 0)
                clearHighScoresMenuItem = 0;
            else
                Audio.Play(Audio.Event.MenuMove);

            menuTime = 0;
        }

        if (Main.Controller.DPadDownWasPressed
            || Main.Controller.LStickDownWasPressed)
        {
            clearHighScoresMenuItem++;

            if (clearHighScoresMenuItem > 1)
                clearHighScoresMenuItem = 1;
            else
                Audio.Play(Audio.Event.MenuMove);

            menuTime = 0;
        }

        if (Main.Controller.AWasPressed)
        {
            switch (clearHighScoresMenuItem)
            {
                case 0: // No
                    frontendMenu = FrontendMenu.HighScores;
                    break;

                case 1: // Yes
                    Highscores.HighscoreComponent.Global.ClearHighscores();
                    frontendMenu = FrontendMenu.HighScores;
                    break;
            }

            Audio.Play(Audio.Event.MenuSelect);
            menuTime = 0;
        }

        if (Main.Controller.BWasPressed)
        {
            frontendMenu = FrontendMenu.HighScores;

            Audio.Play(Audio.Event.MenuBack);
            menuTime = 0;
        }
    }
    #endregion
    #region DrawClearHighScoresMenu // void ()
    private static string[] clearHighScoresMenuText = new string[] { Mania.Strings.No, Mania.Strings.Yes };
    /// <summary>
    /// Draw the clear high score menu
    /// </summary>
    private static void DrawClearHighScoresMenu()
    {
        // Background
        Menu.DrawMenuBackground();

        // Title
        Menu.DrawMenuTitle(Mania.Strings.ClearHighScores);
        
        // Subtitle
        Menu.DrawMenuSubtitle(Mania.Strings.SelectOptions);

        // Selected bar
        Menu.DrawMenuSelectedBar(clearHighScoresMenuItem);

        // Icons
        Menu.DrawMenuIcons(clearHighScoresMenuItem, 2);

        // Menu Text
        Menu.DrawMenuText(clearHighScoresMenuItem, clearHighScoresMenuText);

        // Controls
        Menu.DrawMenuBack();
        Menu.DrawMenuSelect();
    }
    #endregion
    #region UpdateArcadeScoresMenu // void ()
    /// <summary>
    /// Update the arcade score menu
    /// </summary>
    private static void UpdateArcadeScoresMenu()
    {
        if (Main.Controller.DPadUpWasPressed
            || Main.Controller.LStickUpWasPressed)
        {
            arcadeScoresMenuItem--;
            
            if (arcadeScoresMenuItem < 0)
                arcadeScoresMenuItem = 0;
            else
                Audio.Play(Audio.Event.MenuMove);

            menuTime = 0;
        }

        if (Main.Controller.DPadDownWasPressed
            || Main.Controller.LStickDownWasPressed)
        {
            arcadeScoresMenuItem++;
            
            if (Menu.NumActualArcadeHighScores < 6)
                arcadeScoresMenuItem = 0;
            else if (arcadeScoresMenuItem > Menu.NumActualArcadeHighScores - 5)
                arcadeScoresMenuItem = Menu.NumActualArcadeHighScores - 5;
            else
                Audio.Play(Audio.Event.MenuMove);

            menuTime = 0;
        }

        if (Main.Controller.BWasPressed)
        {
            frontendMenu = FrontendMenu.HighScores;

            Audio.Play(Audio.Event.MenuBack);
            menuTime = 0;
        }
    }
    #endregion
    #region DrawArcadeScoresMenu // void ()
    /// <summary>
    /// Draw the arcade score menu
    /// </summary>
    private static void DrawArcadeScoresMenu()
    {
        // Background
        Menu.DrawMenuBackground();
        
        // Title
        if (highScoresMenuItem == 0)
            Menu.DrawMenuTitle(Mania.Strings.LocalScoresArcade);
        else
            Menu.DrawMenuTitle(Mania.Strings.OnlineScoresArcade);
        
        // Subtitle
        Menu.DrawMenuSubtitle(Mania.Strings.MoveUpAndDown);

        Menu.DrawMenuArcadeHighScores(arcadeScoresMenuItem, highScoresMenuItem == 0);

        // Controls
        Menu.DrawMenuBack();
    }
    #endregion
    #region UpdateEnduranceScoresMenu // void ()
    /// <summary>
    /// Update the endurance score menu
    /// </summary>
    private static void UpdateEnduranceScoresMenu()
    {
        if (Main.Controller.DPadUpWasPressed
            || Main.Controller.LStickUpWasPressed)
        {
            enduranceScoresMenuItem--;
            
            if (enduranceScoresMenuItem < 0)
                enduranceScoresMenuItem = 0;
            else
                Audio.Play(Audio.Event.MenuMove);

            menuTime = 0;
        }

        if (Main.Controller.DPadDownWasPressed
            || Main.Controller.LStickDownWasPressed)
        {
            enduranceScoresMenuItem++;
            
            if (Menu.NumActualEnduranceHighScores < 6)
                enduranceScoresMenuItem = 0;
            else if (enduranceScoresMenuItem > Menu.NumActualEnduranceHighScores - 5)
                enduranceScoresMenuItem = Menu.NumActualEnduranceHighScores - 5;
            else
                Audio.Play(Audio.Event.MenuMove);

            menuTime = 0;
        }

        if (Main.Controller.BWasPressed)
        {
            frontendMenu = FrontendMenu.HighScores;

            Audio.Play(Audio.Event.MenuBack);
            menuTime = 0;
        }
    }
    #endregion
    #region DrawEnduranceScoresMenu // void ()
    /// <summary>
    /// Draw the endurance score menu
    /// </summary>
    private static void DrawEnduranceScoresMenu()
    {
        // Background
        Menu.DrawMenuBackground();
        
        // Title
        if (highScoresMenuItem == 2)
            Menu.DrawMenuTitle(Mania.Strings.LocalScoresEndurance);
        else
            Menu.DrawMenuTitle(Mania.Strings.OnlineScoresEndurance);
        
        // Subtitle
        Menu.DrawMenuSubtitle(Mania.Strings.MoveUpAndDown);

        Menu.DrawMenuEnduranceHighScores(enduranceScoresMenuItem, highScoresMenuItem == 2);

        // Controls
        Menu.DrawMenuBack();
    }
    #endregion
    #region UpdateHelpAndOptionsMenu // void ()
    /// <summary>
    /// Update the help and options menu
    /// </summary>
    private static void UpdateHelpAndOptionsMenu()
    {
        if (Main.Controller.DPadUpWasPressed
            || Main.Controller.LStickUpWasPressed)
        {
            helpAndOptionsMenuItem--;
            
            if (helpAndOptionsMenuItem < 0)
                helpAndOptionsMenuItem = 0;
            else
                Audio.Play(Audio.Event.MenuMove);

            menuTime = 0;
        }

        if (Main.Controller.DPadDownWasPressed
            || Main.Controller.LStickDownWasPressed)
        {
            helpAndOptionsMenuItem++;

            if (helpAndOptionsMenuItem > 3)
                helpAndOptionsMenuItem = 3;
            else
                Audio.Play(Audio.Event.MenuMove);

            menuTime = 0;
        }

        if (Main.Controller.AWasPressed)
        {
            switch (helpAndOptionsMenuItem)
            {
                case 0: // Help
                    frontendMenu = FrontendMenu.HowToPlay;
                    break;

                case 1: // Controls
                    frontendMenu = FrontendMenu.Controls;
                    break;

                case 2: // Options
                    frontendMenu = FrontendMenu.Settings;
                    break;

                case 3: // Credits
                    frontendMenu = FrontendMenu.Credits;
                    break;
            }
            
            Audio.Play(Audio.Event.MenuSelect);
            menuTime = 0;
        }

        if (Main.Controller.BWasPressed)
        {
            frontendMenu = FrontendMenu.Main;

            Audio.Play(Audio.Event.MenuBack);
            menuTime = 0;
        }
    }
    #endregion
    #region DrawHelpAndOptionsMenu // void ()
    private static string[] helpAndOptionsMenuText = new string[] { Mania.Strings.HowToPlay, Mania.Strings.Controls, Mania.Strings.Settings, Mania.Strings.Credits };
    /// <summary>
    /// Draw the help and options menu
    /// </summary>
    private static void DrawHelpAndOptionsMenu()
    {
        // Background
        Menu.DrawMenuBackground();

        // Boxes drawn last
        Menu.DrawMenuLines(4);
        
        // Title
        Menu.DrawMenuTitle(Mania.Strings.HelpAndOptions);
        
        // Subtitle
        Menu.DrawMenuSubtitle(Mania.Strings.SelectOptions);

        // Selected bar
        Menu.DrawMenuSelectedBar(helpAndOptionsMenuItem);

        // Icons
        Menu.DrawMenuIcons(helpAndOptionsMenuItem, 4);

        // Menu Text
        Menu.DrawMenuText(helpAndOptionsMenuItem, helpAndOptionsMenuText);

        // Controls
        Menu.DrawMenuBack();
        Menu.DrawMenuSelect();
    }
    #endregion
    #region UpdateUnlockFullGameMenu // void ()
    /// <summary>
    /// Update the unlock full game menu
    /// </summary>
    private static void UpdateUnlockFullGameMenu()
    {
        if (Main.Controller.BWasPressed)
        {
            frontendMenu = FrontendMenu.Main;

            Audio.Play(Audio.Event.MenuBack);
            menuTime = 0;
        }
    }
    #endregion
    #region DrawUnlockFullGameMenu // void ()
    /// <summary>
    /// Draw the unlock full game menu
    /// </summary>
    private static void DrawUnlockFullGameMenu()
    {
        // Background
        Menu.DrawMenuBackground();

        // Title
        Menu.DrawMenuTitle(Mania.Strings.UnlockFullGame);
        
        Menu.DrawUnlockFullGame();

        // Controls
        Menu.DrawMenuBack();
    }
    #endregion
    #region UpdateHowToPlayMenu // void ()
    /// <summary>
    /// Update the how to play menu
    /// </summary>
    private static void UpdateHowToPlayMenu()
    {
        if (Main.Controller.BWasPressed)
        {
            frontendMenu = FrontendMenu.HelpAndOptions;

            Audio.Play(Audio.Event.MenuBack);
            menuTime = 0;
        }
    }
    #endregion
    #region DrawHowToPlayMenu // void ()
    /// <summary>
    /// Draw the how to play menu
    /// </summary>
    private static void DrawHowToPlayMenu()
    {
        // Background
        Menu.DrawMenuBackground();

        
        // Title
        Menu.DrawMenuTitle(Mania.Strings.HowToPlay);

        Menu.DrawMenuHowToPlay();

        // Controls
        Menu.DrawMenuBack();
    }
    #endregion
    #region UpdateControlsMenu
    /// <summary>
    /// Update the controls menu
    /// </summary>
    private static void UpdateControlsMenu()
    {
        if (Main.Controller.BWasPressed)
        {
            frontendMenu = FrontendMenu.HelpAndOptions;

            Audio.Play(Audio.Event.MenuBack);
            menuTime = 0;
        }
    }
    #endregion
    #region DrawControlsMenu // void ()
    /// <summary>
    /// Draw the controls menu
    /// </summary>
    private static void DrawControlsMenu()
    {
        // Background
        Menu.DrawMenuBackground();

        // Title
        Menu.DrawMenuTitle(Mania.Strings.Controls);

        Menu.DrawMenuControls();

        // Controls
        Menu.DrawMenuBack();
    }
    #endregion
    #region UpdateSettingsMenu // void ()
    /// <summary>
    /// Update the settings menu
    /// </summary>
    private static void UpdateSettingsMenu()
    {
        if (Main.Controller.DPadUpWasPressed
            || Main.Controller.LStickUpWasPressed)
        {
            settingsMenuItem--;
            
            if (settingsMenuItem < 0)
                settingsMenuItem = 0;
            else
                Audio.Play(Audio.Event.MenuMove);

            menuTime = 0;
        }

        if (Main.Controller.DPadDownWasPressed
            || Main.Controller.LStickDownWasPressed)
        {
            settingsMenuItem++;

            if (settingsMenuItem > 4)
                settingsMenuItem = 4;
            else
                Audio.Play(Audio.Event.MenuMove);

            menuTime = 0;
        }

        if (Main.Controller.AWasPressed)
        {
            switch (settingsMenuItem)
            {
                case 0:
                    frontendMenu = FrontendMenu.Music;
                    break;

                case 1:
                    frontendMenu = FrontendMenu.Sfx;
                    break;

                case 2:
                    frontendMenu = FrontendMenu.Vibration;
                    break;

                case 3:
                    frontendMenu = FrontendMenu.Sticks;
                    break;
                    
                case 4:
                    frontendMenu = FrontendMenu.Camera;
                    break;
            }

            Audio.Play(Audio.Event.MenuSelect);
            menuTime = 0;
        }

        if (Main.Controller.BWasPressed)
        {
            frontendMenu = FrontendMenu.HelpAndOptions;

            Audio.Play(Audio.Event.MenuBack);
            menuTime = 0;
        }
    }
    #endregion
    #region DrawSettingsMenu // void ()
    private static string[] settingsMenuText = new string[] { Mania.Strings.MusicVolume, Mania.Strings.SoundFXVolume, Mania.Strings.Vibration, Mania.Strings.ControlSticks, Mania.Strings.CameraDirection };
    /// <summary>
    /// Draw the settings menu
    /// </summary>
    private static void DrawSettingsMenu()
    {
        // Background
        Menu.DrawMenuBackground();

        // Boxes drawn last
        Menu.DrawMenuLines(5);
        
        // Title
        Menu.DrawMenuTitle(Mania.Strings.Settings);
        
        // Subtitle
        Menu.DrawMenuSubtitle(Mania.Strings.SelectOptions);

        // Selected bar
        Menu.DrawMenuSelectedBar(settingsMenuItem);

        // Icons
        Menu.DrawMenuIcons(settingsMenuItem, 5);

        // Menu Text
        Menu.DrawMenuText(settingsMenuItem, settingsMenuText);

        // Controls
        Menu.DrawMenuBack();
        Menu.DrawMenuSelect();
    }
    #endregion
    #region UpdateMusicMenu // void ()
    /// <summary>
    /// Update the music menu
    /// </summary>
    private static void UpdateMusicMenu()
    {
        if (Main.Controller.DPadLeftWasPressed
            || Main.Controller.LStickLeftWasPressed)
        {
            if (Audio.MusicVolume > 0)
                Audio.Play(Audio.Event.MenuMove);

            Audio.MusicVolume--;

            menuTime = 0;
        }

        if (Main.Controller.DPadRightWasPressed
            || Main.Controller.LStickRightWasPressed)
        {
            if (Audio.MusicVolume < 10)
                Audio.Play(Audio.Event.MenuMove);

            Audio.MusicVolume++;

            menuTime = 0;
        }

        if (Main.Controller.BWasPressed)
        {
            frontendMenu = FrontendMenu.Settings;

            Audio.Play(Audio.Event.MenuBack);
            menuTime = 0;
        }
    }
    #endregion
    #region DrawMusicMenu // void ()
    /// <summary>
    /// Draw the music menu
    /// </summary>
    private static void DrawMusicMenu()
    {
        // Background
        Menu.DrawMenuBackground();

        // Title
        Menu.DrawMenuTitle(Mania.Strings.MusicVolume);
        
        // Subtitle
        Menu.DrawMenuSubtitle(Mania.Strings.MoveLeftAndRight);

        Menu.DrawMenuSoundBar(Audio.MusicVolume);

        // Controls
        Menu.DrawMenuBack();
    }
    #endregion
    #region UpdateSfxmenu // void ()
    /// <summary>
    /// Update the sfx menu
    /// </summary>
    private static void UpdateSfxMenu()
    {
        if (Main.Controller.DPadLeftWasPressed
            || Main.Controller.LStickLeftWasPressed)
        {
            if (Audio.SfxVolume > 0)
            {
                Audio.Play(Audio.Event.MenuMove);
            }

            Audio.SfxVolume--;
            Audio.DimSfxVolume();
            Audio.MenuVolume--;

            menuTime = 0;
        }

        if (Main.Controller.DPadRightWasPressed
            || Main.Controller.LStickRightWasPressed)
        {
            if (Audio.SfxVolume < 10)
            {
                Audio.Play(Audio.Event.MenuMove);
            }

            Audio.SfxVolume++;
            Audio.DimSfxVolume();
            Audio.MenuVolume++;

            menuTime = 0;
        }

        if (Main.Controller.BWasPressed)
        {
            frontendMenu = FrontendMenu.Settings;

            Audio.Play(Audio.Event.MenuBack);
            menuTime = 0;
        }
    }
    #endregion
    #region DrawSfxMenu // void ()
    /// <summary>
    /// Draw the sfx menu
    /// </summary>
    private static void DrawSfxMenu()
    {
        // Background
        Menu.DrawMenuBackground();

        // Title
        Menu.DrawMenuTitle(Mania.Strings.SoundFXVolume);
        
        // Subtitle
        Menu.DrawMenuSubtitle(Mania.Strings.MoveLeftAndRight);

        Menu.DrawMenuSoundBar(Audio.SfxVolume);

        // Controls
        Menu.DrawMenuBack();
    }
    #endregion
    #region UpdateVibrationMenu // void ()
    /// <summary>
    /// Update the vibration menu
    /// </summary>
    private static void UpdateVibrationMenu()
    {
        if (Main.Controller.DPadLeftWasPressed
            || Main.Controller.LStickLeftWasPressed)
        {
            if (Main.Controller.Vibration)
            {
                Audio.Play(Audio.Event.MenuMove);

                Main.Controller.Vibration = false;
            }

            menuTime = 0;
        }

        if (Main.Controller.DPadRightWasPressed
            || Main.Controller.LStickRightWasPressed)
        {
            if (!Main.Controller.Vibration)
            {
                Audio.Play(Audio.Event.MenuMove);

                Main.Controller.Vibration = true;
            }

            menuTime = 0;
        }

        if (Main.Controller.BWasPressed)
        {
            frontendMenu = FrontendMenu.Settings;

            Audio.Play(Audio.Event.MenuBack);
            menuTime = 0;
        }
    }
    #endregion
    #region DrawVibrationMenu // void ()
    /// <summary>
    /// Draw the vibration menu
    /// </summary>
    private static void DrawVibrationMenu()
    {
        // Background
        Menu.DrawMenuBackground();

        // Title
        Menu.DrawMenuTitle(Mania.Strings.Vibration);
        
        // Subtitle
        Menu.DrawMenuSubtitle(Mania.Strings.MoveLeftAndRight);

        Menu.DrawMenuVibration();

        // Controls
        Menu.DrawMenuBack();
    }
    #endregion
    #region UpdateSticksMenu // void ()
    /// <summary>
    /// Update the sticks menu
    /// </summary>
    private static void UpdateSticksMenu()
    {
        if (Main.Controller.DPadLeftWasPressed
            || Main.Controller.LStickLeftWasPressed)
        {
            if (Main.Controller.SwitchSticks)
            {
                Audio.Play(Audio.Event.MenuMove);

                Main.Controller.SwitchSticks = false;
            }

            menuTime = 0;
        }

        if (Main.Controller.DPadRightWasPressed
            || Main.Controller.LStickRightWasPressed)
        {
            if (!Main.Controller.SwitchSticks)
            {
                Audio.Play(Audio.Event.MenuMove);

                Main.Controller.SwitchSticks = true;
            }

            menuTime = 0;
        }

        if (Main.Controller.BWasPressed)
        {
            frontendMenu = FrontendMenu.Settings;

            Audio.Play(Audio.Event.MenuBack);
            menuTime = 0;
        }
    }
    #endregion
    #region DrawSticksMenu // void ()
    /// <summary>
    /// Draw the sticks menu
    /// </summary>
    private static void DrawSticksMenu()
    {
        // Background
        Menu.DrawMenuBackground();

        // Title
        Menu.DrawMenuTitle(Mania.Strings.SwitchControlSticks);
        
        // Subtitle
        Menu.DrawMenuSubtitle(Mania.Strings.MoveLeftAndRight);

        Menu.DrawMenuSwitchSticks();

        // Controls
        Menu.DrawMenuBack();
    }
    #endregion
    #region UpdateCameraMenu // void ()
    /// <summary>
    /// Update the camera menu
    /// </summary>
    private static void UpdateCameraMenu()
    {
        if (Main.Controller.DPadLeftWasPressed
            || Main.Controller.LStickLeftWasPressed)
        {
            if (Camera.SwitchRotateDirection)
            {
                Audio.Play(Audio.Event.MenuMove);

                Camera.SwitchRotateDirection = false;
            }

            menuTime = 0;
        }

        if (Main.Controller.DPadRightWasPressed
            || Main.Controller.LStickRightWasPressed)
        {
            if (!Camera.SwitchRotateDirection)
            {
                Audio.Play(Audio.Event.MenuMove);

                Camera.SwitchRotateDirection = true;
            }

            menuTime = 0;
        }

        if (Main.Controller.BWasPressed)
        {
            frontendMenu = FrontendMenu.Settings;

            Audio.Play(Audio.Event.MenuBack);
            menuTime = 0;
        }
    }
    #endregion
    #region DrawCameraMenu // void ()
    /// <summary>
    /// Draw the camera menu
    /// </summary>
    private static void DrawCameraMenu()
    {
        // Background
        Menu.DrawMenuBackground();

        // Title
        Menu.DrawMenuTitle(Mania.Strings.SwitchCameraDirection);
        
        // Subtitle
        Menu.DrawMenuSubtitle(Mania.Strings.MoveLeftAndRight);

        Menu.DrawMenuCamera();

        // Controls
        Menu.DrawMenuBack();
    }
    #endregion
    #region UpdateCreditsMenu // void ()
    /// <summary>
    /// Update the credits menu
    /// </summary>
    private static void UpdateCreditsMenu()
    {
        if (Main.Controller.BWasPressed)
        {
            frontendMenu = FrontendMenu.HelpAndOptions;

            Audio.Play(Audio.Event.MenuBack);
            menuTime = 0;
        }
    }
    #endregion
    #region DrawCreditsMenu // void ()
    /// <summary>
    /// Draw the credits menu
    /// </summary>
    private static void DrawCreditsMenu()
    {
        // Background
        Menu.DrawMenuBackground();

        // Title
        Menu.DrawMenuTitle(Mania.Strings.Credits);
        
        Menu.DrawMenuCredits();

        // Controls
        Menu.DrawMenuBack();
    }
    #endregion
    #region UpdateExitMenu // void ()
    /// <summary>
    /// Update the exit menu
    /// </summary>
    private static void UpdateExitMenu()
    {
        if (Main.Controller.DPadUpWasPressed
            || Main.Controller.LStickUpWasPressed)
        {
            exitMenuItem--;
            
            if (exitMenuItem < 0)
                exitMenuItem = 0;
            else
                Audio.Play(Audio.Event.MenuMove);

            menuTime = 0;
        }

        if (Main.Controller.DPadDownWasPressed
            || Main.Controller.LStickDownWasPressed)
        {
            exitMenuItem++;

            if (exitMenuItem > 1)
                exitMenuItem = 1;
            else
                Audio.Play(Audio.Event.MenuMove);

            menuTime = 0;
        }

        if (Main.Controller.AWasPressed)
        {
            switch (exitMenuItem)
            {
                case 0: // No
                    frontendMenu = FrontendMenu.Main;
                    break;

                case 1: // Yes
                    Main.ReturnToArcade = true;
                    Main.SaveSettings();
                    break;
            }

            Audio.Play(Audio.Event.MenuSelect);
            menuTime = 0;
        }

        if (Main.Controller.BWasPressed)
        {
            frontendMenu = FrontendMenu.Main;

            Audio.Play(Audio.Event.MenuBack);
            menuTime = 0;
        }
    }
    #endregion
    #region DrawExitMenu // void ()
    private static string[] exitMenuText = new string[] { Mania.Strings.No, Mania.Strings.Yes };
    /// <summary>
    /// Draw the exit menu
    /// </summary>
    private static void DrawExitMenu()
    {
        // Background
        Menu.DrawMenuBackground();

        // Boxes drawn last
        Menu.DrawMenuLines(2);

        // Title
        if (Main.CurrentLanguage == Main.Language.French)
            Menu.DrawString(Main.Miramonte40BoldFont, Mania.Strings.ExitToDashboard, Menu.MenuTitleX, Menu.MenuTitleY, 0.66405f, 0.703f, Menu.colTitle);
        else
            Menu.DrawMenuTitle(Mania.Strings.ExitToDashboard);
        
        // Subtitle
        Menu.DrawMenuSubtitle(Mania.Strings.SelectOptions);

        // Selected bar
        Menu.DrawMenuSelectedBar(exitMenuItem);

        // Icons
        Menu.DrawMenuIcons(exitMenuItem, 2);

        // Menu Text
        Menu.DrawMenuText(exitMenuItem, exitMenuText);

        // Controls
        Menu.DrawMenuBack();
        Menu.DrawMenuSelect();
    }
    #endregion
}

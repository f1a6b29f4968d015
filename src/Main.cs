/*
 * Serves as the game object: it sets up a full-screen 1920x1080 device with 4x multisampling and
 * one content manager per asset folder. It loads shared fonts and textures, calls each subsystem's
 * Load, and exposes all of these through static properties. Update runs a manual fixed step: real
 * elapsed time builds up, and Gamestate, vibration, audio and components advance in 1/60 s slices,
 * with the leftover fraction kept for interpolation. Draw hands off to Gamestate. Settings are
 * five integers serialized as XML into a storage container. LoadSettings and SaveSettings use a
 * connected device directly or ask the Guide to choose one, then run the same callback.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using Mania;

/// <summary>
/// This is the main type for your game
/// </summary>
public class Main : Microsoft.Xna.Framework.Game
{
    /// <summary>
    /// Picked in Initialize from the two-letter code of the current culture; any other language
    /// falls back to English.
    /// </summary>
    public enum Language
    {
        English,
        French,
        Italian,
        Spanish
    }
    
    // Devices
    private static GraphicsDeviceManager graphicsDeviceManager = null;
    /// <summary>
    /// Valid only once the device manager has created the device; reading it earlier has no device
    /// to return.
    /// </summary>
    public static GraphicsDevice GDevice {
        get
        {
            return graphicsDeviceManager.GraphicsDevice;
        }
    }
    
    // Controller
    private static Controller controller = new Controller();
    public static Controller Controller
    {
        get
        {
            return controller;
        }
    }
    
    // Loads
    private static ContentManager contentManagerFonts = null;
    public static ContentManager ContentManagerFonts
    {
        get
        {
            return contentManagerFonts;
        }
    }
    private static ContentManager contentManagerModels = null;
    public static ContentManager ContentManagerModels
    {
        get
        {
            return contentManagerModels;
        }
    }
    private static ContentManager contentManagerShaders = null;
    public static ContentManager ContentManagerShaders
    {
        get
        {
            return contentManagerShaders;
        }
    }
    private static ContentManager contentManagerUI = null;
    public static ContentManager ContentManagerUI
    {
        get
        {
            return contentManagerUI;
        }
    }
    
    // Fonts
    private static SpriteFont debugFont = null;
    public static SpriteFont DebugFont
    {
        get
        {
            return debugFont;
        }
    }
    private static SpriteFont miramonte20BoldFont = null;
    public static SpriteFont Miramonte20BoldFont
    {
        get
        {
            return miramonte20BoldFont;
        }
    }
    private static SpriteFont miramonte20RegularFont = null;
    public static SpriteFont Miramonte20RegularFont
    {
        get
        {
            return miramonte20RegularFont;
        }
    }
    private static SpriteFont miramonte40BoldFont = null;
    public static SpriteFont Miramonte40BoldFont
    {
        get
        {
            return miramonte40BoldFont;
        }
    }
    private static SpriteFont miramonte36BoldShadowFont = null;
    public static SpriteFont Miramonte36BoldShadowFont
    {
        get
        {
            return miramonte36BoldShadowFont;
        }
    }
    private static SpriteFont xBoxControllerFont = null;
    public static SpriteFont XBoxControllerFont
    {
        get
        {
            return xBoxControllerFont;
        }
    }
    
    // Sprite batches
    private static SpriteBatch spriteBatch = null;
    public static SpriteBatch SpriteBatch
    {
        get
        {
            return spriteBatch;
        }
    }
    private static Line3DBatch line3DBatch = null;
    public static Line3DBatch Line3DBatch
    {
        get
        {
            return line3DBatch;
        }
    }
    
    private static Texture2D white = null;
    public static Texture2D White
    {
        get
        {
            return white;
        }
    }
    
    /// <summary>
    /// Has a setter only. Once it is true, the next update step clears the screen to black and
    /// exits the game.
    /// </summary>
    private static bool returnToArcade = false;
    public static bool ReturnToArcade
    {
        set
        {
            returnToArcade = value;
        }
    }
    
    // Main
    private static float timeMultiplier = 1.0f;
    private static float timeSlice = 0.01666666666f; // 60fps
    public static float TimeSlice
    {
        get
        {
            return timeSlice;
        }
    }
    /// <summary>
    /// Unspent time carried from one frame to the next, always below one slice after Update
    /// finishes.
    /// </summary>
    private static float accumulator = 0;
    private static int fps = 0;
    private static int updates = 0;
    private static float displayInterpolate = 0;
    
    // Changes
    private static float lowVibration = 0.0f;
    public static float LowVibration
    {
        get
        {
            return lowVibration;
        }
        set
        {
            lowVibration = value;
        }
    }
    private static float highVibration = 0.0f;
    public static float HighVibration
    {
        get
        {
            return highVibration;
        }
        set
        {
            highVibration = value;
        }
    }
    private static StorageDevice storageDevice = null;
    public static StorageDevice StorageDevice
    {
        get
        {
            return storageDevice;
        }
        set
        {
            storageDevice = value;
        }
    }
    private static bool usingStorage = false;
    public static bool UsingStorage
    {
        get
        {
            return usingStorage;
        }
        set
        {
            usingStorage = value;
        }
    }
    private static Language currentLanguage = Language.English;
    public static Language CurrentLanguage
    {
        get
        {
            return currentLanguage;
        }
    }
    /// <summary>
    /// The ratio of the actual viewport to the preferred 1920x1080 back buffer, for example
    /// 1280/1920 ≈ 0.667 on a 1280x720 viewport. It stays 0 until Initialize has run.
    /// </summary>
    private static float displayScaleX = 0.0f;
    public static float DisplayScaleX
    {
        get
        {
            return displayScaleX;
        }
    }
    private static float displayScaleY = 0.0f;
    public static float DisplayScaleY
    {
        get
        {
            return displayScaleY;
        }
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public Main()
        : base()
    {
        graphicsDeviceManager = new GraphicsDeviceManager(this);
        graphicsDeviceManager.PreferMultiSampling = true;
        graphicsDeviceManager.SynchronizeWithVerticalRetrace = true;
        graphicsDeviceManager.PreferredDepthStencilFormat = DepthFormat.Depth24;
        graphicsDeviceManager.MinimumPixelShaderProfile = ShaderProfile.PS_2_0;
        graphicsDeviceManager.PreferredBackBufferWidth = 1920;
        graphicsDeviceManager.PreferredBackBufferHeight = 1080;
        // These are preferences; the real size is read back from the viewport in Initialize to
        // compute the display scales.
        graphicsDeviceManager.IsFullScreen = true;
        
        // Components
        Components.Add(new GamerServicesComponent(this));
        
        // Highscores
        Components.Add(new Highscores.HighscoreComponent(this, null, "Mania"));

        // Sign-outs of any player raise this event; the handler reacts only to the controlling
        // player.
        SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(GamerSignedOut);
        
        // Lets the device request be edited before creation to force the multisample settings.
        graphicsDeviceManager.PreparingDeviceSettings += new EventHandler<PreparingDeviceSettingsEventArgs>(PreparingDeviceSettings);
    }
    
    private void ResetDevice()
    {
        // Chooses the storage device once; the title's Start then loads the settings from it.
        Microsoft.Xna.Framework.GamerServices.Guide.BeginShowStorageDeviceSelector(delegate(IAsyncResult result)
        {
            // This callback runs asynchronously, so storageDevice can still be null after
            // Initialize returns. LoadSettings and SaveSettings check for that and show the
            // selector again.
            storageDevice = Microsoft.Xna.Framework.GamerServices.Guide.EndShowStorageDeviceSelector(result);
        }, null);
    }

    /// <summary>
    /// Allows the game to perform any initialization it needs to before starting to run.
    /// This is where it can query for any required services and load any non-graphic
    /// related content.  Calling base.Initialize will enumerate through any components
    /// and initialize them as well.
    /// </summary>
    protected override void Initialize()
    {
        ResetDevice();

        // Reset cameras
        Camera.Reset();

        // Load Content Managers
        contentManagerFonts = new ContentManager(Services);
        contentManagerFonts.RootDirectory = "Content\\Fonts";
        
        contentManagerModels = new ContentManager(Services);
        contentManagerModels.RootDirectory = "Content\\Models";
        
        contentManagerShaders = new ContentManager(Services);
        contentManagerShaders.RootDirectory = "Content\\Shaders";
        
        contentManagerUI = new ContentManager(Services);
        contentManagerUI.RootDirectory = "Content\\UI";
        
        // With variable timing, XNA calls Update once per frame, and the fixed 1/60 s stepping is
        // done by hand in Update.
        IsFixedTimeStep = false;
        
        // Language
        currentLanguage = Language.English;
        // Localized strings follow the full current culture, while the Language value only
        // separates Spanish, French and Italian. A German culture, for example, gets English.
        Mania.Strings.Culture = CultureInfo.CurrentCulture;
        if (CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "es")
        {
            currentLanguage = Language.Spanish;
        }
        else if (CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "fr")
        {
            currentLanguage = Language.French;
        }
        else if (CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "it")
        {
            currentLanguage = Language.Italian;
        }

        // The base call initializes the components and, with a device present, loads content; only
        // after that is the viewport read for the scale factors.
        base.Initialize();
        
        Viewport viewport = GDevice.Viewport;
        displayScaleX = (float)viewport.Width / graphicsDeviceManager.PreferredBackBufferWidth;
        displayScaleY = (float)viewport.Height / graphicsDeviceManager.PreferredBackBufferHeight;
    }
    
    public static void SetMainRenderTarget()
    {
        // Passing null sends rendering back to the back buffer.
        GDevice.SetRenderTarget(0, null);
    }

    /// <summary>
    /// LoadContent will be called once per game and is the place to load
    /// all of your content.
    /// </summary>
    protected override void LoadContent()
    {
        // Sprite Batches
        spriteBatch = new SpriteBatch(GDevice);
        line3DBatch = new Line3DBatch(GDevice);
        
        // Fonts
        debugFont = contentManagerFonts.Load<SpriteFont>("Lucida Console");
        miramonte20BoldFont = contentManagerFonts.Load<SpriteFont>("Miramonte20Bold");
        miramonte20RegularFont = contentManagerFonts.Load<SpriteFont>("Miramonte20Regular");
        miramonte36BoldShadowFont = contentManagerFonts.Load<SpriteFont>("Miramonte36BoldShadow");
        // Tightens this font's character spacing by three units after loading.
        miramonte36BoldShadowFont.Spacing = miramonte36BoldShadowFont.Spacing - 3;
        miramonte40BoldFont = contentManagerFonts.Load<SpriteFont>("Miramonte40Bold");
        xBoxControllerFont = contentManagerFonts.Load<SpriteFont>("xBoxControllerSpriteFont");

        // UI
        white = contentManagerUI.Load<Texture2D>("white");
        
        // Load Classes and Load Content
        Background.Load();
        Sky.Load();
        Well.Load();
        Splash.Load();
        Menu.Load();
        Cube.Load();
        Shapes.Load();
        Water.Load();
        Glass.Load();
        Combos.Load();
        HUD.Load();
        Bloom.Load();
        Audio.Load();
    }
    
    /// <summary>
    /// UnloadContent will be called once per game and is the place to unload
    /// all content.
    /// </summary>
    protected override void UnloadContent()
    {
        contentManagerFonts.Unload();
        contentManagerModels.Unload();
        contentManagerShaders.Unload();
        contentManagerUI.Unload();

        // Only the sprite batch is disposed here; the content managers release what they loaded
        // through Unload.
        spriteBatch.Dispose();
    }

    /// <summary>
    /// Allows the game to run logic such as updating the world,
    /// checking for collisions, gathering input, and playing audio.
    /// </summary>
    protected override void Update(GameTime gameTime)
    {
        // If a single frame takes longer than 0.5 s, it is treated as one slice. A 2 s stall
        // therefore gives a single step instead of 120 catch-up steps.
        float slice = (float)gameTime.ElapsedGameTime.TotalSeconds * timeMultiplier;
        if (slice > 0.5f)
        {
            slice = timeSlice;
        }
        accumulator += slice;
        updates = 0;
        // Runs as many whole slices as the accumulator holds. At 30 frames per second, 0.0333 s
        // gives two steps, and any remainder carries into the next frame.
        while (accumulator >= timeSlice)
        {
            Gamestate.Update();
            
            // Vibration
            if (controller.Vibration)
            {
                // Vibration is applied on every step, so the strengths set by game code take
                // effect at once and drop to zero whenever the option is off.
                GamePad.SetVibration(Controller.ControllingPlayer, lowVibration, highVibration);
            }
            else
            {
                GamePad.SetVibration(Controller.ControllingPlayer, 0.0f, 0.0f);
            }

            if (Bloom.IsEditorActive)
            {
                Bloom.UpdateParameters();
            }
            
            // Estimated from a single frame's elapsed time and snapped to 15, 30 or 60 when within
            // 2. For example, 0.0165 s gives 60.6, truncated to 60.
            fps = (int)(1.0f / (float)gameTime.ElapsedGameTime.TotalSeconds);
            if (fps >= 13 && fps <= 17)
            {
                fps = 15;
            }
            if (fps >= 28 && fps <= 32)
            {
                fps = 30;
            }
            if (fps >= 58 && fps <= 62)
            {
                fps = 60;
            }

            if (returnToArcade)
            {
                BeginDraw();
                GDevice.Clear(Color.Black);
                EndDraw();
                Exit();
            }
            
            Audio.Update();
            
            // Components such as gamer services and highscores advance once per step and get the
            // same gameTime each time.
            base.Update(gameTime);
            accumulator -= timeSlice;
            updates++;
        }
        // The fraction of a slice left over, from 0 up to but not including 1.
        displayInterpolate = accumulator / timeSlice;
    }

    /// <summary>
    /// This is called when the game should draw itself.
    /// </summary>
    protected override void Draw(GameTime gameTime)
    {
        // All scene and menu drawing goes through Gamestate; components draw after it, and the
        // bloom editor overlay goes on top.
        Gamestate.Draw();
        
        base.Draw(gameTime);

        // Editor
        if (Bloom.IsEditorActive)
        {
            Bloom.DrawParameters();
        }
    }
    
    // Storage
    public static void LoadSettings()
    {
        // Does nothing unless storage use has been turned on.
        if (usingStorage)
        {
            if (storageDevice != null && storageDevice.IsConnected)
            {
                // Passing null makes the callback skip EndShowStorageDeviceSelector and use the
                // device already chosen.
                LoadSettingsCallback(null);
            }
            else
            {
                Microsoft.Xna.Framework.GamerServices.Guide.BeginShowStorageDeviceSelector(new AsyncCallback(LoadSettingsCallback), null);
            }
        }
    }
    
    public static void SaveSettings()
    {
        if (usingStorage)
        {
            if (storageDevice != null && storageDevice.IsConnected)
            {
                SaveSettingsCallback(null);
            }
            else
            {
                Microsoft.Xna.Framework.GamerServices.Guide.BeginShowStorageDeviceSelector(new AsyncCallback(SaveSettingsCallback), null);
            }
        }
    }

    // XBox
    public static bool CanPurchaseContent()
    {
        bool ok = false;

        // Returns true only if the controlling player's gamer is signed in to Live and allowed to
        // buy content; otherwise it returns false.
        foreach (SignedInGamer signedInGamer in Gamer.SignedInGamers)
        {
            if (signedInGamer.PlayerIndex == Controller.ControllingPlayer)
            {
                if (signedInGamer.IsSignedInToLive)
                {
                    ok = signedInGamer.Privileges.AllowPurchaseContent;
                }
            }
        }

        return ok;
    }

    private void PreparingDeviceSettings(object sender, PreparingDeviceSettingsEventArgs e)
    {
        e.GraphicsDeviceInformation.PresentationParameters.MultiSampleQuality = 1;
        e.GraphicsDeviceInformation.PresentationParameters.MultiSampleType = MultiSampleType.FourSamples;
    }

    private void GamerSignedOut(object sender, SignedOutEventArgs e)
    {
        // Only the controlling player's sign-out sends the game back to the front end and resets
        // the in-game and front-end state.
        if (e.Gamer.PlayerIndex == Controller.ControllingPlayer)
        {
            Gamestate.NextGameState = Gamestate.GamestateMode.Frontend;
            InGame.Reset(true, true, true, true, false);
            Frontend.Reset(true);
        }
    }

    private static void LoadSettingsCallback(IAsyncResult result)
    {
        // A null result means the call came directly rather than from the selector, so the stored
        // device is kept.
        if (result != null && result.IsCompleted == true)
        {
            storageDevice = Microsoft.Xna.Framework.GamerServices.Guide.EndShowStorageDeviceSelector(result);
        }

        if (storageDevice != null && storageDevice.IsConnected)
        {
            using (StorageContainer container = storageDevice.OpenContainer("Mania"))
            {
                string filename = Path.Combine(container.Path, "settings2.xml");
                // If the file does not exist yet, every setting keeps its current value.
                if (File.Exists(filename))
                {
                    using (FileStream fs = File.Open(filename, FileMode.Open))
                    {
                        // The index order must match SaveSettingsCallback: 0 music, 1 effects
                        // (also used for menu volume), 2 vibration, 3 switched sticks, 4 camera
                        // direction. Any nonzero flag counts as true.
                        List<int> saveGame = new List<int>(5);
                        XmlSerializer serial = new XmlSerializer(typeof(List<int>));
                        saveGame = (List<int>)serial.Deserialize(fs);

                        // Options
                        Audio.MusicVolume = saveGame[0];
                        Audio.SfxVolume = saveGame[1];
                        Audio.DimSfxVolume();
                        Audio.MenuVolume = saveGame[1];
                        controller.Vibration = saveGame[2] != 0;
                        controller.SwitchSticks = saveGame[3] != 0;
                        Camera.SwitchRotateDirection = saveGame[4] != 0;
                    }
                }
            }
        }
    }

    private static void SaveSettingsCallback(IAsyncResult result)
    {
        if (result != null && result.IsCompleted == true)
        {
            storageDevice = Microsoft.Xna.Framework.GamerServices.Guide.EndShowStorageDeviceSelector(result);
        }

        if (storageDevice != null && storageDevice.IsConnected)
        {
            using (StorageContainer container = storageDevice.OpenContainer("Mania"))
            {
                string filename = Path.Combine(container.Path, "settings2.xml");
                // File.Create replaces any earlier settings file rather than appending to it.
                using (FileStream fs = File.Create(filename))
                {
                    // Written in the exact index order that LoadSettingsCallback reads back, with
                    // flags stored as 1 or 0.
                    List<int> saveGame = new List<int>(5);
                    
                    // Options
                    saveGame.Add(Audio.MusicVolume);
                    saveGame.Add(Audio.SfxVolume);
                    saveGame.Add(controller.Vibration ? 1 : 0);
                    saveGame.Add(Controller.SwitchSticks ? 1 : 0);
                    saveGame.Add(Camera.SwitchRotateDirection ? 1 : 0);

                    XmlSerializer xml = new XmlSerializer(typeof(List<int>));
                    xml.Serialize(fs, saveGame);
                }
            }
        }
    }
}

// Stand-in for XNA 3.1's game loop (Microsoft.Xna.Framework.Game and its components): the engine
// can't be had here. Run creates the device, initialises the game and then runs one frame per
// pad-script frame read from standard input, each with exactly 1/60 s elapsed.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public class GameTime
    {
        private TimeSpan elapsedGameTime;

        public GameTime(TimeSpan elapsedGameTime)
        {
            this.elapsedGameTime = elapsedGameTime;
        }

        public TimeSpan ElapsedGameTime { get { return elapsedGameTime; } }
    }

    public class GameServiceContainer : IServiceProvider
    {
        private Dictionary<Type, object> services = new Dictionary<Type, object>();

        public object GetService(Type serviceType)
        {
            object service;
            // No service can be added in this stub, so every type gives null, unlike XNA, where
            // AddService registers one.
            services.TryGetValue(serviceType, out service);
            return service;
        }
    }

    public class GameComponent
    {
        /// <summary>
        /// The game is ignored and not kept, unlike XNA, whose GameComponent keeps it in its Game
        /// property.
        /// </summary>
        public GameComponent(Game game)
        {
        }

        public virtual void Initialize() { }
        public virtual void Update(GameTime gameTime) { }
    }

    public class GameComponentCollection : List<GameComponent>
    {
    }

    public class Game : IDisposable
    {
        /// <summary>
        /// The fixed step of the stand-in's clock.
        /// </summary>
        private static readonly TimeSpan FrameTime = TimeSpan.FromSeconds(1.0 / 60.0);

        private GameComponentCollection components = new GameComponentCollection();
        private GameServiceContainer services = new GameServiceContainer();
        internal GraphicsDeviceManager graphicsDeviceManager;
        private bool started;
        private bool exiting;
        private int frame;

        public GameComponentCollection Components { get { return components; } }
        public GameServiceContainer Services { get { return services; } }
        /// <summary>
        /// The clock's step is fixed whatever this says, and it starts false, unlike XNA, where it
        /// starts true.
        /// </summary>
        public bool IsFixedTimeStep { get; set; }

        protected virtual void Initialize()
        {
            foreach (GameComponent component in components)
            {
                component.Initialize();
            }
            LoadContent();
        }

        protected virtual void LoadContent() { }
        protected virtual void UnloadContent() { }

        protected virtual void Update(GameTime gameTime)
        {
            // Every component is updated in list order, unlike XNA, which updates only enabled
            // ones, sorted by UpdateOrder.
            foreach (GameComponent component in components)
            {
                component.Update(gameTime);
            }
        }

        protected virtual void Draw(GameTime gameTime) { }
        protected virtual bool BeginDraw() { return true; }
        protected virtual void EndDraw() { }

        public void Exit()
        {
            exiting = true;
        }

        /// <summary>
        /// Runs the game on the pad script from standard input until Exit or the script's end.
        /// </summary>
        public void Run()
        {
            RunScript(Console.In);
            UnloadContent();
        }

        /// <summary>
        /// Starts the game on the first call, then runs one frame per script frame. Returns false
        /// once the game has exited.
        /// </summary>
        public bool RunScript(TextReader script)
        {
            if (!started)
            {
                started = true;
                graphicsDeviceManager.CreateDevice();
                Initialize();
            }
            foreach (PadInput input in PadScript.Read(script))
            {
                if (exiting)
                {
                    break;
                }
                RunFrame(input);
            }
            return !exiting;
        }

        private void RunFrame(PadInput input)
        {
            frame++;
            GamePad.Input = input;
            Gamer.SetSignedOut(input.SignOut);

            GameTime gameTime = new GameTime(FrameTime);
            Update(gameTime);
            if (BeginDraw())
            {
                Draw(gameTime);
                EndDraw();
            }
            graphicsDeviceManager.GraphicsDevice.PrintFrame(frame);
        }

        /// <summary>
        /// Nothing is disposed here, unlike XNA, which disposes the components and the graphics
        /// device.
        /// </summary>
        public void Dispose() { }
    }

    public class GraphicsDeviceInformation
    {
        private PresentationParameters presentationParameters = new PresentationParameters();

        public PresentationParameters PresentationParameters { get { return presentationParameters; } }
    }

    public class PreparingDeviceSettingsEventArgs : EventArgs
    {
        private GraphicsDeviceInformation information;

        public PreparingDeviceSettingsEventArgs(GraphicsDeviceInformation information)
        {
            this.information = information;
        }

        public GraphicsDeviceInformation GraphicsDeviceInformation { get { return information; } }
    }

    public class GraphicsDeviceManager
    {
        private Game game;
        private GraphicsDevice graphicsDevice;

        public GraphicsDeviceManager(Game game)
        {
            this.game = game;
            game.graphicsDeviceManager = this;
            PreferredBackBufferWidth = 800;
            PreferredBackBufferHeight = 600;
        }

        public event EventHandler<PreparingDeviceSettingsEventArgs> PreparingDeviceSettings;

        public GraphicsDevice GraphicsDevice { get { return graphicsDevice; } }
        public bool PreferMultiSampling { get; set; }
        public bool SynchronizeWithVerticalRetrace { get; set; }
        public DepthFormat PreferredDepthStencilFormat { get; set; }
        public ShaderProfile MinimumPixelShaderProfile { get; set; }
        public int PreferredBackBufferWidth { get; set; }
        public int PreferredBackBufferHeight { get; set; }
        public bool IsFullScreen { get; set; }

        internal void CreateDevice()
        {
            GraphicsDeviceInformation information = new GraphicsDeviceInformation();
            information.PresentationParameters.BackBufferWidth = PreferredBackBufferWidth;
            information.PresentationParameters.BackBufferHeight = PreferredBackBufferHeight;
            if (PreparingDeviceSettings != null)
            {
                PreparingDeviceSettings(this, new PreparingDeviceSettingsEventArgs(information));
            }
            graphicsDevice = new GraphicsDevice(information.PresentationParameters);
        }
    }
}

// Stand-in for XNA 3.1's content pipeline (Microsoft.Xna.Framework.Content): the game's art can't be
// had here, so Load returns a blank placeholder for each asset name, the same one until Unload. No
// content file is read.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        private IServiceProvider serviceProvider;
        private Dictionary<string, object> loaded = new Dictionary<string, object>();

        public ContentManager(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
        }

        public string RootDirectory { get; set; }

        public T Load<T>(string assetName)
        {
            object asset;
            if (!loaded.TryGetValue(assetName, out asset))
            {
                if (typeof(T) == typeof(Texture2D)) asset = new Texture2D(1, 1);
                else if (typeof(T) == typeof(Model)) asset = new Model();
                else if (typeof(T) == typeof(Effect)) asset = new Effect();
                else if (typeof(T) == typeof(SpriteFont)) asset = new SpriteFont();
                else throw new ContentLoadException("No placeholder for " + typeof(T).Name + " " + assetName);
                loaded.Add(assetName, asset);
            }
            return (T)asset;
        }

        public void Unload()
        {
            loaded.Clear();
        }
    }

    public class ContentLoadException : Exception
    {
        public ContentLoadException(string message) : base(message) { }
    }
}

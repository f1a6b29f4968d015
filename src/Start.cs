using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using System.IO.IsolatedStorage;

/// <summary>
/// Entry point class.
/// </summary>
internal static class Start
{
    /// <summary>
    /// Main entry point.
    /// </summary>
    static void Main(string[] args)
    {
        using (Main mania17Main = new Main())
        {
            mania17Main.Run();
			
			// Save settings
			Bloom.SaveSettings();
        }
    }
}

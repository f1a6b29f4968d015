/*
 * Shows two logos in turn, each growing slowly and fading in then out over a fixed time, then asks
 * the game state to move to the front end. Load must run before Draw so the textures exist. Update
 * advances the shared timer and switches logos, while Draw derives scale from that timer and alpha
 * from a fade value it carries between calls.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

/// <summary>
/// Splash
/// </summary>
public static class Splash
{
    // Constants
    private const float Duration = 7.0f;
    private const float MinSize = 1.0f;
    private const float MaxSize = 1.2f;
    /// <summary>
    /// Scale growth per second: 0.2 over 7 s, about 0.0286, so the scale reaches 1.2 as time
    /// reaches Duration.
    /// </summary>
    private const float Increment = (MaxSize - MinSize) / Duration;

    // Time the current logo has been shown
    private static float time;

    // Defines the logo textures
    private static Texture2D fenvabexLogo;
    private static Texture2D syvaRioLogo;
    private static Rectangle rectangle;

    /// <summary>
    /// Alpha from 0 to 255, stepped in Draw and kept between calls; reset to 0 when the second logo
    /// starts.
    /// </summary>
    private static float fade;
    /// <summary>
    /// 0 for the first logo, then 1; Update never advances it past 1.
    /// </summary>
    private static int currentLogo;
    private static float halfViewportWidth;
    private static float halfViewportHeight;
    private static Color colour;

    /// <summary>
    /// Load
    /// </summary>
    public static void Load()
    {
        // Only one set of assets needed.
        fenvabexLogo = Main.ContentManagerUI.Load<Texture2D>("FenvabexLogo");
        syvaRioLogo = Main.ContentManagerUI.Load<Texture2D>("SurfaceLogo");
    }

    /// <summary>
    /// Update
    /// </summary>
    public static void Update()
    {
        // time accumulates Main.TimeSlice once per Update and is compared against Duration.
        time += Main.TimeSlice;

        if (time > Duration)
        {
            // After the first logo, the timer and fade restart for the second; after the second,
            // the game state is switched to the front end.
            if (currentLogo == 0)
            {
                currentLogo++;
                time = 0.0f;
                fade = 0.0f;
            }
            else
            {
                Gamestate.NextGameState = Gamestate.GamestateMode.Frontend;
                Frontend.Reset(true);
            }
        }
    }

    /// <summary>
    /// Draw
    /// </summary>
    public static void Draw()
    {
        Texture2D logo;

        if (currentLogo == 0)
        {
            logo = fenvabexLogo;
        }
        else
        {
            logo = syvaRioLogo;
        }

        Main.GDevice.Clear(Color.Black);
        Main.SpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

        // At time 3.5 the scale is 1.1, so a 400 by 200 texture draws at 440 by 220, placed by
        // subtracting half its size from the viewport centre.
        float size = MinSize + (time * Increment);
        float rectangleWidth = logo.Width * size;
        float rectangleHeight = logo.Height * size;

        rectangle.X = (int)(halfViewportWidth - (rectangleWidth / 2));
        rectangle.Y = (int)(halfViewportHeight - (rectangleHeight / 2));
        rectangle.Width = (int)rectangleWidth;
        rectangle.Height = (int)rectangleHeight;

        // Fade rises until two seconds before Duration and then falls. It steps by 5 per Draw call
        // rather than per second, so it reaches 255 after 51 draws and its timing follows the draw
        // rate.
        if (time < (Duration - 2.0f))
        {
            fade += 5.0f;

            if (fade > 255.0f)
            {
                fade = 255.0f;
            }
        }
        else
        {
            fade -= 5.0f;

            if (fade < 0.0f)
            {
                fade = 0.0f;
            }
        }

        // Only the alpha of the white tint changes, so alpha blending fades the logo against the
        // black clear colour.
        colour.A = (byte)fade;
        Main.SpriteBatch.Draw(logo, rectangle, colour);
        Main.SpriteBatch.End();
    }

    /// <summary>
    /// Static construction.
    /// </summary>
    static Splash()
    {
        // The static constructor runs before Splash is first used, so Main.GDevice must exist by
        // then; the centre is read once, and later viewport changes do not affect it.
        Viewport viewport = Main.GDevice.Viewport;
        halfViewportWidth = (float)viewport.Width / 2;
        halfViewportHeight = (float)viewport.Height / 2;
        colour = Color.White;
    }
}

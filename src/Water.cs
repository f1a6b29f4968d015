using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// The water at the bottom of the well: a flat surface that mirrors the scene above it.
/// </summary>
public static class Water
{
    const int TextureWidth = 850;
    const int TextureHeight = 450;

    /// <summary>
    /// The surface lies where the glass walls start, and reaches them on every side.
    /// </summary>
    const float Height = -0.75f;
    const float HalfWidth = 3.6f;

    static Quad3DReflect quad3D;

    static Color clearColour = new Color(119, 161, 40);

    public static void Load()
    {
        Effect effect = Main.ContentManagerShaders.Load<Effect>("Water");

        // Seen from above, bottom left is nearest the viewer, so the surface faces up.
        quad3D = new Quad3DReflect(Main.GDevice, effect, TextureWidth, TextureHeight,
            new Vector3(-HalfWidth, Height, HalfWidth),
            new Vector3(HalfWidth, Height, HalfWidth),
            new Vector3(-HalfWidth, Height, -HalfWidth),
            new Vector3(HalfWidth, Height, -HalfWidth), 1,
            Quad3DReflect.Extra.None);
    }

    public static void Update()
    {
        quad3D.Update();
    }

    /// <summary>
    /// Draws the scene mirrored in the water, as Glass.DrawReflection does for the walls, less the
    /// glass.
    /// </summary>
    public static void DrawReflection()
    {
        quad3D.Begin(false, 0);

        Main.GDevice.Clear(clearColour);

        Well.Draw(false, true);
        Cube.Draw(true);
        Shapes.Draw(true);

        quad3D.End();
    }

    public static void Draw()
    {
        quad3D.Draw();
    }
}

/*
 * Loads the well-base model once and draws every mesh in it, picking a low or high shader
 * technique per call. Load must run before Draw. For each mesh, Draw recomputes the bone
 * transforms, then sets the world-view-projection, world and camera-position parameters on that
 * mesh's first effect before drawing it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

public static class Background {
    static Model model;
    static ModelMesh mesh;
    static Matrix[] transforms;

    // Parameters
    static EffectParameter worldViewProjParam;

    static Matrix world = Matrix.Identity;

    public static void Load() {
        model = Main.ContentManagerModels.Load<Model>("WellBase");

        mesh = model.Meshes[0];

        transforms = new Matrix[model.Bones.Count];
        model.CopyAbsoluteBoneTransformsTo(transforms);

        worldViewProjParam = mesh.Effects[0].Parameters["gf4x4WorldViewProj"];
    }

    public static void Draw(bool lowShader)
    {
        model.CopyAbsoluteBoneTransformsTo(transforms);

        for (int iMesh = 0; iMesh < model.Meshes.Count; ++iMesh) {
            ModelMesh m = model.Meshes[iMesh];

            if (lowShader) {
                m.Effects[0].CurrentTechnique = m.Effects[0].Techniques["BackgroundLow"];
            }
            else {
                m.Effects[0].CurrentTechnique = m.Effects[0].Techniques["BackgroundHigh"];
            }

            // The bone transform comes first, then the world matrix, then the camera, so each mesh
            // is placed in its bone's frame before being moved into view.
            m.Effects[0].Parameters["gf4x4WorldViewProj"].SetValue(transforms[m.ParentBone.Index] * world * Camera.ViewProjection);
            m.Effects[0].Parameters["gf4x4World"].SetValue(transforms[m.ParentBone.Index] * world);
            m.Effects[0].Parameters["gf3CamPos"].SetValue(Camera.InvView.Translation);

            m.Draw();
        }
    }
}

/*
 * Loads the sky model and draws its first mesh with the camera's view-projection. Depth writes are
 * off during the draw, so the sky leaves the depth buffer untouched and cannot hide later
 * geometry. Load must come before Draw.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

public static class Sky {
    static Model model;
    static ModelMesh mesh;
    static Matrix[] transforms;

    // Parameters
    static EffectParameter worldViewProjParam;

    static Matrix world = Matrix.Identity;

    public static void Load() {
        model = Main.ContentManagerModels.Load<Model>("Sky_Export");

        mesh = model.Meshes[0];

        transforms = new Matrix[model.Bones.Count];
        model.CopyAbsoluteBoneTransformsTo(transforms);

        worldViewProjParam = mesh.Effects[0].Parameters["gf4x4WorldViewProj"];
    }

    public static void Draw() {
        model.CopyAbsoluteBoneTransformsTo(transforms);

        worldViewProjParam.SetValue(transforms[mesh.ParentBone.Index] * world * Camera.ViewProjection);

        Main.GDevice.RenderState.DepthBufferWriteEnable = false;

        mesh.Draw();

        // Depth writing is set back to on, whatever it was before Draw.
        Main.GDevice.RenderState.DepthBufferWriteEnable = true;
    }
}

/*
 * Renders a two-mesh model whose first mesh is always drawn and whose second, the roof, is drawn
 * only on request. Load reads the bone transforms, raises the whole model one unit on Y, writes
 * the fixed world matrices into the shaders, and keeps the parameter handles. Draw then refreshes
 * only the camera-dependent view-projection and camera position, switching techniques between Low
 * and High. Load must run before Draw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public static class Well
{
    static Model model;

    static ModelMesh meshWell;
    static ModelMesh meshRoof;

    static Matrix[] transforms;
    static Matrix world = Matrix.Identity;

    static EffectParameter[] worldParamWell;
    static EffectParameter[] worldViewProjParamWell;
    static EffectParameter[] camPosParamWell;

    static EffectParameter worldParamRoof;
    static EffectParameter worldViewProjParamRoof;
    static EffectParameter camPosParamRoof;

    public static void Load()
    {
        model = Main.ContentManagerModels.Load<Model>("Well_Export");

        meshWell = model.Meshes[0];
        meshRoof = model.Meshes[1];

        // Absolute bone transforms place each mesh relative to the model root, so they are folded
        // into every world and world-view-projection matrix.
        transforms = new Matrix[model.Bones.Count];
        model.CopyAbsoluteBoneTransformsTo(transforms);

        // M42 is the Y translation in an XNA matrix, so this lifts the model by one unit.
        world.M42 = 1.0f;

        worldParamWell = new EffectParameter[meshWell.Effects.Count];
        worldViewProjParamWell = new EffectParameter[meshWell.Effects.Count];
        camPosParamWell = new EffectParameter[meshWell.Effects.Count];

        // The first mesh may have several effects, so handles are kept per effect. Its world
        // matrix is fixed, which is why it is written only here and never in Draw.
        for (int effect = 0; effect < meshWell.Effects.Count; effect++)
        {
            worldParamWell[effect] = meshWell.Effects[effect].Parameters["gf4x4World"];
            worldParamWell[effect].SetValue(transforms[meshWell.ParentBone.Index] * world);

            worldViewProjParamWell[effect] = meshWell.Effects[effect].Parameters["gf4x4WorldViewProj"];
            camPosParamWell[effect] = meshWell.Effects[effect].Parameters["gf3CamPos"];
        }

        // The roof uses only its first effect's parameters and technique.
        worldParamRoof = meshRoof.Effects[0].Parameters["gf4x4World"];
        worldParamRoof.SetValue(transforms[meshRoof.ParentBone.Index] * world);

        worldViewProjParamRoof = meshRoof.Effects[0].Parameters["gf4x4WorldViewProj"];
        camPosParamRoof = meshRoof.Effects[0].Parameters["gf3CamPos"];
    }

    public static void Draw(bool drawRoof, bool lowShader)
    {
        // Bone transforms are copied again on every draw, so world-view-projection uses the
        // model's current bones.
        model.CopyAbsoluteBoneTransformsTo(transforms);

        for (int effect = 0; effect < meshWell.Effects.Count; effect++)
        {
            if (lowShader)
            {
                meshWell.Effects[effect].CurrentTechnique = meshWell.Effects[effect].Techniques["Low"];
            }
            else
            {
                meshWell.Effects[effect].CurrentTechnique = meshWell.Effects[effect].Techniques["High"];
            }

            worldViewProjParamWell[effect].SetValue(transforms[meshWell.ParentBone.Index] * world * Camera.ViewProjection);
            camPosParamWell[effect].SetValue(Camera.InvView.Translation);
        }

        meshWell.Draw();

        if (drawRoof)
        {
            if (lowShader)
            {
                meshRoof.Effects[0].CurrentTechnique = meshRoof.Effects[0].Techniques["Low"];
            }
            else
            {
                meshRoof.Effects[0].CurrentTechnique = meshRoof.Effects[0].Techniques["High"];
            }

            worldViewProjParamRoof.SetValue(transforms[meshRoof.ParentBone.Index] * world * Camera.ViewProjection);
            camPosParamRoof.SetValue(Camera.InvView.Translation);

            meshRoof.Draw();
        }
    }
}

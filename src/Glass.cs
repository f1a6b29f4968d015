/*
 * Keeps four reflective wall quads around the well; each renders the scene into its own texture
 * and ripples when shapes come close. Load must run first, because it builds the quads and gathers
 * them in one list. Each frame, DrawReflection renders the scene into every quad's target. Update
 * advances the quads and adds ripples from shapes near a wall. Draw shows the quads, drawing the
 * farthest one first when in the frontend.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

public class GlassComparer : IComparer<Quad3DReflect> {
    /// <summary>
    /// Compares the squared distances from the camera in reverse, so the farther quad sorts first.
    /// For example, with squared distances 25 for q0 and 9 for q1, 9.CompareTo(25) is -1 and q0
    /// comes first. Squared lengths keep the same order without a square root.
    /// </summary>
    public int Compare(Quad3DReflect q0, Quad3DReflect q1) {
        Vector3 vDiff0, vDiff1;
        float fDist0, fDist1;

        vDiff0 = Camera.InvView.Translation - q0.Position;
        vDiff1 = Camera.InvView.Translation - q1.Position;

        fDist0 = vDiff0.LengthSquared();
        fDist1 = vDiff1.LengthSquared();

        return fDist1.CompareTo(fDist0);
    }
}

public static class Glass {
    const int TextureWidth = 850;
    const int TextureHeight = 450;

    const float Bottom = -0.75f;
    const float Top = 2.75f;

    static Effect effect;

    static Quad3DReflect quad3DFront;
    static Quad3DReflect quad3DBack;
    static Quad3DReflect quad3DLeft;
    static Quad3DReflect quad3DRight;

    static List<Quad3DReflect> quad3DReflectList;

    static GlassComparer comparer;

    static Color clearColour = new Color(119, 161, 40);

    public static void Load() {
        effect = Main.ContentManagerShaders.Load<Effect>("Glass");

        comparer = new GlassComparer();

        quad3DReflectList = new List<Quad3DReflect>();

        // Each wall has its own offset from the centre, so the four quads sit at slightly
        // different distances.
        float fOffset = 3.57f;

        quad3DFront = new Quad3DReflect(Main.GDevice, effect, TextureWidth, TextureHeight,
            new Vector3(-fOffset, Bottom, -fOffset),
            new Vector3(fOffset, Bottom, -fOffset),
            new Vector3(-fOffset, Top, -fOffset),
            new Vector3(fOffset, Top, -fOffset), 5,
            Quad3DReflect.Extra.Ripples);
        quad3DReflectList.Add(quad3DFront);

        fOffset = 3.58f;

        quad3DBack = new Quad3DReflect(Main.GDevice, effect, TextureWidth, TextureHeight,
            new Vector3(fOffset, Bottom, fOffset),
            new Vector3(-fOffset, Bottom, fOffset),
            new Vector3(fOffset, Top, fOffset),
            new Vector3(-fOffset, Top, fOffset), 5,
            Quad3DReflect.Extra.Ripples);
        quad3DReflectList.Add(quad3DBack);

        fOffset = 3.55f;

        quad3DLeft = new Quad3DReflect(Main.GDevice, effect, TextureWidth, TextureHeight,
            new Vector3(-fOffset, Bottom, fOffset),
            new Vector3(-fOffset, Bottom, -fOffset),
            new Vector3(-fOffset, Top, fOffset),
            new Vector3(-fOffset, Top, -fOffset), 5,
            Quad3DReflect.Extra.Ripples);
        quad3DReflectList.Add(quad3DLeft);

        fOffset = 3.6f;

        quad3DRight = new Quad3DReflect(Main.GDevice, effect, TextureWidth, TextureHeight,
            new Vector3(fOffset, Bottom, -fOffset),
            new Vector3(fOffset, Bottom, fOffset),
            new Vector3(fOffset, Top, -fOffset),
            new Vector3(fOffset, Top, fOffset), 5,
            Quad3DReflect.Extra.Ripples);
        quad3DReflectList.Add(quad3DRight);
    }

    public static void Reset() {
        quad3DLeft.Reset();
        quad3DRight.Reset();
        quad3DFront.Reset();
        quad3DBack.Reset();
    }

    public static void DrawReflection() {
        for (int i = 0; i < quad3DReflectList.Count; ++i) {
            // The flag is set only in the frontend, and only when the quad's standard normal
            // points along the camera's forward direction by a dot product above 0.2. It is passed
            // to Begin and also adds the background, drawn with the low shader, to that
            // reflection.
            bool bInFrontEnd = false;
            if (Gamestate.CurrentGameState == Gamestate.GamestateMode.Frontend) {
                if (Vector3.Dot(quad3DReflectList[i].NormalStandard, Camera.InvView.Forward) > 0.2f) {
                    bInFrontEnd = true;
                }
            }

            quad3DReflectList[i].Begin(bInFrontEnd, 0);

            // Each reflection target is cleared to the fixed colour before the scene is drawn into
            // it.
            Main.GDevice.Clear(clearColour);

            if (bInFrontEnd) {
                Background.Draw(true);
            }

            Well.Draw(false, true);
            Cube.Draw(true);
            Shapes.Draw(true);
            Water.Draw();

            quad3DReflectList[i].End();
        }
    }

    public static void Update() {
            const float MaxRippleHeight = 0.5f;
            float fDist = 0;

            quad3DLeft.Update();
            quad3DRight.Update();
            quad3DFront.Update();
            quad3DBack.Update();

            // Each used shape is measured along one axis against the wall it is matched to. A
            // ripple is added only when 0 < fDist < 0.5. For example, with the left wall at x =
            // -3.55, a shape at x = -3.3 gives 0.25 and ripples; at x = -3.0 it gives 0.55, so
            // there is no ripple and the stretch sound may play.
            foreach (Shape shape in Shapes.ShapeUsedList) {
              switch (shape.DirectionVal) {
            case Shape.Direction.PositiveX:
              fDist = shape.World.Translation.X - quad3DLeft.Position.X;
              if (fDist > 0 && fDist < MaxRippleHeight) {
                quad3DLeft.SetShapeRipple(16, 7, shape.ShapeType, fDist);
              }
              break;
            case Shape.Direction.NegativeX:
              fDist = quad3DRight.Position.X - shape.World.Translation.X;
              if (fDist > 0 && fDist < MaxRippleHeight) {
                quad3DRight.SetShapeRipple(16, 7, shape.ShapeType, fDist);
              }
              break;
            case Shape.Direction.PositiveZ:
              fDist = shape.World.Translation.Z - quad3DFront.Position.Z;
              if (fDist > 0 && fDist < MaxRippleHeight) {
                quad3DFront.SetShapeRipple(16, 7, shape.ShapeType, fDist);
              }
              break;
            case Shape.Direction.NegativeZ:
              fDist = quad3DBack.Position.Z - shape.World.Translation.Z;
              if (fDist > 0 && fDist < MaxRippleHeight) {
                quad3DBack.SetShapeRipple(16, 7, shape.ShapeType, fDist);
              }
              break;
            // Zeroing here keeps the previous shape's distance from reaching the sound check
            // below.
            default:
              fDist = 0;
              break;
              }

              // The stretch sound plays once per shape, when it gets past 0.5; PopDone stops
              // repeats. Directions with no wall have no distance.
              if (fDist > MaxRippleHeight && !shape.PopDone) {
                  Audio.Play(Audio.Event.GlassStretch);
                  shape.PopDone = true;
              }
            }
    }

    public static void Draw() {
        // The current cull mode is saved and restored at the end, so later draws keep whatever
        // mode was set before.
        CullMode cm = Main.GDevice.RenderState.CullMode;

        if (Gamestate.CurrentGameState == Gamestate.GamestateMode.Frontend) {
            // In the frontend, culling is off so walls can be seen from both sides, and the list
            // is re-sorted each call so the farthest quad draws first.
            Main.GDevice.RenderState.CullMode = CullMode.None;
            quad3DReflectList.Sort(comparer);
        }
        else {
            Main.GDevice.RenderState.CullMode = CullMode.CullClockwiseFace;
        }

        for (int i = 0; i < quad3DReflectList.Count; ++i) {
            quad3DReflectList[i].Draw();
        }

        Main.GDevice.RenderState.CullMode = cm;
    }
}

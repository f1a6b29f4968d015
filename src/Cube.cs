/*
 * Drives the player's cube each frame: it reads input in game, or picks random moves on the
 * frontend, turns these into per-axis rotation speeds in degrees per frame, and snaps each axis to
 * a multiple of 90 once its input is released. Update builds the world matrix from the two angles,
 * plays a brief scale pulse and rumble after Expand, triggers the move sounds through Audio, and
 * aims the arrow from the cube's left axis. Draw then renders the cube and the arrow with the
 * matrices and colour index Update left behind. Load must run before Draw, and Reset clears the
 * motion and pulse state.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

public static class Cube
{
    static Model model;
    static ModelMesh mesh;

    static EffectParameter worldParam;
    static EffectParameter worldViewProjParam;
    static EffectParameter colourLightParam;
    static EffectParameter colourDarkParam;
    static EffectParameter camPosParam;

    static Model modelArrow;
    static ModelMesh meshArrow;

    static EffectParameter worldParamArrow;
    static EffectParameter worldViewProjParamArrow;
    static EffectParameter colourLightParamArrow;
    static EffectParameter colourDarkParamArrow;
    static EffectParameter camPosParamArrow;

    /// <summary>
    /// Pulse state: expandUp covers the first half of the sine bump and expandDown the second; both
    /// false means no pulse is running.
    /// </summary>
    static bool expandUp = false;
    static bool expandDown = false;
    static float scaleCount = 0.0f;
    static float scale = 1.0f;
    /// <summary>
    /// Lets the one-shot whoosh play only once per push; it is re-armed only when both inputs are
    /// zero.
    /// </summary>
    static bool canPlaySound = true;

    /// <summary>
    /// Velocities are in degrees per frame and angles are kept in 0..360; x turns the cube forward
    /// and back, y turns it left and right.
    /// </summary>
    static float xAxisVelocity;
    static float yAxisVelocity;
    static float xAxisAngle;
    static float yAxisAngle;
    static bool snapped;

    static Matrix world;
    static Matrix worldArrow;
    static float vibrationTime;

    /// <summary>
    /// Speeds are in degrees per frame. The snap window in AngleSnap is 10 degrees wide, and the
    /// fastest damped speed is 7 * 0.95 = 6.65, so a turning axis cannot step over a window.
    /// </summary>
    const float MinRotateSpeed = 4.0f;
    const float MaxRotateSpeed = 7.0f;
    const float Damping = 0.95f;
    const float ExpandSpeed = 0.15f;
    const float ExpandSize = 0.05f;
    /// <summary>
    /// Compared against inputs already scaled by MaxRotateSpeed, so an analog deflection below 3 /
    /// 7, about 0.43, is ignored.
    /// </summary>
    const float DeadZone = 3.0f;
    
    public static Vector3[] coloursLight;
    public static Vector3[] coloursDark;
    static Vector3 arrowColourLight;
    static Vector3 arrowColourDark;
    static int currentColour;

    public static Matrix World { get { return world; } }
    public static int CurrentColour { get { return currentColour; } }
    public static bool Snapped { get { return snapped; } }

    /// <summary>
    /// The frontend autoplay counters start at different values, so the left-right move fires on
    /// the first call and the forward-back move 30 calls later. After that each fires every 60
    /// calls.
    /// </summary>
    static int frontendCubeForwardBackWait = 30;
    static int frontendCubeLeftRightWait = 0;
    static Random random = new Random();

    public static void Load()
    {
        // Cube
        model = Main.ContentManagerModels.Load<Model>("Cube");
        mesh = model.Meshes[0];

        worldParam = mesh.Effects[0].Parameters["gf4x4World"];
        worldViewProjParam = mesh.Effects[0].Parameters["gf4x4WorldViewProj"];
        colourLightParam = mesh.Effects[0].Parameters["gf3ColourLight"];
        colourDarkParam = mesh.Effects[0].Parameters["gf3ColourDark"];
        camPosParam = mesh.Effects[0].Parameters["gf3CamPos"];

        // Arrow
        modelArrow = Main.ContentManagerModels.Load<Model>("Arrow");
        meshArrow = modelArrow.Meshes[0];

        worldParamArrow = meshArrow.Effects[0].Parameters["gf4x4World"];
        worldViewProjParamArrow = meshArrow.Effects[0].Parameters["gf4x4WorldViewProj"];
        colourLightParamArrow = meshArrow.Effects[0].Parameters["gf3ColourLight"];
        colourDarkParamArrow = meshArrow.Effects[0].Parameters["gf3ColourDark"];
        camPosParamArrow = meshArrow.Effects[0].Parameters["gf3CamPos"];

        // Cube colours
        coloursLight = new Vector3[4]; coloursDark = new Vector3[4];

        // Channels are given as 0..255 and scaled into shader units with a gain. 1.2 / 255 pushes
        // bright channels past 1.0: blue's 237 becomes about 1.115.
        const float AlphaLight = 1.2f / 255.0f;
        const float AlphaDark = 1.4f / 255.0f;
        const float AlphaYellow = 0.9f / 255.0f;

        // [0] Blue
        coloursLight[0] = new Vector3(68.0f * AlphaLight, 133.0f * AlphaLight, 237.0f * AlphaLight);
        coloursDark[0] = new Vector3(3.0f * AlphaLight, 64.0f * AlphaLight, 147.0f * AlphaLight);

        // [1] Yellow
        coloursLight[1] = new Vector3(240.0f * AlphaYellow, 235.0f * AlphaYellow, 60.0f * AlphaYellow);
        coloursDark[1] = new Vector3(217.0f * AlphaYellow, 178.0f * AlphaYellow, 0.0f * AlphaYellow);

        // [2] Green
        coloursLight[2] = new Vector3(121.0f * AlphaLight, 213.0f * AlphaLight, 0.0f * AlphaLight);
        coloursDark[2] = new Vector3(78.0f * AlphaLight, 147.0f * AlphaLight, 4.0f * AlphaLight);

        // [3] Red
        coloursLight[3] = new Vector3(213.0f * AlphaLight, 39.0f * AlphaLight, 0.0f * AlphaLight);
        coloursDark[3] = new Vector3(121.0f * AlphaDark, 1.0f * AlphaDark, 1.0f * AlphaDark);

        // Arrow is the same for each colour
        arrowColourLight = new Vector3(0.95f, 0.95f, 0.95f);
        arrowColourDark = new Vector3(0.7f, 0.7f, 0.7f);
    }

    public static void Reset()
    {
        xAxisVelocity = 0.0f;
        yAxisVelocity = 0.0f;
        xAxisAngle = 0.0f;
        yAxisAngle = 0.0f;
        currentColour = 0;
        expandUp = false;
        expandDown = false;
        scaleCount = 0.0f;
        scale = 1.0f;
        vibrationTime = 0.0f;
    }

    /// <summary>
    /// Restarts the pulse from scale 1 even if one is running, and arms 0.5 of rumble time, which
    /// Update counts down by Main.TimeSlice.
    /// </summary>
    public static void Expand()
    {
        expandUp = true;
        expandDown = false;
        scaleCount = 0.0f;
        scale = 1.0f;

        vibrationTime = 0.5f;
    }

    /// <summary>
    /// Each shape type is matched to one cube axis, and the result is the cosine between the
    /// shape's up and that axis, from -1 to 1. An unmatched type returns 0. The frontend autoplay
    /// treats a value of -0.8 or below as aligned.
    /// </summary>
    public static float DotProductWithShape(Shape shape)
    {
        float returnValue = 0.0f;

        switch (shape.ShapeType)
        {
            case Shape.Type.Circle:
                returnValue = Vector3.Dot(shape.World.Up, World.Left);
                break;

            case Shape.Type.Cross:
                returnValue = Vector3.Dot(shape.World.Up, World.Forward);
                break;

            case Shape.Type.Pentagon:
                returnValue = Vector3.Dot(shape.World.Up, World.Up);
                break;

            case Shape.Type.Square:
                returnValue = Vector3.Dot(shape.World.Up, World.Down);
                break;

            case Shape.Type.Star:
                returnValue = Vector3.Dot(shape.World.Up, World.Backward);
                break;

            case Shape.Type.Triangle:
                returnValue = Vector3.Dot(shape.World.Up, World.Right);
                break;

            default:
                break;
        }

        return returnValue;
    }

    public static void Update()
    {
        bool snappedForwardOrBack = false;
        bool snappedLeftOrRight = false;

        float forwardBack = 0.0f;
        float leftRight = 0.0f;

        // Get from input
        if (Gamestate.CurrentGameState == Gamestate.GamestateMode.InGame)
        {
            forwardBack = GetForwardBack();
            leftRight = GetLeftRight();
            currentColour = GetColour();
        }

        // Get from simple AI
        if (Gamestate.CurrentGameState == Gamestate.GamestateMode.Frontend)
        {
            forwardBack = GetAutoForwardBack();
            leftRight = GetAutoLeftRight();
            currentColour = GetAutoColour();
        }

        UpdateVelocity(ref xAxisVelocity, forwardBack);
        UpdateAngle(ref xAxisAngle, xAxisVelocity);

        // Snapping is tried only on an axis whose input is released, so a held direction keeps
        // turning through the 90-degree marks.
        if (forwardBack == 0.0f)
        {
            snappedForwardOrBack = AngleSnap(ref xAxisVelocity, ref xAxisAngle);
        }

        UpdateVelocity(ref yAxisVelocity, leftRight);
        UpdateAngle(ref yAxisAngle, yAxisVelocity);

        if (leftRight == 0.0f)
        {
            snappedLeftOrRight = AngleSnap(ref yAxisVelocity, ref yAxisAngle);
        }

        // Snapped is true only when both axes landed on a multiple of 90 in this same frame.
        if (snappedForwardOrBack && snappedLeftOrRight)
        {
            snapped = true;
        }
        else
        {
            snapped = false;
        }

        // World - must be in x, then y order to snap properly
        world = Matrix.CreateRotationX(MathHelper.ToRadians(xAxisAngle));
        world *= Matrix.CreateRotationY(MathHelper.ToRadians(yAxisAngle));

        if (expandUp || expandDown)
        {
            // UP
            scaleCount += ExpandSpeed;
            // With ExpandSpeed 0.15 the sine peaks near 1.05 after about 11 frames. It turns
            // negative once scaleCount passes pi, around frame 21, which switches to expandDown.
            // It rises past 1 again after 2 pi, around frame 42, where the scale is pinned back to
            // 1 and the pulse ends.
            scale = 1.0f + (float)Math.Sin(scaleCount) * ExpandSize;

            if (scale < 1.0f)
            {
                expandUp = false;
                expandDown = true;
            }

            if (expandDown)
            {
                if (scale > 1.0f)
                {
                    scale = 1.0f;
                    expandDown = false;
                }
            }

            world *= Matrix.CreateScale(scale);

            // Vibration - do it here to stop repeated calls to check feedback event count
            vibrationTime -= Main.TimeSlice;

            if (vibrationTime < 0.0f)
            {
                vibrationTime = 0.0f;
            }

            // Rumble is cleared and reset here, so it is written only while a pulse runs. On the
            // frontend it stays at 0.
            Main.LowVibration = 0.0f;

            if (Gamestate.CurrentGameState != Gamestate.GamestateMode.Frontend)
            {
                if (vibrationTime > 0.0f)
                {
                    Main.LowVibration = 0.3f;
                }
            }
        }

        if ((leftRight == 0.0f) && (forwardBack == 0.0f))
        {
            canPlaySound = true;
        }

        if (canPlaySound)
        {
            if ((forwardBack != 0.0f) || (leftRight != 0.0f))
            {
                Audio.Play(Audio.Event.CubeMove);
                canPlaySound = false;
            }
        }

        // Audio.Play ignores the loop while its cue is held, so calling it every frame keeps one
        // loop going until both velocities reach exactly zero through a snap.
        if (Math.Abs(xAxisVelocity) > 0.0f || Math.Abs(yAxisVelocity) > 0.0f)
        {
            Audio.Play(Audio.Event.CubeMoveLoop);
        }
        else
        {
            Audio.Stop(Audio.Event.CubeMoveLoop);
        }

        // The arrow's orientation follows the cube's left axis, with Vector3.Down as the up hint.
        // It is then lifted to 1.1 units up from the origin.
        worldArrow = Matrix.CreateLookAt(Vector3.Zero, world.Left, Vector3.Down);
        worldArrow.Translation = Vector3.Up * 1.1f;
    }

    /// <summary>
    /// lowShader switches the technique of the cube effect only; the arrow keeps whatever technique
    /// its effect already has. Each mesh's parameters are set before its Draw call, because the
    /// draw uses the values current at that moment.
    /// </summary>
    public static void Draw(bool lowShader)
    {
        if (lowShader)
        {
            mesh.Effects[0].CurrentTechnique = mesh.Effects[0].Techniques["Low"];
        }
        else
        {
            mesh.Effects[0].CurrentTechnique = mesh.Effects[0].Techniques["High"];
        }

        worldParam.SetValue(world);
        worldViewProjParam.SetValue(world * Camera.ViewProjection);
        colourLightParam.SetValue(coloursLight[currentColour]);
        colourDarkParam.SetValue(coloursDark[currentColour]);
        camPosParam.SetValue(Camera.InvView.Translation);

        mesh.Draw();

        worldParamArrow.SetValue(worldArrow);
        worldViewProjParamArrow.SetValue(worldArrow * Camera.ViewProjection);
        colourLightParamArrow.SetValue(arrowColourLight);
        colourDarkParamArrow.SetValue(arrowColourDark);
        camPosParamArrow.SetValue(Camera.InvView.Translation);

        meshArrow.Draw();
    }

    /// <summary>
    /// Priority is D-pad up, then D-pad down, then the stick chosen by SwitchSticks. Full forward
    /// stick gives -7, which matches D-pad up. When the level is over and no shapes are in use, the
    /// result is zeroed so the cube settles.
    /// </summary>
    private static float GetForwardBack()
    {
        float returnValue;

        if (Main.Controller.DPadUpIsHeld)
        {
            returnValue = -MaxRotateSpeed;
        }
        else if (Main.Controller.DPadDownIsHeld)
        {
            returnValue = MaxRotateSpeed;
        }
        else if (Main.Controller.SwitchSticks)
        {
            returnValue = -MaxRotateSpeed * (Main.Controller.LookUp - Main.Controller.LookDown);
        }
        else
        {
            returnValue = -MaxRotateSpeed * (Main.Controller.Forward - Main.Controller.Backward);
        }

        if (InGame.LevelOver)
        {
            if (Shapes.ShapeUsedList.Count == 0)
            {
                returnValue = 0.0f;
            }
        }

        if (Math.Abs(returnValue) < DeadZone)
        {
            returnValue = 0.0f;
        }

        return returnValue;
    }

    /// <summary>
    /// Same priority and zeroing as GetForwardBack, but with no sign flip: right on the D-pad or
    /// stick gives +7.
    /// </summary>
    private static float GetLeftRight()
    {
        float returnValue;

        if (Main.Controller.DPadLeftIsHeld)
        {
            returnValue = -MaxRotateSpeed;
        }
        else if (Main.Controller.DPadRightIsHeld)
        {
            returnValue = MaxRotateSpeed;
        }
        else if (Main.Controller.SwitchSticks)
        {
            returnValue = MaxRotateSpeed * (Main.Controller.LookRight - Main.Controller.LookLeft);
        }
        else
        {
            returnValue = MaxRotateSpeed * (Main.Controller.Right - Main.Controller.Left);
        }

        if (InGame.LevelOver)
        {
            if (Shapes.ShapeUsedList.Count == 0)
            {
                returnValue = 0.0f;
            }
        }

        if (Math.Abs(returnValue) < DeadZone)
        {
            returnValue = 0.0f;
        }

        return returnValue;
    }

    /// <summary>
    /// Checked in order X, Y, A, B, so the first pressed button wins. The result indexes the colour
    /// arrays (0 blue, 1 yellow, 2 green, 3 red), and with no press the current colour is kept.
    /// </summary>
    private static int GetColour()
    {
        if (Main.Controller.XWasPressed)
        {
            return 0;
        }

        if (Main.Controller.YWasPressed)
        {
            return 1;
        }

        if (Main.Controller.AWasPressed)
        {
            return 2;
        }

        if (Main.Controller.BWasPressed)
        {
            return 3;
        }

        return currentColour;
    }

    /// <summary>
    /// Every 60 calls, while the first used shape is not yet aligned, this returns +1 or -1. Since
    /// NextDouble() * 2 lies in [0, 2), the check against 0.5 gives +1 about 75% of the time.
    /// UpdateVelocity lifts the value 1 to the 4-degree minimum, because 1 * 0.95 is below
    /// MinRotateSpeed.
    /// </summary>
    private static float GetAutoForwardBack()
    {
        float forwardBack = 0.0f;

        if (frontendCubeForwardBackWait == 0)
        {
            if (Shapes.ShapeUsedList.Count > 0)
            {
                if (DotProductWithShape(Shapes.ShapeUsedList[0]) > -0.8f)
                {

                    float value = (float)random.NextDouble() * 2.0f;

                    if (value > 0.5f)
                    {
                        forwardBack = 1.0f;
                    }
                    else
                    {
                        forwardBack = -1.0f;
                    }
                }
            }

            // Fudge to slow it down
            frontendCubeForwardBackWait = 60;
        }

        frontendCubeForwardBackWait--;

        return forwardBack;
    }

    /// <summary>
    /// Same timing and alignment check as GetAutoForwardBack. The cutoff of 1.5 gives +1 only about
    /// 25% of the time.
    /// </summary>
    private static float GetAutoLeftRight()
    {
        float leftRight = 0.0f;

        if (frontendCubeLeftRightWait == 0)
        {
            if (Shapes.ShapeUsedList.Count > 0)
            {
                if (DotProductWithShape(Shapes.ShapeUsedList[0]) > -0.8f)
                {
                    float value = (float)random.NextDouble() * 2.0f;

                    if (value > 1.5f)
                    {
                        leftRight = 1.0f;
                    }
                    else
                    {
                        leftRight = -1.0f;
                    }
                }
            }

            frontendCubeLeftRightWait = 60;
        }

        frontendCubeLeftRightWait--;

        return leftRight;
    }

    /// <summary>
    /// On the frontend the cube copies the colour of the first used shape, or keeps its own colour
    /// if no shape is in use.
    /// </summary>
    private static int GetAutoColour()
    {
        if (Shapes.ShapeUsedList.Count > 0)
        {
            return (Shapes.ShapeUsedList[0].CurrentColour);
        }

        return currentColour;
    }

    /// <summary>
    /// Input only raises the speed in its own direction, or reverses it: velocity 5 with input 7
    /// becomes 7, and velocity 5 with input -7 becomes -7. The speed is then damped and held at 4
    /// or more in magnitude, so a released axis keeps turning until AngleSnap zeroes it. A velocity
    /// of exactly zero stays zero.
    /// </summary>
    private static void UpdateVelocity(ref float velocity, float value)
    {
        if (value > 0.0f)
        {
            if (value > velocity)
            {
                velocity = value;
            }
        }
        else if (value < 0.0f)
        {
            if (value < velocity)
            {
                velocity = value;
            }
        }

        velocity = velocity * Damping;

        if (velocity > 0.0f && velocity < MinRotateSpeed)
        {
            velocity = MinRotateSpeed;
        }

        if (velocity < 0.0f && velocity > -MinRotateSpeed)
        {
            velocity = -MinRotateSpeed;
        }
    }

    /// <summary>
    /// A single wrap is enough, since the speed never exceeds 7 degrees per frame. For example, 358
    /// + 6.65 becomes 4.65.
    /// </summary>
    private static void UpdateAngle(ref float angle, float velocity)
    {
        angle = angle + velocity;

        if (angle > 360.0f)
        {
            angle = angle - 360.0f;
        }

        if (angle < 0.0f)
        {
            angle = angle + 360.0f;
        }
    }

    /// <summary>
    /// Each window is 5 degrees either side of 0, 90, 180 or 270; a hit sets the angle exactly and
    /// stops the axis. The 0 window also accepts exactly 360, which UpdateAngle leaves unwrapped.
    /// </summary>
    private static bool AngleSnap(ref float velocity, ref float angle)
    {
        bool returnBool = false;
        const float margin = 5.0f;

        if ((angle > 360.0f - margin && angle <= 360.0f) || (angle >= 0.0f && angle < margin))
        {
            angle = 0.0f;
            velocity = 0.0f;
            returnBool = true;
        }

        if ((angle > 90.0f - margin) && (angle < 90.0f + margin))
        {
            angle = 90.0f;
            velocity = 0.0f;
            returnBool = true;
        }

        if ((angle > 180.0f - margin) && (angle < 180.0f + margin))
        {
            angle = 180.0f;
            velocity = 0.0f;
            returnBool = true;
        }

        if ((angle > 270.0f - margin) && (angle < 270.0f + margin))
        {
            angle = 270.0f;
            velocity = 0.0f;
            returnBool = true;
        }

        return returnBool;
    }
}

/*
 * Moves one shape model along a single axis, shatters it on request and draws it with a custom
 * shader effect. Reset must run first: it binds the model's first mesh, caches that mesh's effect
 * parameters and places the shape on its axis. On each frame, Update advances the position and the
 * shatter timers, then Align derives alignedWorld. Draw uploads alignedWorld with the colour,
 * camera position and shatter time. For three of the types, Align gradually turns the shape toward
 * the cube's orientation once the shape is near the centre, facing the opposite way and matching
 * the cube's colour.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

public class Shape
{
    /// <summary>
    /// Distance from the origin, along the travel axis, at which Reset places the shape.
    /// </summary>
    const float StartDistance = 3.5f;
    const float translationRate = 1.0f;
    /// <summary>
    /// This is 540 degrees in radians (3π). Draw multiplies it by time, so a full shatter at
    /// duration 0.5 gives 1.5π, or 270 degrees.
    /// </summary>
    const float rotationRate = 540.0f * MathHelper.Pi / 180.0f;
    const float duration = 0.5f;
    /// <summary>
    /// Added to time on each shattering Update and not scaled by TimeSlice, so reaching duration
    /// takes 72 updates (0.5 / 0.007 ≈ 71.4).
    /// </summary>
    const float shatterSpeed = 0.007f;
    const float shatterMoveBackSpeed = -1.0f;
    public enum Type
    {
        Circle,
        Cross,
        Pentagon,
        Square,
        Star,
        Triangle
    }
    public enum Direction
    {
        PositiveX,
        NegativeX,
        PositiveZ,
        NegativeZ,
        PositiveY,
        NegativeY
    }

    Type type;
    Model model;
    ModelMesh mesh;
    Matrix[] transforms = new Matrix[5];
    EffectParameter worldParam;
    EffectParameter worldViewProjParam;
    EffectParameter colourLightParam;
    EffectParameter colourDarkParam;
    EffectParameter camPosParam;
    EffectParameter rotTransTimeParam;
    /// <summary>
    /// Update moves world, and Align rebuilds alignedWorld from it after every move.
    /// </summary>
    Matrix world;
    Matrix alignedWorld;
    Direction direction;
    float speed;
    int currentColour;
    bool shattering;
    float shatteringVibrationTime;
    bool popDone;
    float time;
    Vector3 rotTransTime;
    /// <summary>
    /// Blend factor from world's rotation to the cube's, from 0 to 1. Align only increases it, and
    /// only Reset sets it back to 0.
    /// </summary>
    float lerpAmount;

    public Type ShapeType
    {
        get { return type; }
    }
    public Matrix World
    {
        get { return world; }
    }
    public int CurrentColour
    {
        get { return currentColour; }
    }
    public bool Shattering
    {
        get { return shattering; }
    }
    public bool ShatteringFinished
    {
        // Exact equality works because Update clamps time to exactly duration.
        get { return time == duration; }
    }
    public float ShatteringVibrationTime
    {
        get { return shatteringVibrationTime; }
    }
    public bool PopDone
    {
        get { return popDone; }
       set { popDone = value; }
    }
    public Direction DirectionVal
    {
        get { return direction; }
    }

    public Shape()
    {
        rotTransTime.X = rotationRate;
        rotTransTime.Y = translationRate;
    }
    public void Reset(Type type, Model model, Direction direction, float speed, int colour)
    {
        this.type = type;
        this.model = model;
        mesh = model.Meshes[0];
        // The parameters are cached from the first effect of the first mesh, and Draw writes
        // through these references.
        worldParam = mesh.Effects[0].Parameters["gf4x4World"];
        worldViewProjParam = mesh.Effects[0].Parameters["gf4x4WorldViewProj"];
        colourLightParam = mesh.Effects[0].Parameters["gf3ColourLight"];
        colourDarkParam = mesh.Effects[0].Parameters["gf3ColourDark"];
        camPosParam = mesh.Effects[0].Parameters["gf3CamPos"];
        rotTransTimeParam = mesh.Effects[0].Parameters["gf3Rot_Trans_Time"];

        time = 0.0f;
        shattering = false;
        popDone = false;
        lerpAmount = 0.0f;
        currentColour = colour;
        this.direction = direction;
        this.speed = speed;
        // Each case puts the shape StartDistance from the origin on the side opposite its travel
        // direction, so Update's motion carries it inward. For example, PositiveX starts at x =
        // -3.5, and M41 grows on each Update.
        switch (direction)
        {
            case Direction.PositiveX:
                world = Matrix.CreateRotationX(MathHelper.ToRadians(90.0f)) * Matrix.CreateRotationY(MathHelper.ToRadians(90.0f));
                world.M41 = -StartDistance;
                break;
            case Direction.NegativeX:
                world = Matrix.CreateRotationX(MathHelper.ToRadians(90.0f)) * Matrix.CreateRotationY(MathHelper.ToRadians(-90.0f));
                world.M41 = StartDistance;
                break;
            case Direction.PositiveZ:
                world = Matrix.CreateRotationX(MathHelper.ToRadians(90.0f));
                world.M43 = -StartDistance;
                break;
            case Direction.NegativeZ:
                world = Matrix.CreateRotationX(MathHelper.ToRadians(-90.0f)) * Matrix.CreateRotationZ(MathHelper.ToRadians(180.0f));
                world.M43 = StartDistance;
                break;
        }
    }
    public void Shatter()
    {
        // With speed -1, the translation for PositiveX becomes -TimeSlice, so the shape moves back
        // toward where it started.
        speed = shatterMoveBackSpeed;
        shattering = true;
        // Update counts this down by TimeSlice and clamps it at 0.
        shatteringVibrationTime = 0.2f;
    }
    public void Update()
    {
        // The sign of speed together with direction picks which way the single axis component
        // moves.
        float translation = speed * Main.TimeSlice;
        switch (direction)
        {
            case Direction.PositiveX:
                world.M41 += translation;
                break;
            case Direction.NegativeX:
                world.M41 -= translation;
                break;
            case Direction.PositiveY:
                world.M42 += translation;
                break;
            case Direction.NegativeY:
                world.M42 -= translation;
                break;
            case Direction.PositiveZ:
                world.M43 += translation;
                break;
            case Direction.NegativeZ:
                world.M43 -= translation;
                break;
        }
        if (shattering)
        {
            time += shatterSpeed;
            if (time > duration)
                time = duration;
            shatteringVibrationTime -= Main.TimeSlice;
            if (shatteringVibrationTime < 0.0f)
                shatteringVibrationTime = 0.0f;
        }
        Align();
    }
    public void Draw(bool lowShader)
    {
        // The Low or High technique is chosen on every draw by the caller's flag.
        if (lowShader)
            mesh.Effects[0].CurrentTechnique = mesh.Effects[0].Techniques["Low"];
        else
            mesh.Effects[0].CurrentTechnique = mesh.Effects[0].Techniques["High"];
        model.CopyAbsoluteBoneTransformsTo(transforms);
        // alignedWorld is drawn, not world. For the aligning types alignedWorld holds the blended
        // rotation with world's translation, so Align must run in Update before Draw.
        worldParam.SetValue(transforms[mesh.ParentBone.Index] * alignedWorld);
        worldViewProjParam.SetValue(transforms[mesh.ParentBone.Index] * alignedWorld * Camera.ViewProjection);
        colourLightParam.SetValue(Cube.coloursLight[currentColour]);
        colourDarkParam.SetValue(Cube.coloursDark[currentColour]);
        camPosParam.SetValue(Camera.InvView.Translation);
        // These shader inputs scale with shatter time. At time 0.25 they are 0.75π rotation, 0.25
        // translation and 0.25 time, and all three are zero before Shatter.
        rotTransTime.X = rotationRate * time;
        rotTransTime.Y = translationRate * time;
        rotTransTime.Z = time;
        rotTransTimeParam.SetValue(rotTransTime);

        mesh.Draw();
    }
    void Align()
    {
        // Only these three types align, and every other type draws world unchanged.
        if (type == Type.Pentagon || type == Type.Star || type == Type.Triangle)
        {
            // Each type applies its own fixed rotation before the cube's world, which sets the
            // orientation the shape settles into.
            Matrix cubeMatrix = Cube.World;
            switch (type)
            {
                case Type.Pentagon:
                    cubeMatrix = Matrix.CreateRotationY(MathHelper.ToRadians(180.0f)) * Matrix.CreateRotationX(MathHelper.ToRadians(180.0f)) * Cube.World;
                    break;
                case Type.Star:
                    cubeMatrix = Matrix.CreateRotationX(MathHelper.ToRadians(-90.0f)) * Matrix.CreateRotationZ(MathHelper.ToRadians(-90.0f)) * Cube.World;
                    break;
                case Type.Triangle:
                    cubeMatrix = Matrix.CreateRotationZ(MathHelper.ToRadians(90.0f)) * Matrix.CreateRotationX(MathHelper.ToRadians(180.0f)) * Cube.World;
                    break;
            }
            // Both quaternions come from rotation-only parts. Translation is restored on
            // alignedWorld after the blend.
            Quaternion fromQ = Quaternion.CreateFromRotationMatrix(world);
            Quaternion toQ = Quaternion.CreateFromRotationMatrix(cubeMatrix);
            float dotProduct = 0.0f;
            // The cube axis that is compared differs by type. A dotProduct below -0.8 means
            // world.Up points opposite that axis, within about 37 degrees.
            switch (type)
            {
                case Type.Pentagon:
                    dotProduct = Vector3.Dot(world.Up, Cube.World.Up);
                    break;
                case Type.Star:
                    dotProduct = Vector3.Dot(world.Up, Cube.World.Backward);
                    break;
                case Type.Triangle:
                    dotProduct = Vector3.Dot(world.Up, Cube.World.Right);
                    break;
            }
            // Blending advances only while the shape is within one unit of the origin, opposes the
            // axis and shares the cube's current colour. Each qualifying Update adds 0.05, so 20
            // such updates reach full alignment, and when the test fails lerpAmount keeps its
            // value.
            if (world.Translation.Length() < 1.0f && dotProduct < -0.8f && currentColour == Cube.CurrentColour)
                lerpAmount += 0.05f;
            if (lerpAmount > 1.0f)
                lerpAmount = 1.0f;
            Quaternion q = Quaternion.Lerp(fromQ, toQ, lerpAmount);
            alignedWorld = Matrix.CreateFromQuaternion(q);
            alignedWorld.Translation = world.Translation;
        }
        else
        {
            alignedWorld = world;
        }
    }
}

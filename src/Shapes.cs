/*
 * Keeps a fixed pool of Shape objects and moves them between a free list and a used list as they
 * spawn and are cleared. Update spawns a random shape only when the previous one has been
 * resolved. It advances all active shapes, scores or shatters any that reach the centre, and
 * recycles them once they are done. Load must run before anything else to build the pool and load
 * the six models; Reset returns every pooled shape to the free list for a new run.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Mania;

public static class Shapes
{
    /// <summary>
    /// Size of the pool; each Shape is created once in Load and then reused.
    /// </summary>
    private const int MaxShapes = 8;

    static Model circleModel;
    static Model crossModel;
    static Model pentagonModel;
    static Model squareModel;
    static Model starModel;
    static Model triangleModel;

    /// <summary>
    /// The array owns the pooled objects, and each of them sits in exactly one of the two lists at
    /// a time.
    /// </summary>
    static Shape[] shapes;
    static List<Shape> shapeFreeList = new List<Shape>(MaxShapes);
    static List<Shape> shapeUsedList = new List<Shape>(MaxShapes);

    static Random random = new Random();
    /// <summary>
    /// Cleared on each spawn and set again only when a shape reaches the centre, so a new shape
    /// appears only after the current one is resolved.
    /// </summary>
    static bool canSpawnShape = true;

    public static List<Shape> ShapeUsedList
    {
        get { return shapeUsedList; }
    }

    /// <summary>
    /// Creates the pool and puts every shape on the free list; calling it twice would add a second
    /// set to the lists.
    /// </summary>
    public static void Load ()
    {
        circleModel = Main.ContentManagerModels.Load<Model>("Circle");
        crossModel = Main.ContentManagerModels.Load<Model>("Cross");
        pentagonModel = Main.ContentManagerModels.Load<Model>("Pentagon");
        squareModel = Main.ContentManagerModels.Load<Model>("Square");
        starModel = Main.ContentManagerModels.Load<Model>("Star");
        triangleModel = Main.ContentManagerModels.Load<Model>("Triangle");

        shapes = new Shape[MaxShapes];

        for (int i = 0; i < MaxShapes; i++)
        {
            shapes[i] = new Shape();

            shapeFreeList.Add(shapes[i]);
        }
    }

    /// <summary>
    /// Both lists are rebuilt from the array, so shapes still moving or shattering are dropped and
    /// the pool returns to its starting order.
    /// </summary>
    public static void Reset()
    {
        shapeUsedList.Clear();
        shapeFreeList.Clear();

        for (int i = 0; i < MaxShapes; i++)
        {
            shapeFreeList.Add(shapes[i]);
        }

        canSpawnShape = true;
    }

    public static void Update ()
    {
        float gameSpeed = InGame.CurrentSpeed; 

        // Spawning happens in the frontend, or in game while the level is still running.
        if (canSpawnShape && ((Gamestate.CurrentGameState == Gamestate.GamestateMode.InGame && !InGame.LevelOver) || 
            Gamestate.CurrentGameState == Gamestate.GamestateMode.Frontend))
        {
            canSpawnShape = false;

            // NextDouble is below 1, so the casts give a shape 0 to 5, a direction 0 to 3 and a
            // colour 0 to 3.
            float shapeRand = (float)random.NextDouble() * 6;
            float directionRand = (float)random.NextDouble() * 4;
            Shape.Direction direction = (Shape.Direction)(int)directionRand;
            int colour = (int)((float)random.NextDouble() * 4);

            switch ((int)shapeRand)
            {
                case 0: AddShape(Shape.Type.Circle, circleModel, direction, gameSpeed, colour); break;
                case 1: AddShape(Shape.Type.Cross, crossModel, direction, gameSpeed, colour); break;
                case 2: AddShape(Shape.Type.Pentagon, pentagonModel, direction, gameSpeed, colour); break;
                case 3: AddShape(Shape.Type.Square, squareModel, direction, gameSpeed, colour); break;
                case 4: AddShape(Shape.Type.Star, starModel, direction, gameSpeed, colour); break;
                case 5: AddShape(Shape.Type.Triangle, triangleModel, direction, gameSpeed, colour); break;
            }
        }

        // Cleared every frame and raised below only while a shattering shape still has vibration
        // time, so vibration stops on its own.
        Main.HighVibration = 0;

        for (int i = 0; i < shapeUsedList.Count; i++)
        {
            Shape shape = shapeUsedList[i];

            shape.Update();

            // Within 0.5 of the origin counts as arrival; the shattering check stops a broken
            // shape from being judged again.
            if (shape.World.Translation.Length() < 0.5f && !shape.Shattering)
            {
                // A good result removes the shape at once, while a bad one leaves it in the list
                // to play its shatter.
                if (HUD.UpdateScore(shape))
                {
                    Cube.Expand();
                    Audio.Play(Audio.Event.CubeGood);
                    Combos.IncreaseCount(shape.World.Translation + shape.World.Down * 0.5f);
                    canSpawnShape = true;

                    RemoveShape(shape);
                    // The list has shrunk, so the next shape now sits at this index.
                    i--;
                }
                else
                {
                    shape.Shatter();
                    Audio.Play(Audio.Event.CubeBad);
                    Combos.ResetCount();
                    canSpawnShape = true;
                }
            }

            // A shattering shape is only recycled once ShatteringFinished reports true, and the
            // index steps back because the list shrank.
            if (shape.Shattering)
            {
                if (Gamestate.CurrentGameState != Gamestate.GamestateMode.Frontend && 
                    shape.ShatteringVibrationTime > 0) 
                {
                    Main.HighVibration = 1; 
                }

                if (shape.ShatteringFinished)
                {
                    RemoveShape(shape);
                    i--;
                }
            }
        }
    }

    /// <summary>
    /// Alpha blending is switched on for all shapes and off again afterwards, so later drawing is
    /// not blended.
    /// </summary>
    public static void Draw (bool lowShader)
    {
        Main.GDevice.RenderState.AlphaBlendEnable = true;

        foreach (Shape shape in shapeUsedList)
        {
            shape.Draw(lowShader);
        }

        Main.GDevice.RenderState.AlphaBlendEnable = false;
    }

    /// <summary>
    /// Takes the first free shape, moves it to the used list and reinitialises it; the free list
    /// must not be empty.
    /// </summary>
    private static void AddShape (Shape.Type type, Model model, Shape.Direction direction, float speed, int colour)
    {
        Shape shape = shapeFreeList[0];
        shapeFreeList.Remove(shape);
        shapeUsedList.Add(shape);

        shape.Reset(type, model, direction, speed, colour);
    }

    private static void RemoveShape(Shape shape)
    {
        shapeUsedList.Remove(shape);
        shapeFreeList.Add(shape);
    }
}

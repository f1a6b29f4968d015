using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

// The game is made of static classes: the tests share one started game and run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One game, started as Start.Main starts it, played through the stand-in's pad script.
/// </summary>
static class Harness
{
    public static readonly string Folder = Path.Combine(Path.GetTempPath(), "mania-tests-" + Environment.ProcessId);
    public static readonly string Storage = Path.Combine(Folder, "storage");

    static Main main;
    static string startOutput;

    /// <summary>
    /// What the stand-in printed from the start up to the title.
    /// </summary>
    public static string StartOutput
    {
        get
        {
            Started();
            return startOutput;
        }
    }

    /// <summary>
    /// The line the stand-in printed last: what the screen shows now.
    /// </summary>
    public static string Screen { get; private set; }

    static void Started()
    {
        if (main == null)
        {
            Directory.CreateDirectory(Folder);
            Directory.SetCurrentDirectory(Folder);
            Environment.SetEnvironmentVariable("XNA_STORAGE", Storage);
            Start(new Main());
            startOutput = Play("850");
        }
    }

    /// <summary>
    /// Starts a new game in place of the shared one.
    /// </summary>
    public static void Start(Main game)
    {
        main = game;
        Screen = "";
    }

    /// <summary>
    /// Runs a pad script and returns what the stand-in printed.
    /// </summary>
    public static string Play(string script)
    {
        Started();
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            main.RunScript(new StringReader(script));
        }
        finally
        {
            Console.SetOut(console);
        }
        foreach (string line in output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries))
        {
            Screen = line;
        }
        return output.ToString();
    }

    /// <summary>
    /// Plays with the pad left alone until the condition holds, at most the given frames.
    /// </summary>
    public static bool Until(Func<bool> condition, int frames)
    {
        for (int i = 0; i < frames && !condition(); i++)
        {
            Play("1");
        }
        return condition();
    }

    /// <summary>
    /// Presses and releases an input.
    /// </summary>
    public static string Tap(string input)
    {
        return Play("2 " + input + "\n2");
    }

    /// <summary>
    /// Back to the title, as the game does when the gamer signs out, then the script.
    /// </summary>
    public static string Title(string script)
    {
        Started();
        Gamestate.NextGameState = Gamestate.GamestateMode.Frontend;
        Frontend.Reset(true);
        Play("2");
        return Play(script);
    }

    /// <summary>
    /// Start on the title, then the script in the main menu.
    /// </summary>
    public static string MainMenu(string script)
    {
        return Title("2 Start\n2\n" + script);
    }

    /// <summary>
    /// Play game > Arcade, through the banner into play.
    /// </summary>
    public static string Arcade()
    {
        return MainMenu("2 A\n2\n2 A\n305");
    }

    /// <summary>
    /// Play game > Endurance, through the banner into play.
    /// </summary>
    public static string Endurance()
    {
        return MainMenu("2 A\n2\n2 DPadDown\n2\n2 A\n305");
    }

    /// <summary>
    /// Runs the test's body in the full version; the stand-in's trial comes back after.
    /// </summary>
    public static void FullVersion(Action body)
    {
        Guide.SimulateTrialMode = false;
        try
        {
            body();
        }
        finally
        {
            Guide.SimulateTrialMode = true;
        }
    }
}

/// <summary>
/// Plays like a player: reads the coming shape, picks its colour with X, Y, A or B and turns the
/// cube with the d-pad until the shape's face is toward it.
/// </summary>
static class Player
{
    static readonly string[] ColourButtons = { "X", "Y", "A", "B" };
    static readonly string[] Turns = { "DPadRight", "DPadLeft", "DPadUp", "DPadDown" };

    /// <summary>
    /// The cube's face that takes each shape.
    /// </summary>
    static Vector3 Face(Matrix cube, Shape.Type type)
    {
        switch (type)
        {
            case Shape.Type.Circle: return cube.Left;
            case Shape.Type.Cross: return cube.Forward;
            case Shape.Type.Pentagon: return cube.Up;
            case Shape.Type.Square: return cube.Down;
            case Shape.Type.Star: return cube.Backward;
            default: return cube.Right;
        }
    }

    /// <summary>
    /// The cube after a quarter turn: right and left turn about Y after the tilt, up and down
    /// tilt about X first.
    /// </summary>
    static Matrix Turned(Matrix cube, int turn)
    {
        float quarter = MathHelper.ToRadians(90.0f);
        switch (turn)
        {
            case 0: return cube * Matrix.CreateRotationY(quarter);
            case 1: return cube * Matrix.CreateRotationY(-quarter);
            case 2: return Matrix.CreateRotationX(-quarter) * cube;
            default: return Matrix.CreateRotationX(quarter) * cube;
        }
    }

    /// <summary>
    /// The first turn of the shortest way to a match, or -1 when none is needed.
    /// </summary>
    static int FirstTurn(Shape shape)
    {
        List<KeyValuePair<Matrix, int>> ways = new List<KeyValuePair<Matrix, int>>();
        ways.Add(new KeyValuePair<Matrix, int>(Cube.World, -1));
        for (int depth = 0; depth <= 4; depth++)
        {
            List<KeyValuePair<Matrix, int>> next = new List<KeyValuePair<Matrix, int>>();
            foreach (KeyValuePair<Matrix, int> way in ways)
            {
                if (Vector3.Dot(shape.World.Up, Face(way.Key, shape.ShapeType)) < -0.8f)
                {
                    return way.Value;
                }
                for (int turn = 0; turn < 4; turn++)
                {
                    next.Add(new KeyValuePair<Matrix, int>(Turned(way.Key, turn), way.Value < 0 ? turn : way.Value));
                }
            }
            ways = next;
        }
        return 0;
    }

    /// <summary>
    /// The shape that comes next, or null.
    /// </summary>
    public static Shape Coming()
    {
        foreach (Shape shape in Shapes.ShapeUsedList)
        {
            if (!shape.Shattering)
            {
                return shape;
            }
        }
        return null;
    }

    /// <summary>
    /// One frame of play; with match false it picks a wrong colour instead.
    /// </summary>
    public static string Frame(bool match)
    {
        string input = "";
        Shape shape = Coming();
        if (shape != null && Cube.Snapped)
        {
            int colour = match ? shape.CurrentColour : (shape.CurrentColour + 1) % 4;
            if (Cube.CurrentColour != colour)
            {
                input = ColourButtons[colour];
            }
            else if (match)
            {
                int turn = FirstTurn(shape);
                if (turn >= 0)
                {
                    input = Turns[turn];
                }
            }
        }
        return Harness.Play("1 " + input);
    }

    /// <summary>
    /// Plays until the condition holds, at most the given frames; returns whether it held.
    /// </summary>
    public static bool Until(Func<bool> condition, int frames, bool match)
    {
        for (int i = 0; i < frames; i++)
        {
            if (condition())
            {
                return true;
            }
            Frame(match);
        }
        return condition();
    }
}

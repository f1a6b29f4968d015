// Stand-in for XNA 3.1's gamepad (Microsoft.Xna.Framework.Input): a device that can't be had here.
// Player one's pad is connected and follows the pad script; players two to four are not connected.
// A script step is "<frames> [input ...]": it holds the named inputs for that many frames and then
// releases them. Blank lines and everything from '#' on are skipped.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// Each frame's PadInput turns a set of held input names into a GamePadState, and GamePad
    /// serves the latest one that was set through its Input property. SetVibration stores the motor
    /// speeds only while that state reports the pad as connected.
    /// </summary>
    public enum ButtonState { Released, Pressed }

    public enum Keys { A, B, M, N, P, X, Y, Up, Down, Left, Right, Space }

    public struct KeyboardState
    {
        /// <summary>
        /// No key is ever down here, whereas XNA reports the real keyboard.
        /// </summary>
        public bool IsKeyDown(Keys key) { return false; }
        public bool IsKeyUp(Keys key) { return true; }
    }

    public struct GamePadButtons
    {
        public ButtonState A, B, X, Y, LeftShoulder, RightShoulder, Start, Back, LeftStick, RightStick;
    }

    public struct GamePadDPad
    {
        public ButtonState Up, Down, Left, Right;
    }

    public struct GamePadThumbSticks
    {
        public Vector2 Left, Right;
    }

    public struct GamePadTriggers
    {
        public float Left, Right;
    }

    public struct GamePadState
    {
        public bool IsConnected;
        public GamePadButtons Buttons;
        public GamePadDPad DPad;
        public GamePadThumbSticks ThumbSticks;
        public GamePadTriggers Triggers;
    }

    /// <summary>
    /// What player one's pad holds during one frame.
    /// </summary>
    public class PadInput
    {
        public static readonly string[] Names = {
            "A", "B", "X", "Y", "LB", "RB", "Start", "Back", "DPadUp", "DPadDown", "DPadLeft", "DPadRight",
            "LStickUp", "LStickDown", "LStickLeft", "LStickRight", "LTrigger", "RTrigger", "LClick", "RClick",
            "RStickUp", "RStickDown", "RStickLeft", "RStickRight", "Unplug", "SignOut" };

        private HashSet<string> held;

        public PadInput(IEnumerable<string> inputs)
        {
            held = new HashSet<string>(inputs);
            foreach (string input in held)
            {
                if (Array.IndexOf(Names, input) < 0)
                {
                    throw new FormatException("Unknown pad input '" + input + "'");
                }
            }
        }

        public bool Unplugged { get { return held.Contains("Unplug"); } }
        public bool SignOut { get { return held.Contains("SignOut"); } }

        internal GamePadState ToState()
        {
            GamePadState state = new GamePadState();
            state.IsConnected = !Unplugged;
            state.Buttons.A = Button("A");
            state.Buttons.B = Button("B");
            state.Buttons.X = Button("X");
            state.Buttons.Y = Button("Y");
            state.Buttons.LeftShoulder = Button("LB");
            state.Buttons.RightShoulder = Button("RB");
            state.Buttons.Start = Button("Start");
            state.Buttons.Back = Button("Back");
            state.Buttons.LeftStick = Button("LClick");
            state.Buttons.RightStick = Button("RClick");
            state.DPad.Up = Button("DPadUp");
            state.DPad.Down = Button("DPadDown");
            state.DPad.Left = Button("DPadLeft");
            state.DPad.Right = Button("DPadRight");
            state.ThumbSticks.Left = new Vector2(Axis("LStickRight", "LStickLeft"), Axis("LStickUp", "LStickDown"));
            state.ThumbSticks.Right = new Vector2(Axis("RStickRight", "RStickLeft"), Axis("RStickUp", "RStickDown"));
            state.Triggers.Left = held.Contains("LTrigger") ? 1.0f : 0.0f;
            state.Triggers.Right = held.Contains("RTrigger") ? 1.0f : 0.0f;
            return state;
        }

        private ButtonState Button(string name)
        {
            return held.Contains(name) ? ButtonState.Pressed : ButtonState.Released;
        }

        private float Axis(string positive, string negative)
        {
            // Sticks only reach -1, 0 or 1 on each axis, and triggers only 0 or 1, whereas a real
            // pad gives any value in between. Holding both directions of an axis gives 0.
            return (held.Contains(positive) ? 1.0f : 0.0f) - (held.Contains(negative) ? 1.0f : 0.0f);
        }
    }

    public static class PadScript
    {
        /// <summary>
        /// Yields one PadInput a frame.
        /// </summary>
        public static IEnumerable<PadInput> Read(TextReader reader)
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                int comment = line.IndexOf('#');
                if (comment >= 0)
                {
                    line = line.Substring(0, comment);
                }
                string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }
                int frames = int.Parse(words[0]);
                PadInput input = new PadInput(new ArraySegment<string>(words, 1, words.Length - 1));
                for (int i = 0; i < frames; i++)
                {
                    yield return input;
                }
            }
        }
    }

    public static class GamePad
    {
        private static PadInput input = new PadInput(new string[0]);
        private static float leftMotor;
        private static float rightMotor;

        internal static PadInput Input { set { input = value; } }

        /// <summary>
        /// Player one's motor speeds, as last set.
        /// </summary>
        public static float LeftMotorSpeed { get { return leftMotor; } }
        public static float RightMotorSpeed { get { return rightMotor; } }

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            if (playerIndex != PlayerIndex.One)
            {
                return new GamePadState();
            }
            return input.ToState();
        }

        public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            if (!GetState(playerIndex).IsConnected)
            {
                return false;
            }
            GamePad.leftMotor = leftMotor;
            GamePad.rightMotor = rightMotor;
            return true;
        }
    }
}

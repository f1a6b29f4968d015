/*
 * Turns one gamepad or keyboard input into per-frame press and hold flags with typematic repeat. A
 * Button is built for one ButtonType. Each frame the caller passes the previous and current device
 * state to UpdateGamePad or UpdateKeyboard. These reduce that type's input to two booleans, "was
 * up before" and "is down now", and pass them to UpdateStates. UpdateStates holds the only timing
 * state, heldTime, and uses it to set WasPressed on the first down frame and again at repeat
 * intervals; IsHeld mirrors the current down state.
 */
using Microsoft.Xna.Framework.Input;

public class Button
{
    /// <summary>
    /// Controller uses each member's integer value as an index into its button array, so the order
    /// and count of members (twenty) must match the array it builds.
    /// </summary>
    public enum ButtonType
    {
        A,
        B,
        X,
        Y,
        LB,
        RB,
        Start,
        Back,
        DPadUp,
        DPadDown,
        DPadLeft,
        DPadRight,
        /// <summary>
        /// The four stick directions and two triggers are analog inputs; UpdateGamePad turns them
        /// into presses by comparing them against deadZone.
        /// </summary>
        LStickUp,
        LStickDown,
        LStickLeft,
        LStickRight,
        LTrigger,
        RTrigger,
        LClick,
        RClick
    }

    /// <summary>
    /// Fixed at construction; selects which switch case in UpdateGamePad and UpdateKeyboard reads
    /// the device.
    /// </summary>
    private ButtonType type;
    /// <summary>
    /// True only on the frame of a fresh press or of a typematic repeat; every UpdateStates call
    /// clears it first.
    /// </summary>
    private bool wasPressed;
    /// <summary>
    /// Mirrors whether the input is down in the current state, with no edge or repeat logic.
    /// </summary>
    private bool isHeld;

    /// <summary>
    /// Seconds the input has stayed down since its first down frame, minus each repeat interval
    /// already fired; reset to zero whenever the previous state was up.
    /// </summary>
    private float heldTime;

    // Delay before typematic action starts.
    private float delaySeconds;

    // How long between typematic repetitions.
    private float repeatSeconds;

    // Ignore deflections less than this from center.
    private float deadZone;

    public bool WasPressed
    {
        get { return wasPressed; }
    }

    public bool IsHeld
    {
        get { return isHeld; }
    }

    // Delay before typematic action starts, in seconds.
    public float DelaySeconds
    {
        // Compared against heldTime on each held frame, so a new value applies from the next
        // update.
        set { delaySeconds = value; }
    }

    // How long between typematic repetitions, in seconds.
    public float RepeatSeconds
    {
        // A value of zero or less turns repetition off: held frames then neither fire nor advance
        // heldTime.
        set { repeatSeconds = value; }
    }

    // Ignore deflections less than this from center.
    public float DeadZone
    {
        // Read only by the stick and trigger cases of UpdateGamePad; digital buttons and keys
        // ignore it.
        set { deadZone = value; }
    }

    /// <summary>
    /// Construction.
    /// </summary>
    public Button(ButtonType type)
    {
        this.type = type;
        this.heldTime = 0.0f;
        // With these defaults the first repeat comes after half a second, later repeats about
        // every 0.15 s, and analog inputs must pass 0.2 of full deflection.
        this.delaySeconds = 0.5f;
        this.repeatSeconds = 0.15f;
        this.deadZone = 0.2f;
        this.wasPressed = false;
        this.isHeld = false;
    }

    /// <summary>
    /// Both states should come from the same pad one frame apart; if the same state is passed
    /// twice, "was up" and "is down" can never both be true, so only held repeats and never a fresh
    /// press can be reported.
    /// </summary>
    public void UpdateGamePad(GamePadState gamePadStatePrevious, GamePadState gamePadStateCurrent, float deltaTime)
    {
        // Each case reduces its input to "up in the previous state" and "down in the current
        // state" and hands the pair to UpdateStates.
        switch (this.type)
        {
            case ButtonType.A:
                {
                    UpdateStates(gamePadStatePrevious.Buttons.A == ButtonState.Released,
                                  gamePadStateCurrent.Buttons.A == ButtonState.Pressed,
                                  deltaTime);
                    break;
                }

            case ButtonType.B:
                {
                    UpdateStates(gamePadStatePrevious.Buttons.B == ButtonState.Released,
                                  gamePadStateCurrent.Buttons.B == ButtonState.Pressed,
                                  deltaTime);
                    break;
                }

            case ButtonType.X:
                {
                    UpdateStates(gamePadStatePrevious.Buttons.X == ButtonState.Released,
                                  gamePadStateCurrent.Buttons.X == ButtonState.Pressed,
                                  deltaTime);
                    break;
                }

            case ButtonType.Y:
                {
                    UpdateStates(gamePadStatePrevious.Buttons.Y == ButtonState.Released,
                                  gamePadStateCurrent.Buttons.Y == ButtonState.Pressed,
                                  deltaTime);
                    break;
                }

            case ButtonType.LB:
                {
                    UpdateStates(gamePadStatePrevious.Buttons.LeftShoulder == ButtonState.Released,
                                  gamePadStateCurrent.Buttons.LeftShoulder == ButtonState.Pressed,
                                  deltaTime);
                    break;
                }

            case ButtonType.RB:
                {
                    UpdateStates(gamePadStatePrevious.Buttons.RightShoulder == ButtonState.Released,
                                  gamePadStateCurrent.Buttons.RightShoulder == ButtonState.Pressed,
                                  deltaTime);
                    break;
                }

            case ButtonType.Start:
                {
                    UpdateStates(gamePadStatePrevious.Buttons.Start == ButtonState.Released,
                                  gamePadStateCurrent.Buttons.Start == ButtonState.Pressed,
                                  deltaTime);
                    break;
                }

            case ButtonType.Back:
                {
                    UpdateStates(gamePadStatePrevious.Buttons.Back == ButtonState.Released,
                                  gamePadStateCurrent.Buttons.Back == ButtonState.Pressed,
                                  deltaTime);
                    break;
                }

            case ButtonType.DPadUp:
                {
                    UpdateStates(gamePadStatePrevious.DPad.Up == ButtonState.Released,
                                  gamePadStateCurrent.DPad.Up == ButtonState.Pressed,
                                  deltaTime);
                    break;
                }

            case ButtonType.DPadDown:
                {
                    UpdateStates(gamePadStatePrevious.DPad.Down == ButtonState.Released,
                                  gamePadStateCurrent.DPad.Down == ButtonState.Pressed,
                                  deltaTime);
                    break;
                }

            case ButtonType.DPadLeft:
                {
                    UpdateStates(gamePadStatePrevious.DPad.Left == ButtonState.Released,
                                  gamePadStateCurrent.DPad.Left == ButtonState.Pressed,
                                  deltaTime);
                    break;
                }

            case ButtonType.DPadRight:
                {
                    UpdateStates(gamePadStatePrevious.DPad.Right == ButtonState.Released,
                                  gamePadStateCurrent.DPad.Right == ButtonState.Pressed,
                                  deltaTime);
                    break;
                }

            case ButtonType.LStickUp:
                {
                    // Up counts as down only when Y is strictly above deadZone: with 0.2, Y = 0.2
                    // is still up and Y = 0.21 is down. The previous-state test is the exact
                    // complement of the current one, so any position is either up or down.
                    UpdateStates(gamePadStatePrevious.ThumbSticks.Left.Y <= deadZone,
                                  gamePadStateCurrent.ThumbSticks.Left.Y > deadZone,
                                  deltaTime);
                    break;
                }

            case ButtonType.LStickDown:
                {
                    // Down and left test the negative side with <= -deadZone for down and >
                    // -deadZone for up, so Y = -0.2 already counts as down. The two tests stay
                    // complements, as in the up case.
                    UpdateStates(gamePadStatePrevious.ThumbSticks.Left.Y > -deadZone,
                                  gamePadStateCurrent.ThumbSticks.Left.Y <= -deadZone,
                                  deltaTime);
                    break;
                }

            case ButtonType.LStickLeft:
                {
                    UpdateStates(gamePadStatePrevious.ThumbSticks.Left.X > -deadZone,
                                  gamePadStateCurrent.ThumbSticks.Left.X <= -deadZone,
                                  deltaTime);
                    break;
                }

            case ButtonType.LStickRight:
                {
                    UpdateStates(gamePadStatePrevious.ThumbSticks.Left.X <= deadZone,
                                  gamePadStateCurrent.ThumbSticks.Left.X > deadZone,
                                  deltaTime);
                    break;
                }

            case ButtonType.LTrigger:
                {
                    // Triggers read from 0 to 1, so with the default dead zone any pull past 0.2
                    // is a press.
                    UpdateStates(gamePadStatePrevious.Triggers.Left <= deadZone,
                                  gamePadStateCurrent.Triggers.Left > deadZone,
                                  deltaTime);
                    break;
                }

            case ButtonType.RTrigger:
                {
                    UpdateStates(gamePadStatePrevious.Triggers.Right <= deadZone,
                                  gamePadStateCurrent.Triggers.Right > deadZone,
                                  deltaTime);
                    break;
                }

            case ButtonType.LClick:
                {
                    UpdateStates(gamePadStatePrevious.Buttons.LeftStick == ButtonState.Released,
                                  gamePadStateCurrent.Buttons.LeftStick == ButtonState.Pressed,
                                  deltaTime);
                    break;
                }

            case ButtonType.RClick:
                {
                    UpdateStates(gamePadStatePrevious.Buttons.RightStick == ButtonState.Released,
                                  gamePadStateCurrent.Buttons.RightStick == ButtonState.Pressed,
                                  deltaTime);
                    break;
                }
        }
    }

    /// <summary>
    /// Only the twelve digital types from A to DPadRight have keys. For sticks, triggers and clicks
    /// no case matches, and the Button keeps whatever state it had. Calling this after
    /// UpdateGamePad in the same frame replaces that frame's result, because UpdateStates clears
    /// wasPressed and overwrites isHeld.
    /// </summary>
    public void UpdateKeyboard(KeyboardState keyboardStatePrevious, KeyboardState keyboardStateCurrent, float deltaTime)
    {
        switch (this.type)
        {
            case ButtonType.A:
                {
                    UpdateStates(keyboardStatePrevious.IsKeyUp(Keys.A),
                                  keyboardStateCurrent.IsKeyDown(Keys.A),
                                  deltaTime);
                    break;
                }

            case ButtonType.B:
                {
                    UpdateStates(keyboardStatePrevious.IsKeyUp(Keys.B),
                                  keyboardStateCurrent.IsKeyDown(Keys.B),
                                  deltaTime);
                    break;
                }

            case ButtonType.X:
                {
                    UpdateStates(keyboardStatePrevious.IsKeyUp(Keys.X),
                                  keyboardStateCurrent.IsKeyDown(Keys.X),
                                  deltaTime);
                    break;
                }

            case ButtonType.Y:
                {
                    UpdateStates(keyboardStatePrevious.IsKeyUp(Keys.Y),
                                  keyboardStateCurrent.IsKeyDown(Keys.Y),
                                  deltaTime);
                    break;
                }

            case ButtonType.LB:
                {
                    // Shoulder buttons map to N and M, Start to P and Back to Space; face buttons
                    // use their own letter keys and the pad directions use the arrow keys.
                    UpdateStates(keyboardStatePrevious.IsKeyUp(Keys.N),
                                  keyboardStateCurrent.IsKeyDown(Keys.N),
                                  deltaTime);
                    break;
                }

            case ButtonType.RB:
                {
                    UpdateStates(keyboardStatePrevious.IsKeyUp(Keys.M),
                                  keyboardStateCurrent.IsKeyDown(Keys.M),
                                  deltaTime);
                    break;
                }

            case ButtonType.Start:
                {
                    UpdateStates(
                        keyboardStatePrevious.IsKeyUp(Keys.P),
                        keyboardStateCurrent.IsKeyDown(Keys.P),
                        deltaTime);
                    break;
                }

            case ButtonType.Back:
                {
                    UpdateStates(
                        keyboardStatePrevious.IsKeyUp(Keys.Space),
                        keyboardStateCurrent.IsKeyDown(Keys.Space),
                        deltaTime);
                    break;
                }

            case ButtonType.DPadUp:
                {
                    UpdateStates(keyboardStatePrevious.IsKeyUp(Keys.Up),
                                  keyboardStateCurrent.IsKeyDown(Keys.Up),
                                  deltaTime);
                    break;
                }

            case ButtonType.DPadDown:
                {
                    UpdateStates(keyboardStatePrevious.IsKeyUp(Keys.Down),
                                  keyboardStateCurrent.IsKeyDown(Keys.Down),
                                  deltaTime);
                    break;
                }

            case ButtonType.DPadLeft:
                {
                    UpdateStates(keyboardStatePrevious.IsKeyUp(Keys.Left),
                                  keyboardStateCurrent.IsKeyDown(Keys.Left),
                                  deltaTime);
                    break;
                }

            case ButtonType.DPadRight:
                {
                    UpdateStates(keyboardStatePrevious.IsKeyUp(Keys.Right),
                                  keyboardStateCurrent.IsKeyDown(Keys.Right),
                                  deltaTime);
                    break;
                }
        }
    }

    /// <summary>
    /// boReleased means the input was up in the previous state and boPressed that it is down now.
    /// Their four combinations are idle, fresh press, held, and the frame of release.
    /// </summary>
    private void UpdateStates(bool boReleased, bool boPressed, float deltaTime)
    {
        // Cleared first so that a press is reported for a single frame unless a branch below sets
        // it again.
        wasPressed = false;
        isHeld = boPressed;

        // A previous up state restarts the hold timer, so each new hold is measured from its own
        // first frame.
        if (boReleased)
        {
            heldTime = 0.0f;

            // Only both flags together form the rising edge that reports a fresh press.
            if (boPressed)
            {
                wasPressed = true;
            }
        }
        else if (boPressed && repeatSeconds > 0.0f)
        {
            // This branch runs only while the input stays down, so the release frame never fires.
            heldTime += deltaTime;

            // A repeat needs heldTime past both delaySeconds and repeatSeconds, so the first
            // repeat comes after whichever is larger. With the defaults and 1/60 s frames,
            // heldTime first passes 0.5 at about 0.517 s and fires, then drops by 0.15 to about
            // 0.367. It passes 0.5 again eight or nine frames later, so repeats come about every
            // 0.15 s.
            if (heldTime > delaySeconds)
            {
                if (heldTime > repeatSeconds)
                {
                    wasPressed = true;
                    // Subtracting rather than resetting leaves heldTime just under the threshold,
                    // so the next repeat waits one repeat interval instead of the whole delay
                    // again, and leftover frame time carries over.
                    heldTime -= repeatSeconds;
                }
            }
            else if (heldTime > delaySeconds)
            {
                wasPressed = true;
            }
        }
    }
}

/*
 * Polls one player's gamepad each frame and exposes it as twenty Button objects plus split analog
 * axis values. The constructor fills an array indexed by Button.ButtonType. Update reads the
 * current GamePadState and feeds it, with the previous one, to every button. It then splits each
 * stick axis into two non-negative directional values and copies the triggers. The previous state
 * carries over only across connected frames, and Reset reloads it from the pad.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


public class Controller
{
    /// <summary>
    /// Pad state from the last connected Update, or from Reset; until either runs it holds the
    /// struct's default value.
    /// </summary>
    private GamePadState gamePadStatePrevious;

    /// <summary>
    /// Within each pair (forward/backward, left/right, lookUp/lookDown, lookLeft/lookRight), both
    /// values are non-negative and at most one is non-zero after a connected Update.
    /// </summary>
    private float forward;
    private float backward;
    private float left;
    private float right;
    private float up;
    private float down;
    private float lookUp;
    private float lookDown;
    private float lookLeft;
    private float lookRight;

    /// <summary>
    /// Indexed by casting Button.ButtonType to int; every slot must hold a Button, because Update
    /// calls into each one.
    /// </summary>
    private Button[] buttons;
    /// <summary>
    /// Refreshed on every Update; when false, the rest of Update is skipped and all other values
    /// stay as the last connected frame left them.
    /// </summary>
    private bool controllerIsConnected;

    /// <summary>
    /// Selects which pad Reset and Update read.
    /// </summary>
    private PlayerIndex controllingPlayer;
    private bool vibration = true;
    private bool switchSticks;

    /// <summary>
    /// Each getter reads the button slot at its enum index, so it reports what the most recent
    /// connected Update computed.
    /// </summary>
    public bool AWasPressed
    {
        get { return buttons[(int)Button.ButtonType.A].WasPressed; }
    }

    public bool AIsHeld
    {
        get { return buttons[(int)Button.ButtonType.A].IsHeld; }
    }

    public bool BWasPressed
    {
        get { return buttons[(int)Button.ButtonType.B].WasPressed; }
    }

    public bool BIsHeld
    {
        get { return buttons[(int)Button.ButtonType.B].IsHeld; }
    }

    public bool XWasPressed
    {
        get { return buttons[(int)Button.ButtonType.X].WasPressed; }
    }

    public bool YWasPressed
    {
        get { return buttons[(int)Button.ButtonType.Y].WasPressed; }
    }

    public bool LbWasPressed
    {
        get { return buttons[(int)Button.ButtonType.LB].WasPressed; }
    }

    public bool RbWasPressed
    {
        get { return buttons[(int)Button.ButtonType.RB].WasPressed; }
    }

    public bool StartWasPressed
    {
        get { return buttons[(int)Button.ButtonType.Start].WasPressed; }
    }

    public bool BackWasPressed
    {
        get { return buttons[(int)Button.ButtonType.Back].WasPressed; }
    }

    public bool DPadUpWasPressed
    {
        get { return buttons[(int)Button.ButtonType.DPadUp].WasPressed; }
    }

    public bool DPadUpIsHeld
    {
        get { return buttons[(int)Button.ButtonType.DPadUp].IsHeld; }
    }

    public bool DPadDownWasPressed
    {
        get { return buttons[(int)Button.ButtonType.DPadDown].WasPressed; }
    }

    public bool DPadDownIsHeld
    {
        get { return buttons[(int)Button.ButtonType.DPadDown].IsHeld; }
    }

    public bool DPadLeftWasPressed
    {
        get { return buttons[(int)Button.ButtonType.DPadLeft].WasPressed; }
    }

    public bool DPadLeftIsHeld
    {
        get { return buttons[(int)Button.ButtonType.DPadLeft].IsHeld; }
    }

    public bool DPadRightWasPressed
    {
        get { return buttons[(int)Button.ButtonType.DPadRight].WasPressed; }
    }

    public bool DPadRightIsHeld
    {
        get { return buttons[(int)Button.ButtonType.DPadRight].IsHeld; }
    }

    public bool LStickUpWasPressed
    {
        get { return buttons[(int)Button.ButtonType.LStickUp].WasPressed; }
    }

    public bool LStickDownWasPressed
    {
        get { return buttons[(int)Button.ButtonType.LStickDown].WasPressed; }
    }

    public bool LStickLeftWasPressed
    {
        get { return buttons[(int)Button.ButtonType.LStickLeft].WasPressed; }
    }

    public bool LStickRightWasPressed
    {
        get { return buttons[(int)Button.ButtonType.LStickRight].WasPressed; }
    }

    public bool LTriggerWasPressed
    {
        get { return buttons[(int)Button.ButtonType.LTrigger].WasPressed; }
    }

    public bool LTriggerIsHeld
    {
        get { return buttons[(int)Button.ButtonType.LTrigger].IsHeld; }
    }

    public bool RTriggerWasPressed
    {
        get { return buttons[(int)Button.ButtonType.RTrigger].WasPressed; }
    }

    public bool RTriggerIsHeld
    {
        get { return buttons[(int)Button.ButtonType.RTrigger].IsHeld; }
    }

    public bool LClickWasPressed
    {
        get { return buttons[(int)Button.ButtonType.LClick].WasPressed; }
    }

    public bool RClickWasPressed
    {
        get { return buttons[(int)Button.ButtonType.RClick].WasPressed; }
    }

    public float Forward
    {
        get { return forward; }
    }

    public float Backward
    {
        get { return backward; }
    }

    public float Left
    {
        get { return left; }
    }

    public float Right
    {
        get { return right; }
    }

    public float Up
    {
        get { return up; }
    }

    public float Down
    {
        get { return down; }
    }

    public float LookUp
    {
        get { return lookUp; }
    }

    public float LookDown
    {
        get { return lookDown; }
    }

    public float LookLeft
    {
        get { return lookLeft; }
    }

    public float LookRight
    {
        get { return lookRight; }
    }

    /// <summary>
    /// Returns the array itself, so callers share the same Button objects and can set their delay,
    /// repeat and dead zone.
    /// </summary>
    public Button[] Buttons
    {
        get { return buttons; }
    }

    public bool ControllerIsConnected
    {
        get { return controllerIsConnected; }
    }

    public PlayerIndex ControllingPlayer
    {
        get { return controllingPlayer; }
        set { controllingPlayer = value; }
    }

    public bool Vibration
    {
        get { return vibration; }
        set { vibration = value; }
    }

    public bool SwitchSticks
    {
        get { return switchSticks; }
        set { switchSticks = value; }
    }

    /// <summary>
    /// Construction.
    /// </summary>
    public Controller()
    {
        // Size 20 matches the count of ButtonType members, and each slot gets a Button of that
        // same type so its switch reads the matching input.
        buttons = new Button[20];
        buttons[(int)Button.ButtonType.A] = new Button(Button.ButtonType.A);
        buttons[(int)Button.ButtonType.B] = new Button(Button.ButtonType.B);
        buttons[(int)Button.ButtonType.X] = new Button(Button.ButtonType.X);
        buttons[(int)Button.ButtonType.Y] = new Button(Button.ButtonType.Y);
        buttons[(int)Button.ButtonType.LB] = new Button(Button.ButtonType.LB);
        buttons[(int)Button.ButtonType.RB] = new Button(Button.ButtonType.RB);
        buttons[(int)Button.ButtonType.Start] = new Button(Button.ButtonType.Start);
        buttons[(int)Button.ButtonType.Back] = new Button(Button.ButtonType.Back);
        buttons[(int)Button.ButtonType.DPadUp] = new Button(Button.ButtonType.DPadUp);
        buttons[(int)Button.ButtonType.DPadDown] = new Button(Button.ButtonType.DPadDown);
        buttons[(int)Button.ButtonType.DPadLeft] = new Button(Button.ButtonType.DPadLeft);
        buttons[(int)Button.ButtonType.DPadRight] = new Button(Button.ButtonType.DPadRight);
        buttons[(int)Button.ButtonType.LStickUp] = new Button(Button.ButtonType.LStickUp);
        buttons[(int)Button.ButtonType.LStickDown] = new Button(Button.ButtonType.LStickDown);
        buttons[(int)Button.ButtonType.LStickLeft] = new Button(Button.ButtonType.LStickLeft);
        buttons[(int)Button.ButtonType.LStickRight] = new Button(Button.ButtonType.LStickRight);
        buttons[(int)Button.ButtonType.LTrigger] = new Button(Button.ButtonType.LTrigger);
        buttons[(int)Button.ButtonType.RTrigger] = new Button(Button.ButtonType.RTrigger);
        buttons[(int)Button.ButtonType.LClick] = new Button(Button.ButtonType.LClick);
        buttons[(int)Button.ButtonType.RClick] = new Button(Button.ButtonType.RClick);
    }

    /// <summary>
    /// Reset.
    /// </summary>
    public void Reset()
    {
        // Copies the pad's current state into the previous one, so a button already down at this
        // moment is seen as held, not freshly pressed, on the next Update.
        gamePadStatePrevious = GamePad.GetState(controllingPlayer);
    }

    /// <summary>
    /// Update controller.
    /// </summary>
    public void Update(float deltaTime)
    {
        // Read once per call, so every button and axis below sees the same snapshot.
        GamePadState gamePadStateCurrent = GamePad.GetState(controllingPlayer);
        this.controllerIsConnected = gamePadStateCurrent.IsConnected;

        if (controllerIsConnected)
        {
            // Update buttons
            for (int buttonIndex = 0; buttonIndex < buttons.Length; buttonIndex++)
            {
                // Buttons compare against the state from before this call; the previous state is
                // replaced only at the end, so this loop must run first.
                buttons[buttonIndex].UpdateGamePad(gamePadStatePrevious, gamePadStateCurrent, deltaTime);
            }

            // Update move sticks

            // Forward
            forward = 0.0f;
            backward = 0.0f;

            // Left stick Y splits by sign: Y = 0.6 gives forward 0.6, and Y = -0.6 gives backward
            // 0.6 with forward 0. No dead zone is applied to these values, unlike the Button
            // thresholds.
            if (gamePadStateCurrent.ThumbSticks.Left.Y > 0.0f)
            {
                forward = gamePadStateCurrent.ThumbSticks.Left.Y;
            }
            else
            {
                backward = -gamePadStateCurrent.ThumbSticks.Left.Y;
            }

            // Left/Right
            left = 0.0f;
            right = 0.0f;

            // X is negative to the left, so left takes the negated value: X = -0.3 gives left 0.3
            // and right 0.
            if (gamePadStateCurrent.ThumbSticks.Left.X < 0.0f)
            {
                left = -gamePadStateCurrent.ThumbSticks.Left.X;
            }
            else
            {
                right = gamePadStateCurrent.ThumbSticks.Left.X;
            }

            // Up/Down
            up = gamePadStateCurrent.Triggers.Right;
            // The right trigger drives up and the left trigger drives down, each passed on as
            // read.
            down = gamePadStateCurrent.Triggers.Left;

            // Update turn sticks

            // Up/Down
            lookUp = 0.0f;
            lookDown = 0.0f;

            // The right stick fills the look values with the same sign split as the left stick.
            if (gamePadStateCurrent.ThumbSticks.Right.Y > 0.0f)
            {
                lookUp = gamePadStateCurrent.ThumbSticks.Right.Y;
            }
            else
            {
                lookDown = -gamePadStateCurrent.ThumbSticks.Right.Y;
            }

            // Left / Right
            lookLeft = 0.0f;
            lookRight = 0.0f;

            if (gamePadStateCurrent.ThumbSticks.Right.X < 0.0f)
            {
                lookLeft = -gamePadStateCurrent.ThumbSticks.Right.X;
            }
            else
            {
                lookRight = gamePadStateCurrent.ThumbSticks.Right.X;
            }
                        
            // Stored only in the connected branch, so after a disconnect the next connected Update
            // compares against the last state seen before it.
            gamePadStatePrevious = gamePadStateCurrent;
        }
    }
}

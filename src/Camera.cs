/*
 * Keeps a static orbit camera that looks at the origin from the diagonal direction (1,1,1) and
 * turns the scene about the Y axis by an angle it accumulates over time. The static constructor
 * builds the perspective projection, and Update rebuilds the view once per step from the current
 * game state. Setting View or Projection also recomputes the cached inverse view and
 * view-projection, so other code can read them directly.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public static class Camera
{
    private const float FOV = 50.0f;
    /// <summary>
    /// Attract mode turns at 3 * -0.02 = -0.06 radians per second, which is -0.001 radians per step
    /// at a 1/60 s slice.
    /// </summary>
    private const float CameraAttractSpeed = -0.02f;
    private const float CameraAttractDistance = 12.0f;
    private const float CameraMaxRotateSpeed = 3.0f;
    private const float CameraMaxZoomSpeed = 4.0f;
    private const float CameraMinDistance = 2.0f;
    private const float CameraMaxDistance = 3.4f;
    private const float CameraNearClip = 2.0f;
    private const float CameraFarClip = 1000.0f;
    
    private static Matrix view;
    public static Matrix View
    {
        get
        {
            return view;
        }
        set
        {
            view = value;
            // ViewProjection uses whatever projection is current, so Projection must be set before
            // View for the product to be meaningful.
            invView = Matrix.Invert(view);
            viewProjection = view * projection;
        }
    }
    private static Matrix invView;
    public static Matrix InvView
    {
        get
        {
            return invView;
        }
    }
    private static Matrix projection;
    public static Matrix Projection
    {
        get
        {
            return projection;
        }
        set
        {
            projection = value;
            viewProjection = view * projection;
        }
    }
    private static Matrix viewProjection;
    public static Matrix ViewProjection
    {
        get
        {
            return viewProjection;
        }
    }
    
    private static float rotateY = 0.0f;
    /// <summary>
    /// The pre-game and post-game clamp writes back into this field, so after those states in-game
    /// play keeps the clamped value rather than 8.
    /// </summary>
    private static float distance = 8.0f;
    private static Vector3 position;
    
    private static bool switchRotateDirection = false;
    public static bool SwitchRotateDirection
    {
        get { return switchRotateDirection; }
        set { switchRotateDirection = value; }
    }

    static Camera()
    {
        Projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(FOV), (float)Main.GDevice.Viewport.Width / Main.GDevice.Viewport.Height, CameraNearClip, CameraFarClip);
        // Reads Main.GDevice, so the graphics device must already exist the first time any Camera
        // member is used.
        Projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(FOV), Main.GDevice.Viewport.AspectRatio, CameraNearClip, CameraFarClip);
    }
    
    public static void Reset()
    {
        // Only the angle is cleared; the orbit distance is kept.
        rotateY = 0.0f;
    }
    
    public static void Update()
    {
        if (Gamestate.CurrentGameState == Gamestate.GamestateMode.PreGame || Gamestate.CurrentGameState == Gamestate.GamestateMode.PostGame)
        {
            if (distance < CameraMinDistance)
            {
                distance = CameraMinDistance;
            }
            if (distance > CameraMaxDistance)
            {
                distance = CameraMaxDistance;
            }
            // The eye sits at (d,d,d), which is d*sqrt(3) from the origin; at the 3.4 upper limit
            // that is about 5.89 units.
            position = Vector3.One * distance;
        }
        else if (Gamestate.CurrentGameState == Gamestate.GamestateMode.InGame)
        {
            // At full deflection (input difference 1) with a 1/60 s slice and no switch, the angle
            // changes by -3/60 = -0.05 radians per step.
            float momentum = switchRotateDirection ? CameraMaxRotateSpeed : -CameraMaxRotateSpeed;
            if (Main.Controller.SwitchSticks)
            {
                rotateY += momentum * (Main.Controller.Right - Main.Controller.Left) * Main.TimeSlice;
            }
            else
            {
                rotateY += momentum * (Main.Controller.LookRight - Main.Controller.LookLeft) * Main.TimeSlice;
            }
            position = Vector3.One * distance;
        }
        else
        {
            rotateY += CameraMaxRotateSpeed * Main.TimeSlice * CameraAttractSpeed;
            position = Vector3.One * CameraAttractDistance;
        }
        
        // Camera
        view = Matrix.CreateLookAt(position, Vector3.Zero, Vector3.Up);
        // Multiplying the rotation before the look-at matrix turns the world about Y, which looks
        // the same as the eye orbiting it. Assigning through View also refreshes invView and
        // viewProjection.
        View = Matrix.CreateRotationY(rotateY) * view;
    }
}

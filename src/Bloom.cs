/*
 * Applies a bloom and colour-grade pass to the frame already drawn to the back buffer, and holds
 * the tuning values that drive it. Load must run before Draw: it sets defaults, lets an XML
 * settings file override them, looks up the shader's parameters and techniques, and creates one
 * full-size copy texture plus two quarter-size targets. Draw copies the back buffer and extracts
 * bright areas into the first small target. It then blurs them horizontally into the second and
 * vertically back into the first, and combines that with the scene into the back buffer.
 * UpdateParameters and DrawParameters form a D-pad editor over the same settings object, which
 * SaveSettings writes back to the file.
 */
using System;
using System.IO;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public static class Bloom
{
    /// <summary>
    /// The settings file, in the working folder.
    /// </summary>
    private const string SettingsFile = "BloomSettings.xml";

    /// <summary>
    /// The single settings object read by Draw, the editor and the FOV properties; LoadSettings
    /// replaces the instance outright, so nothing should keep a reference to an earlier one.
    /// </summary>
    private static BloomSettings bloomSettings = new BloomSettings();

    /// <summary>
    /// Read-only view of the stored setting; callers get whatever Load or the settings file left in
    /// the object.
    /// </summary>
    public static float GameFOV
    {
        get { return bloomSettings.gameFOV; }
    }

    public static float ReplayFOV
    {
        get { return bloomSettings.replayFOV; }
    }

    /// <summary>
    /// Null until Load runs; every parameter and technique handle below points into this one
    /// effect, so Draw fails if called first.
    /// </summary>
    static Effect effect;

    /// <summary>
    /// Filled by SetBlurEffectParameters before each blur pass; the two arrays they receive must
    /// both be sampleCount long.
    /// </summary>
    static EffectParameter sampleOffsetsParam;
    static EffectParameter sampleWeightsParam;

    static EffectParameter brightnessParam;
    static EffectParameter contrastParam;
    static EffectParameter saturationParam;
    static EffectParameter bloomThresholdParam;
    static EffectParameter bloomAmountParam;
    static EffectParameter tintColourParam;
    static EffectParameter tintAmountParam;

    static EffectTechnique extractTechnique;
    static EffectTechnique blurTechnique;
    static EffectTechnique combineTechnique;

    /// <summary>
    /// resolveTarget holds a full-viewport copy of the scene, while the two render targets are
    /// quarter size and alternate as source and destination through the blur passes.
    /// </summary>
    static ResolveTexture2D resolveTarget;
    static RenderTarget2D renderTarget1;
    static RenderTarget2D renderTarget2;

    /// <summary>
    /// Destination rectangles that cover each target exactly, so every quad fills the whole surface
    /// it is drawn into.
    /// </summary>
    static Rectangle resolveTargetRect;
    static Rectangle renderTarget1Rect;
    static Rectangle renderTarget2Rect;

    /// <summary>
    /// Reused on every Draw to carry the tint as 0 to 1 channels rather than the 0 to 255 values
    /// stored in the settings.
    /// </summary>
    static Vector3 tintColour = new Vector3();

    /// <summary>
    /// Editor text colours: full white marks the row that currentParameter selects, grey marks the
    /// rest.
    /// </summary>
    static Color colSelected = new Color(255, 255, 255);
    static Color colUnSelected = new Color(180, 180, 180);

    /// <summary>
    /// sampleCount is the length of the shader's weight array, and both scratch arrays are sized to
    /// it once in Load and then overwritten for each blur pass.
    /// </summary>
    static int sampleCount;
    static float[] sampleWeights;
    static Vector2[] sampleOffsets;
    /// <summary>
    /// Index of the editor row being adjusted; the D-pad up and down handling keeps it between 0
    /// and 5, matching the six rows DrawParameters shows.
    /// </summary>
    static int currentParameter = 0;
    static bool isActive = true;
    static bool isEditorActive = false;

    /// <summary>
    /// Scratch vector reused for each pair of blur taps; its value is copied into the offsets array
    /// before the next iteration changes it.
    /// </summary>
    static Vector2 delta;

    public static bool IsActive
    {
        get { return isActive; }
        set { isActive = value; }
    }

    public static bool IsEditorActive
    {
        get { return isEditorActive; }
        set { isEditorActive = value; }
    }

    public static void Load ()
    {
        // Defaults are written before LoadSettings so that a saved file, when present, overrides
        // them.
        bloomSettings.brightness = 1;
        bloomSettings.contrast = 1;
        bloomSettings.saturation = 1;
        bloomSettings.bloomThreshold = 0.8f;
        bloomSettings.bloomBlur = 2;
        bloomSettings.bloomAmount = 1.25f;
        bloomSettings.tintRed = 255;
        bloomSettings.tintGreen = 255;
        bloomSettings.tintBlue = 255;
        bloomSettings.tintAmount = 0;
        bloomSettings.ambientRed = 20;
        bloomSettings.ambientGreen = 20;
        bloomSettings.ambientBlue = 20;
        bloomSettings.directionalRed = 200;
        bloomSettings.directionalGreen = 200;
        bloomSettings.directionalBlue = 200;
        bloomSettings.gameFOV = 70;
        bloomSettings.replayFOV = 70;

        LoadSettings();

        // Loaded through the UI content manager; any parameter name looked up below that the
        // effect lacks leaves that handle null.
        effect = Main.ContentManagerUI.Load<Effect>("Bloom");

        sampleOffsetsParam = effect.Parameters["gf2SampleOffsets"];
        sampleWeightsParam = effect.Parameters["gfSampleWeights"];

        // The blur tap count is taken from the compiled shader rather than fixed here, so changing
        // the shader's array size changes how many weights and offsets are computed.
        sampleCount = sampleWeightsParam.Elements.Count;
        sampleWeights = new float[sampleCount];
        sampleOffsets = new Vector2[sampleCount];

        brightnessParam = effect.Parameters["gfBrightness"];
        contrastParam = effect.Parameters["gfContrast"];
        saturationParam = effect.Parameters["gfSaturation"];
        bloomThresholdParam = effect.Parameters["gfBloomThreshold"];
        bloomAmountParam = effect.Parameters["gfBloomAmount"];
        tintColourParam = effect.Parameters["gf3TintColour"];
        tintAmountParam = effect.Parameters["gfTintAmount"];

        extractTechnique = effect.Techniques["Extract"];
        blurTechnique = effect.Techniques["Blur"];
        combineTechnique = effect.Techniques["Combine"];

        PresentationParameters pp = Main.GDevice.PresentationParameters;

        // Sizes come from the viewport, not the back buffer, so the copy and the combine quad
        // match the area actually drawn to.
        int width = Main.GDevice.Viewport.Width;
        int height = Main.GDevice.Viewport.Height;

        // Integer division sets the bloom resolution, for example a 1280 by 720 viewport gives 320
        // by 180 targets; odd remainders are dropped, so 1366 gives 341.
        int scale = 4;

        // Same size and format as the viewport so ResolveBackBuffer can copy the whole frame into
        // it.
        resolveTarget = new ResolveTexture2D(Main.GDevice, width, height, 1, pp.BackBufferFormat);
        renderTarget1 = new RenderTarget2D(Main.GDevice, width / scale, height / scale, 1, pp.BackBufferFormat, pp.MultiSampleType, pp.MultiSampleQuality);
        renderTarget2 = new RenderTarget2D(Main.GDevice, width / scale, height / scale, 1, pp.BackBufferFormat, pp.MultiSampleType, pp.MultiSampleQuality);

        resolveTargetRect = new Rectangle(0, 0, resolveTarget.Width, resolveTarget.Height);
        renderTarget1Rect = new Rectangle(0, 0, renderTarget1.Width, renderTarget1.Height);
        renderTarget2Rect = new Rectangle(0, 0, renderTarget2.Width, renderTarget2.Height);
    }

    /// <summary>
    /// Handles one frame of editor input, moving the selection with up and down and changing the
    /// selected value with left and right; nothing here pushes values to the shader, since Draw
    /// reads them each frame.
    /// </summary>
    public static void UpdateParameters()
    {
        // Up moves the selection towards the top row and stops at 0; down, below, stops at 5.
        if (Main.Controller.DPadUpWasPressed)
        {
            if (currentParameter > 0)
            {
                currentParameter--;
            }
        }

        if (Main.Controller.DPadDownWasPressed)
        {
            if (currentParameter < 5)
            {
                currentParameter++;
            }
        }

        // Each press of left or right changes a float setting by 0.01; presses are edge-triggered,
        // so holding the pad does not repeat.
        float valueBlur = 0.01f;
        float valueFOV = 1;
        int valueColour = 1;

        // Every case clamps to a fixed range instead of stepping past it: for example a brightness
        // of 0.005 with left pressed is not above 0.01, so it becomes 0, and 1.995 with right
        // pressed is not below 1.99, so it becomes 2. Left is checked first, so it wins if both
        // arrive in the same frame.
        switch (currentParameter)
        {
            case 0:
                if (Main.Controller.DPadLeftWasPressed)
                {
                    if (bloomSettings.brightness > valueBlur)
                    {
                        bloomSettings.brightness -= valueBlur;
                    }
                    else
                    {
                        bloomSettings.brightness = 0;
                    }
                }
                else if (Main.Controller.DPadRightWasPressed)
                {
                    // Brightness tops out at 2; contrast and saturation below allow up to 3, bloom
                    // threshold 1, blur 10 and bloom amount 5, all with a floor of 0.
                    if (bloomSettings.brightness < 2 - valueBlur)
                    {
                        bloomSettings.brightness += valueBlur;
                    }
                    else
                    {
                        bloomSettings.brightness = 2;
                    }
                }

                break;
            case 1:
                if (Main.Controller.DPadLeftWasPressed)
                {
                    if (bloomSettings.contrast > valueBlur)
                    {
                        bloomSettings.contrast -= valueBlur;
                    }
                    else
                    {
                        bloomSettings.contrast = 0;
                    }
                }
                else if (Main.Controller.DPadRightWasPressed)
                {
                    if (bloomSettings.contrast < 3 - valueBlur)
                    {
                        bloomSettings.contrast += valueBlur;
                    }
                    else
                    {
                        bloomSettings.contrast = 3;
                    }
                }

                break;
            case 2:
                if (Main.Controller.DPadLeftWasPressed)
                {
                    if (bloomSettings.saturation > valueBlur)
                    {
                        bloomSettings.saturation -= valueBlur;
                    }
                    else
                    {
                        bloomSettings.saturation = 0;
                    }
                }
                else if (Main.Controller.DPadRightWasPressed)
                {
                    if (bloomSettings.saturation < 3 - valueBlur)
                    {
                        bloomSettings.saturation += valueBlur;
                    }
                    else
                    {
                        bloomSettings.saturation = 3;
                    }
                }

                break;
            case 3:
                if (Main.Controller.DPadLeftWasPressed)
                {
                    if (bloomSettings.bloomThreshold > valueBlur)
                    {
                        bloomSettings.bloomThreshold -= valueBlur;
                    }
                    else
                    {
                        bloomSettings.bloomThreshold = 0;
                    }
                }
                else if (Main.Controller.DPadRightWasPressed)
                {
                    if (bloomSettings.bloomThreshold < 1 - valueBlur)
                    {
                        bloomSettings.bloomThreshold += valueBlur;
                    }
                    else
                    {
                        bloomSettings.bloomThreshold = 1;
                    }
                }

                break;
            case 4:
                if (Main.Controller.DPadLeftWasPressed)
                {
                    if (bloomSettings.bloomBlur > valueBlur)
                    {
                        bloomSettings.bloomBlur -= valueBlur;
                    }
                    else
                    {
                        bloomSettings.bloomBlur = 0;
                    }
                }
                else if (Main.Controller.DPadRightWasPressed)
                {
                    if (bloomSettings.bloomBlur < 10 - valueBlur)
                    {
                        bloomSettings.bloomBlur += valueBlur;
                    }
                    else
                    {
                        bloomSettings.bloomBlur = 10;
                    }
                }

                break;
            case 5:
                if (Main.Controller.DPadLeftWasPressed)
                {
                    if (bloomSettings.bloomAmount > valueBlur)
                    {
                        bloomSettings.bloomAmount -= valueBlur;
                    }
                    else
                    {
                        bloomSettings.bloomAmount = 0;
                    }
                }
                else if (Main.Controller.DPadRightWasPressed)
                {
                    if (bloomSettings.bloomAmount < 5 - valueBlur)
                    {
                        bloomSettings.bloomAmount += valueBlur;
                    }
                    else
                    {
                        bloomSettings.bloomAmount = 5;
                    }
                }

                break;
            case 6:
                if (Main.Controller.DPadLeftWasPressed)
                {
                    if (bloomSettings.tintRed > valueColour)
                    {
                        bloomSettings.tintRed -= valueColour;
                    }
                    else
                    {
                        bloomSettings.tintRed = 0;
                    }
                }
                else if (Main.Controller.DPadRightWasPressed)
                {
                    if (bloomSettings.tintRed < 255 - valueColour)
                    {
                        bloomSettings.tintRed += valueColour;
                    }
                    else
                    {
                        bloomSettings.tintRed = 255;
                    }
                }

                break;
            case 7:
                if (Main.Controller.DPadLeftWasPressed)
                {
                    if (bloomSettings.tintGreen > valueColour)
                    {
                        bloomSettings.tintGreen -= valueColour;
                    }
                    else
                    {
                        bloomSettings.tintGreen = 0;
                    }
                }
                else if (Main.Controller.DPadRightWasPressed)
                {
                    if (bloomSettings.tintGreen < 255 - valueColour)
                    {
                        bloomSettings.tintGreen += valueColour;
                    }
                    else
                    {
                        bloomSettings.tintGreen = 255;
                    }
                }

                break;
            case 8:
                if (Main.Controller.DPadLeftWasPressed)
                {
                    if (bloomSettings.tintBlue > valueColour)
                    {
                        bloomSettings.tintBlue -= valueColour;
                    }
                    else
                    {
                        bloomSettings.tintBlue = 0;
                    }
                }
                else if (Main.Controller.DPadRightWasPressed)
                {
                    if (bloomSettings.tintBlue < 255 - valueColour)
                    {
                        bloomSettings.tintBlue += valueColour;
                    }
                    else
                    {
                        bloomSettings.tintBlue = 255;
                    }
                }

                break;
            case 9:
                if (Main.Controller.DPadLeftWasPressed)
                {
                    if (bloomSettings.tintAmount > valueBlur)
                    {
                        bloomSettings.tintAmount -= valueBlur;
                    }
                    else
                    {
                        bloomSettings.tintAmount = 0;
                    }
                }
                else if (Main.Controller.DPadRightWasPressed)
                {
                    if (bloomSettings.tintAmount < 1 - valueBlur)
                    {
                        bloomSettings.tintAmount += valueBlur;
                    }
                    else
                    {
                        bloomSettings.tintAmount = 1;
                    }
                }

                break;
            case 10:
                if (Main.Controller.DPadLeftWasPressed)
                {
                    if (bloomSettings.ambientRed > valueColour)
                    {
                        bloomSettings.ambientRed -= valueColour;
                    }
                    else
                    {
                        bloomSettings.ambientRed = 0;
                    }
                }
                else if (Main.Controller.DPadRightWasPressed)
                {
                    if (bloomSettings.ambientRed < 255 - valueColour)
                    {
                        bloomSettings.ambientRed += valueColour;
                    }
                    else
                    {
                        bloomSettings.ambientRed = 255;
                    }
                }

                break;
            case 11:
                if (Main.Controller.DPadLeftWasPressed)
                {
                    if (bloomSettings.ambientGreen > valueColour)
                    {
                        bloomSettings.ambientGreen -= valueColour;
                    }
                    else
                    {
                        bloomSettings.ambientGreen = 0;
                    }
                }
                else if (Main.Controller.DPadRightWasPressed)
                {
                    if (bloomSettings.ambientGreen < 255 - valueColour)
                    {
                        bloomSettings.ambientGreen += valueColour;
                    }
                    else
                    {
                        bloomSettings.ambientGreen = 255;
                    }
                }

                break;
            case 12:
                if (Main.Controller.DPadLeftWasPressed)
                {
                    if (bloomSettings.ambientBlue > valueColour)
                    {
                        bloomSettings.ambientBlue -= valueColour;
                    }
                    else
                    {
                        bloomSettings.ambientBlue = 0;
                    }
                }
                else if (Main.Controller.DPadRightWasPressed)
                {
                    if (bloomSettings.ambientBlue < 255 - valueColour)
                    {
                        bloomSettings.ambientBlue += valueColour;
                    }
                    else
                    {
                        bloomSettings.ambientBlue = 255;
                    }
                }

                break;
            case 13:
                if (Main.Controller.DPadLeftWasPressed)
                {
                    if (bloomSettings.directionalRed > valueColour)
                    {
                        bloomSettings.directionalRed -= valueColour;
                    }
                    else
                    {
                        bloomSettings.directionalRed = 0;
                    }
                }
                else if (Main.Controller.DPadRightWasPressed)
                {
                    if (bloomSettings.directionalRed < 255 - valueColour)
                    {
                        bloomSettings.directionalRed += valueColour;
                    }
                    else
                    {
                        bloomSettings.directionalRed = 255;
                    }
                }

                break;
            case 14:
                if (Main.Controller.DPadLeftWasPressed)
                {
                    if (bloomSettings.directionalGreen > valueColour)
                    {
                        bloomSettings.directionalGreen -= valueColour;
                    }
                    else
                    {
                        bloomSettings.directionalGreen = 0;
                    }
                }
                else if (Main.Controller.DPadRightWasPressed)
                {
                    if (bloomSettings.directionalGreen < 255 - valueColour)
                    {
                        bloomSettings.directionalGreen += valueColour;
                    }
                    else
                    {
                        bloomSettings.directionalGreen = 255;
                    }
                }

                break;
            case 15:
                if (Main.Controller.DPadLeftWasPressed)
                {
                    if (bloomSettings.directionalBlue > valueColour)
                    {
                        bloomSettings.directionalBlue -= valueColour;
                    }
                    else
                    {
                        bloomSettings.directionalBlue = 0;
                    }
                }
                else if (Main.Controller.DPadRightWasPressed)
                {
                    if (bloomSettings.directionalBlue < 255 - valueColour)
                    {
                        bloomSettings.directionalBlue += valueColour;
                    }
                    else
                    {
                        bloomSettings.directionalBlue = 255;
                    }
                }

                break;
            case 16:
                if (Main.Controller.DPadLeftWasPressed)
                {
                    if (bloomSettings.gameFOV > valueFOV)
                    {
                        bloomSettings.gameFOV -= valueFOV;
                    }
                    else
                    {
                        bloomSettings.gameFOV = 0;
                    }
                }
                else if (Main.Controller.DPadRightWasPressed)
                {
                    if (bloomSettings.gameFOV < 200 - valueFOV)
                    {
                        bloomSettings.gameFOV += valueFOV;
                    }
                    else
                    {
                        bloomSettings.gameFOV = 200;
                    }
                }

                break;
            case 17:
                if (Main.Controller.DPadLeftWasPressed)
                {
                    if (bloomSettings.replayFOV > valueFOV)
                    {
                        bloomSettings.replayFOV -= valueFOV;
                    }
                    else
                    {
                        bloomSettings.replayFOV = 0;
                    }
                }
                else if (Main.Controller.DPadRightWasPressed)
                {
                    if (bloomSettings.replayFOV < 200 - valueFOV)
                    {
                        bloomSettings.replayFOV += valueFOV;
                    }
                    else
                    {
                        bloomSettings.replayFOV = 200;
                    }
                }

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Draws the six editable values as a text column at a fixed screen position, opening and
    /// closing its own sprite batch so it can run after Draw.
    /// </summary>
    public static void DrawParameters()
    {
        Main.SpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

        // The selected row is drawn in white and all others in grey, so the highlight follows
        // currentParameter.
        Color col = currentParameter == 0 ? colSelected : colUnSelected;
        // The "F" format prints a fixed-point number using the current culture's default number of
        // decimals, which hides differences smaller than that precision.
        Main.SpriteBatch.DrawString(Main.DebugFont, "Brightness: " + bloomSettings.brightness.ToString("F"), new Vector2(1500, 200), col);

        col = currentParameter == 1 ? colSelected : colUnSelected;
        Main.SpriteBatch.DrawString(Main.DebugFont, "Contrast: " + bloomSettings.contrast.ToString("F"), new Vector2(1500, 230), col);

        col = currentParameter == 2 ? colSelected : colUnSelected;
        Main.SpriteBatch.DrawString(Main.DebugFont, "Saturation: " + bloomSettings.saturation.ToString("F"), new Vector2(1500, 260), col);

        col = currentParameter == 3 ? colSelected : colUnSelected;
        Main.SpriteBatch.DrawString(Main.DebugFont, "Bloom Threshold: " + bloomSettings.bloomThreshold.ToString("F"), new Vector2(1500, 290), col);

        col = currentParameter == 4 ? colSelected : colUnSelected;
        Main.SpriteBatch.DrawString(Main.DebugFont, "Bloom Blur: " + bloomSettings.bloomBlur.ToString("F"), new Vector2(1500, 320), col);

        col = currentParameter == 5 ? colSelected : colUnSelected;
        Main.SpriteBatch.DrawString(Main.DebugFont, "Bloom Amount: " + bloomSettings.bloomAmount.ToString("F"), new Vector2(1500, 350), col);

        Main.SpriteBatch.End();
    }

    /// <summary>
    /// Runs the post-process on whatever is already in the back buffer, so it belongs after the
    /// scene is drawn and before anything that should stay free of bloom.
    /// </summary>
    public static void Draw()
    {
        // Stored channels of 0 to 255 become 0 to 1 for the shader, for example 128 becomes about
        // 0.502.
        tintColour.X = bloomSettings.tintRed / 255.0f;
        tintColour.Y = bloomSettings.tintGreen / 255.0f;
        tintColour.Z = bloomSettings.tintBlue / 255.0f;

        // Brightness and contrast are stored with 1 as neutral and sent as offsets from it, so the
        // default of 1 reaches the shader as 0; saturation is sent unchanged.
        brightnessParam.SetValue(bloomSettings.brightness - 1.0f);
        contrastParam.SetValue(bloomSettings.contrast - 1.0f);
        saturationParam.SetValue(bloomSettings.saturation);
        bloomThresholdParam.SetValue(bloomSettings.bloomThreshold);
        bloomAmountParam.SetValue(bloomSettings.bloomAmount);
        tintColourParam.SetValue(tintColour);
        tintAmountParam.SetValue(bloomSettings.tintAmount);

        // Copies the finished frame into resolveTarget; the extract pass reads it and the combine
        // pass binds it again as the scene.
        Main.GDevice.ResolveBackBuffer(resolveTarget);

        // Draws the full-size scene into the quarter-size target, so the extract technique's
        // output is also downsampled by the quad.
        DrawFullScreenQuad(resolveTarget, renderTarget1, renderTarget1Rect, extractTechnique);

        // A step of one over the width is one texel in texture coordinates, for example 1/320 for
        // a 320-wide target, so the taps spread horizontally only.
        SetBlurEffectParameters(1.0f / renderTarget1.Width, 0);
        DrawFullScreenQuad(renderTarget1.GetTexture(), renderTarget2, renderTarget2Rect, blurTechnique);

        // The second pass reads the horizontal result and writes the vertical one back into the
        // first target, giving a two-pass blur without a third target.
        SetBlurEffectParameters(0, 1.0f / renderTarget2.Height);
        DrawFullScreenQuad(renderTarget2.GetTexture(), renderTarget1, renderTarget1Rect, blurTechnique);

        // A null target sends the combine pass to the back buffer over the full viewport
        // rectangle.
        DrawFullScreenQuad(renderTarget1.GetTexture(), null, resolveTargetRect, combineTechnique);
    }

    /// <summary>
    /// Draws one texture as a screen-sized sprite through pass 0 of the given technique into the
    /// given target, or into the back buffer when the target is null.
    /// </summary>
    private static void DrawFullScreenQuad(Texture2D texture, RenderTarget2D renderTarget, Rectangle rect, EffectTechnique technique)
    {
        Main.GDevice.SetRenderTarget(0, renderTarget);

        // Only for the back-buffer pass: sampler slot 1 gets the unblurred scene and slot 2 gets
        // the blurred bloom, which at this point is the vertical pass result in the first target.
        if (renderTarget == null)
        {
            Main.GDevice.Textures[1] = resolveTarget;
            Main.GDevice.Textures[2] = renderTarget1.GetTexture();
        }

        // Blending is off so each pass replaces the target's contents rather than adding to what a
        // previous frame left there.
        Main.SpriteBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Deferred, SaveStateMode.None);
        effect.CurrentTechnique = technique;
        // The sprite is drawn between the effect and pass Begin and End calls, so the technique's
        // shader processes it; only the first pass of each technique is used.
        effect.Begin();
        effect.CurrentTechnique.Passes[0].Begin();
        Main.SpriteBatch.Draw(texture, rect, Color.White);
        effect.CurrentTechnique.Passes[0].End();
        effect.End();
        Main.SpriteBatch.End();

        // Setting slot 0 back to the back buffer ends drawing into the target before the next pass
        // reads its texture; the back-buffer case has nothing to switch back from.
        if (renderTarget != null)
        {
            Main.GDevice.SetRenderTarget(0, null);
        }
    }

    /// <summary>
    /// Fills the weight and offset arrays for one blur direction, where dx and dy are one texel in
    /// texture units and one of them is zero.
    /// </summary>
    private static void SetBlurEffectParameters(float dx, float dy)
    {
        // Index 0 is the centre tap with no offset; later taps are laid out in mirrored pairs.
        sampleWeights[0] = ComputeGaussian(0);
        sampleOffsets[0] = new Vector2(0, 0);

        float totalWeights = sampleWeights[0];

        // Each iteration writes indices 2i+1 and 2i+2, so the last write is at 2 times
        // sampleCount/2, which stays inside the arrays only when sampleCount is odd; for example
        // 15 taps give 7 pairs filling indices 1 to 14.
        for (int i = 0; i < sampleCount / 2; i++)
        {
            float weight = ComputeGaussian(i + 1);

            sampleWeights[i * 2 + 1] = weight;
            sampleWeights[i * 2 + 2] = weight;

            totalWeights += weight * 2;

            // Pairs sit 1.5, 3.5, 5.5 and so on texels from the centre, one on each side, so the
            // taps fall between texel centres.
            float offset = i * 2 + 1.5f;

            delta.X = dx * offset;
            delta.Y = dy * offset;

            sampleOffsets[i * 2 + 1] = delta;
            sampleOffsets[i * 2 + 2] = -delta;
        }

        // Dividing by the sum makes the weights add up to 1, which keeps overall brightness
        // unchanged and cancels the constant factor in ComputeGaussian. For 3 taps with a blur of
        // 2 the raw weights 0.2821, 0.2490 and 0.2490 sum to 0.7801 and become about 0.3616,
        // 0.3192 and 0.3192.
        for (int i = 0; i < sampleWeights.Length; i++)
        {
            sampleWeights[i] /= totalWeights;
        }

        sampleWeightsParam.SetValue(sampleWeights);
        sampleOffsetsParam.SetValue(sampleOffsets);
    }

    /// <summary>
    /// Returns the bell-curve weight for a tap n steps from the centre, using the bloom blur
    /// setting as the spread; larger values flatten the curve and widen the blur.
    /// </summary>
    private static float ComputeGaussian(float n)
    {
        float theta = bloomSettings.bloomBlur;

        // A spread of zero is no blur: the whole weight falls on the centre sample.
        if (theta == 0)
        {
            return n == 0 ? 1 : 0;
        }

        // With a spread of 2, n = 0 gives 1 over the square root of 4 pi, about 0.2821; n = 1
        // multiplies that by e to the minus 1/8, about 0.2490, and n = 2 by e to the minus 1/2,
        // about 0.1711.
        return (float)((1.0 / Math.Sqrt(2 * Math.PI * theta)) * Math.Exp(-(n * n) / (2 * theta * theta)));
    }

    /// <summary>
    /// Reads the settings that SaveSettings wrote, when the file is there.
    /// </summary>
    static void LoadSettings()
    {
        // The name is relative, so it resolves against the current working directory; with no file
        // the defaults from Load stay in place.
        if (File.Exists(SettingsFile))
        {
            using (FileStream fs = File.Open(SettingsFile, FileMode.Open))
            {
                XmlSerializer serial = new XmlSerializer(typeof(BloomSettings));
                // The deserialised object replaces the defaults wholesale, so any field missing
                // from the XML gets the BloomSettings constructor's value rather than the one Load
                // assigned.
                bloomSettings = (BloomSettings)serial.Deserialize(fs);
            }
        }
    }

    /// <summary>
    /// Writes every field of the current settings object as XML to the same relative file that
    /// LoadSettings reads.
    /// </summary>
    public static void SaveSettings()
    {
        // File.Create truncates an existing file, so each save replaces the previous settings
        // entirely.
        using (FileStream fs = File.Create(SettingsFile))
        {
            XmlSerializer serial = new XmlSerializer(typeof(BloomSettings));
            serial.Serialize(fs, bloomSettings);
        }
    }
}

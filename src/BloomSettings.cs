/*
 * A serializable value type holding brightness, contrast, saturation, bloom, tint, ambient and
 * directional light values, plus game and replay field-of-view settings. It only declares fields,
 * and nothing here limits their ranges.
 */
using System;

[Serializable]
public struct BloomSettings {
    public float brightness;

    public float contrast;

    public float saturation;

    public float bloomThreshold;

    public float bloomBlur;

    public float bloomAmount;

    public int tintRed;

    public int tintGreen;

    public int tintBlue;

    public float tintAmount;

    public int ambientRed;

    public int ambientGreen;

    public int ambientBlue;

    public int directionalRed;

    public int directionalGreen;

    public int directionalBlue;

    public float gameFOV;

    public float replayFOV;
}

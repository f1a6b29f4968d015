/*
 * Awards streak bonuses in Arcade mode and shows each one as a rising, fading point-sprite popup
 * taken from a fixed pool. IncreaseCount records each hit and its position. Update turns counts of
 * 5, 10 and 20 into score, a sound and a popup taken from the free list. It then moves the active
 * popups and returns each one to the free list once it rises past Y = 3. Load must run first to
 * create the pool. Reset puts every popup back on the free list and clears the streak.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using Mania;

public static class Combos
{
    /// <summary>
    /// Pool size: every popup is created in Load, and no more are allocated while the game runs.
    /// </summary>
    private const int MaxCombos = 8;
    
    private static List<Combo> comboFreeList = new List<Combo>(MaxCombos);
    private static List<Combo> comboUsedList = new List<Combo>(MaxCombos);
    
    private static int count = 0;
    /// <summary>
    /// These flags stop the 5 and 10 bonuses from repeating on every Update while the count stays
    /// at that value. The 20 bonus needs no flag because it clears the count itself.
    /// </summary>
    private static bool fiveDone = false;
    private static bool tenDone = false;
    
    private static Texture2D five;
    private static Texture2D ten;
    private static Texture2D twenty;
    
    private static Effect effect;
    private static Combo[] combos;
    
    /// <summary>
    /// The most recent hit position; popups appear above it, shifted by offset.
    /// </summary>
    private static Vector3 lastPosition = Vector3.Zero;
    private static Vector3 offset = new Vector3(0.0f, 0.8f, 0.0f);
    
    public static void Load()
    {
        five = Main.ContentManagerUI.Load<Texture2D>("5x");
        ten = Main.ContentManagerUI.Load<Texture2D>("10x");
        twenty = Main.ContentManagerUI.Load<Texture2D>("20x");
        
        effect = Main.ContentManagerShaders.Load<Effect>("Combo");
        
        combos = new Combo[MaxCombos];
        for (int i = 0; i < MaxCombos; ++i)
        {
            combos[i] = new Combo(effect);
            comboFreeList.Add(combos[i]);
        }
    }
    
    public static void Reset()
    {
        comboUsedList.Clear();
        // Clears both lists before refilling the free list from the array, so no popup can end up
        // listed twice or left in the used list.
        comboFreeList.Clear();
        for (int i = 0; i < MaxCombos; ++i)
        {
            comboFreeList.Add(combos[i]);
        }
        ResetCount();
    }
    
    public static void ResetCount()
    {
        count = 0;
        fiveDone = false;
        tenDone = false;
    }
    
    public static void IncreaseCount(Vector3 position)
    {
        // Hits only count while in game and in Arcade mode; in any other state the streak is left
        // unchanged.
        if (Gamestate.CurrentGameState == Gamestate.GamestateMode.InGame)
        {
            if (InGame.CurrentGameMode == InGame.GameMode.Arcade)
            {
                lastPosition = position;
                count++;
            }
        }
    }
    
    public static void Update()
    {
        if (InGame.CurrentGameMode == InGame.GameMode.Arcade)
        {
            // The else-if chain lets at most one bonus fire per Update. For example, the fifth hit
            // gives +500, the tenth +1000, and the twentieth +2000 before the count returns to 0,
            // so the next fifth hit pays again.
            if (count == 5 && !fiveDone)
            {
                AddCombo(lastPosition + offset, five);
                fiveDone = true;
                HUD.Score += 500;
                Audio.Play(Audio.Event.Combo);
            }
            else if (count == 10 && !tenDone)
            {
                AddCombo(lastPosition + offset, ten);
                tenDone = true;
                HUD.Score += 1000;
                Audio.Play(Audio.Event.Combo);
            }
            else if (count == 20)
            {
                AddCombo(lastPosition + offset, twenty);
                HUD.Score += 2000;
                Audio.Play(Audio.Event.Combo);
                ResetCount();
            }

            // RemoveCombo shrinks this list during the loop, so the index steps back to reach the
            // element after a removed one.
            for (int i = 0; i < comboUsedList.Count; ++i)
            {
                Combo combo = comboUsedList[i];
                combo.Update();
                // Popups rise 0.007 per update. One starting at Y = 0.8 (a hit at 0 plus the
                // offset) reaches 3 after about (3 - 0.8) / 0.007 ≈ 315 updates, roughly 5.2
                // seconds at 60 per second.
                if (combo.Position.Y > 3.0f)
                {
                    RemoveCombo(combo);
                    --i;
                }
            }
        }
    }
    
    public static void Draw()
    {
        if (InGame.CurrentGameMode == InGame.GameMode.Arcade)
        {
            // Point sprites and alpha blending are enabled only around the popup draws and
            // switched off afterwards, so later drawing does not inherit them.
            Main.GDevice.RenderState.PointSpriteEnable = true;
            Main.GDevice.RenderState.AlphaBlendEnable = true;
            foreach (Combo combo in comboUsedList)
            {
                combo.Draw();
            }
            Main.GDevice.RenderState.PointSpriteEnable = false;
            Main.GDevice.RenderState.AlphaBlendEnable = false;
        }
    }

    private static Combo AddCombo(Vector3 position, Texture2D texture)
    {
        // Takes the first free popup and moves it to the used list before resetting it, so it is
        // drawn and updated starting from the next pass.
        Combo combo = comboFreeList[0];
        comboFreeList.Remove(combo);
        comboUsedList.Add(combo);
        combo.Reset(position, texture);
        return combo;
    }
    
    private static void RemoveCombo(Combo combo)
    {
        // Moves the popup back to the free list; its vertex and texture stay as they were until
        // the next Reset.
        comboUsedList.Remove(combo);
        comboFreeList.Add(combo);
    }
}

/// <summary>
/// One streak popup, drawn as a single white vertex rendered as a point sprite with the effect the
/// pool shares.
/// </summary>
public class Combo
{
    private VertexPositionColor[] vertex = null;
    public Vector3 Position
    {
        get
        {
            // The vertex position is in world space and also serves as the popup's position for
            // removal and fading.
            return vertex[0].Position;
        }
    }
    private VertexDeclaration vertexDeclaration = null;
    private Effect effect = null;
    private Texture2D texture = null;
    private float time = 0.0f;

    public Combo(Effect effect)
    {
        this.effect = effect;
        vertex = new VertexPositionColor[1];
        // Each popup builds its own vertex declaration once and sets it on the device before every
        // draw.
        vertexDeclaration = new VertexDeclaration(Main.GDevice, VertexPositionColor.VertexElements);
    }
    
    public void Reset(Vector3 position, Texture2D texture)
    {
        vertex[0].Position = position;
        vertex[0].Color = Color.White;
        // All popups share one Effect, so each binds its own texture when it is drawn.
        this.texture = texture;
        time = 0.0f;
    }
    
    public void Update()
    {
        time += Main.TimeSlice;
        // Rises at a constant 0.007 per update, independent of the time slice, while time feeds
        // only the sideways sway.
        vertex[0].Position.Y += 0.007f;
        // The sideways step is at most 0.005 per update. Its phase depends on both height and
        // elapsed time, so the popup drifts in a wave.
        vertex[0].Position.X += (float)Math.Sin(vertex[0].Position.Y + time * 2.0f) * 0.005f;
    }
    
    public void Draw()
    {
        Main.GDevice.VertexDeclaration = vertexDeclaration;

        // The vertex is already in world space, so the view-projection matrix alone serves as the
        // world-view-projection.
        effect.Parameters["gf4x4WorldViewProj"].SetValue(Camera.ViewProjection);
        effect.Parameters["gf4x4Proj"].SetValue(Camera.Projection);
        effect.Parameters["gTexture0"].SetValue(texture);
        // Alpha fades linearly with height: 0.68 at Y = 0.8 and 0 at Y = 2.5, so a popup is fully
        // transparent before it is removed at 3.
        effect.Parameters["gfAlpha"].SetValue(1.0f - (vertex[0].Position.Y / 2.5f));

        effect.Begin();
        effect.CurrentTechnique.Passes[0].Begin();
        Main.GDevice.DrawUserPrimitives(PrimitiveType.PointList, vertex, 0, 1);
        effect.CurrentTechnique.Passes[0].End();
        effect.End();
    }
}

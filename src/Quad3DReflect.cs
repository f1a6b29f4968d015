using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// A flat quad that mirrors the scene. Between Begin and End the scene is drawn into the quad's own
/// render target as seen mirrored in its plane; Draw then shows that reflection on the quad, with
/// ripples where shapes press through it.
/// </summary>
public class Quad3DReflect
{
    /// <summary>
    /// What Draw adds to the reflection.
    /// </summary>
    public enum Extra
    {
        None,
        Ripples
    }

    /// <summary>
    /// A ripple falls by this much each update, so the highest ripple of 0.5 dies away in 50
    /// updates.
    /// </summary>
    const float RippleFade = 0.01f;

    GraphicsDevice graphicsDevice;
    Effect effect;
    RenderTarget2D renderTarget;
    VertexDeclaration vertexDeclaration;
    VertexPositionTexture[] vertices;
    Extra extra;

    Vector3 position;
    Vector3 normal;
    Matrix reflection;

    // Kept by Begin for End
    Matrix savedView;
    CullMode savedCullMode;
    int renderTargetIndex;

    float time;
    float rippleHeight;
    int rippleWaves;
    int rippleSpeed;
    Shape.Type rippleShape;

    /// <summary>
    /// Centre of the quad.
    /// </summary>
    public Vector3 Position
    {
        get { return position; }
    }

    /// <summary>
    /// Normal of the quad's plane, on the side its front faces.
    /// </summary>
    public Vector3 NormalStandard
    {
        get { return normal; }
    }

    /// <param name="textureWidth">Width of the reflection's render target</param>
    /// <param name="textureHeight">Height of the reflection's render target</param>
    /// <param name="tessellation">Cells along each side of the quad's grid, which the ripples bend</param>
    /// <param name="extra">What Draw adds to the reflection</param>
    public Quad3DReflect(GraphicsDevice graphicsDevice, Effect effect, int textureWidth, int textureHeight,
        Vector3 bottomLeft, Vector3 bottomRight, Vector3 topLeft, Vector3 topRight, int tessellation, Extra extra)
    {
        this.graphicsDevice = graphicsDevice;
        this.effect = effect;
        this.extra = extra;

        PresentationParameters pp = graphicsDevice.PresentationParameters;
        renderTarget = new RenderTarget2D(graphicsDevice, textureWidth, textureHeight, 1, pp.BackBufferFormat, pp.MultiSampleType, pp.MultiSampleQuality);
        vertexDeclaration = new VertexDeclaration(graphicsDevice, VertexPositionTexture.VertexElements);

        position = (bottomLeft + bottomRight + topLeft + topRight) / 4.0f;
        normal = Vector3.Normalize(Vector3.Cross(bottomRight - bottomLeft, topLeft - bottomLeft));
        // The plane holds every point p with Dot(normal, p) equal to Dot(normal, position).
        reflection = Matrix.CreateReflection(new Plane(normal, -Vector3.Dot(normal, position)));

        // Two triangles per cell; texture coordinates run from the top left (0, 0) to the bottom
        // right (1, 1).
        vertices = new VertexPositionTexture[tessellation * tessellation * 6];
        int[] cornerU = { 0, 1, 0, 0, 1, 1 };
        int[] cornerV = { 0, 0, 1, 1, 0, 1 };
        int vertex = 0;
        for (int y = 0; y < tessellation; y++)
        {
            for (int x = 0; x < tessellation; x++)
            {
                for (int corner = 0; corner < 6; corner++)
                {
                    float u = (float)(x + cornerU[corner]) / tessellation;
                    float v = (float)(y + cornerV[corner]) / tessellation;
                    Vector3 top = topLeft + (topRight - topLeft) * u;
                    Vector3 bottom = bottomLeft + (bottomRight - bottomLeft) * u;
                    vertices[vertex++] = new VertexPositionTexture(top + (bottom - top) * v, new Vector2(u, v));
                }
            }
        }
    }

    /// <summary>
    /// Starts drawing the reflection: the quad's render target and a camera mirrored in its plane.
    /// </summary>
    /// <param name="seenFromBehind">True when the camera looks at the quad's back, as the front end's camera does through the near walls; both faces are then drawn</param>
    /// <param name="renderTargetIndex">Render target slot to draw into</param>
    public void Begin(bool seenFromBehind, int renderTargetIndex)
    {
        this.renderTargetIndex = renderTargetIndex;
        graphicsDevice.SetRenderTarget(renderTargetIndex, renderTarget);

        savedView = Camera.View;
        Camera.View = reflection * savedView;

        // A mirror turns the winding of every triangle around.
        savedCullMode = graphicsDevice.RenderState.CullMode;
        graphicsDevice.RenderState.CullMode = seenFromBehind ? CullMode.None : CullMode.CullCounterClockwiseFace;
    }

    /// <summary>
    /// Gives back the back buffer, the camera and the cull mode.
    /// </summary>
    public void End()
    {
        graphicsDevice.SetRenderTarget(renderTargetIndex, null);
        Camera.View = savedView;
        graphicsDevice.RenderState.CullMode = savedCullMode;
    }

    /// <summary>
    /// Raises a ripple of the shape's type, as high as the shape is far through the quad.
    /// </summary>
    /// <param name="waves">Rings across the ripple</param>
    /// <param name="speed">How fast the rings spread</param>
    public void SetShapeRipple(int waves, int speed, Shape.Type shapeType, float distance)
    {
        rippleWaves = waves;
        rippleSpeed = speed;
        rippleShape = shapeType;
        rippleHeight = distance;
    }

    /// <summary>
    /// Moves the surface on with time and lets the ripple die away.
    /// </summary>
    public void Update()
    {
        time += Main.TimeSlice;
        rippleHeight = Math.Max(0.0f, rippleHeight - RippleFade);
    }

    public void Reset()
    {
        rippleHeight = 0.0f;
    }

    public void Draw()
    {
        // On the plane the mirrored point is the point itself, so the reflection is sampled where
        // the quad lands on screen, with the same view and projection.
        effect.Parameters["gf4x4WorldViewProj"].SetValue(Camera.ViewProjection);
        effect.Parameters["gTexture0"].SetValue(renderTarget.GetTexture());
        effect.Parameters["gfTime"].SetValue(time);

        if (extra == Extra.Ripples)
        {
            effect.CurrentTechnique = effect.Techniques["Ripples"];
            effect.Parameters["gfRippleHeight"].SetValue(rippleHeight);
            effect.Parameters["gfRippleWaves"].SetValue((float)rippleWaves);
            effect.Parameters["gfRippleSpeed"].SetValue((float)rippleSpeed);
            effect.Parameters["gfRippleShape"].SetValue((float)rippleShape);
        }
        else
        {
            effect.CurrentTechnique = effect.Techniques["Reflect"];
        }

        graphicsDevice.VertexDeclaration = vertexDeclaration;
        effect.Begin();
        effect.CurrentTechnique.Passes[0].Begin();
        graphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, vertices.Length / 3);
        effect.CurrentTechnique.Passes[0].End();
        effect.End();
    }
}

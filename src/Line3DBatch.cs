/*
 * Collects coloured line segments and draws them all in one line-list call. Begin sets the vertex
 * declaration and the effect's matrices and opens its first pass. Draw only appends two vertices.
 * End draws the lines, closes the pass and the effect, and empties the list, so calls must run in
 * Begin, Draw, End order. The same batch can then be reused.
 */
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public class Line3DBatch {
    GraphicsDevice graphicsDevice;
    List<VertexPositionColor> vertexList;

    VertexDeclaration vertexDeclaration;
    BasicEffect basicEffect;

    public Line3DBatch(GraphicsDevice graphicsDevice) {
        this.graphicsDevice = graphicsDevice;

        vertexList = new List<VertexPositionColor>();

        vertexDeclaration = new VertexDeclaration(graphicsDevice, VertexPositionColor.VertexElements);
        // With vertex colours on, each end of a line takes its own colour, which is blended along
        // the segment.
        basicEffect = new BasicEffect(graphicsDevice, null);
        basicEffect.VertexColorEnabled = true;
    }

    /// <summary>
    /// Frees the declaration and the effect; the batch cannot draw after this.
    /// </summary>
    public void Dispose() {
        vertexDeclaration.Dispose();
        basicEffect.Dispose();
    }

    public void Begin(Matrix world, Matrix view, Matrix projection) {
        graphicsDevice.VertexDeclaration = vertexDeclaration;

        basicEffect.World = world;
        basicEffect.View = view;
        basicEffect.Projection = projection;
        basicEffect.Begin();
        basicEffect.CurrentTechnique.Passes[0].Begin();
    }

    public void Draw(Vector3 v0, Vector3 v1, Color col0, Color col1) {
        VertexPositionColor[] vertices = new VertexPositionColor[2];
        vertices[0].Position = v0;
        vertices[0].Color = col0;

        vertices[1].Position = v1;
        vertices[1].Color = col1;

        vertexList.Add(vertices[0]);
        vertexList.Add(vertices[1]);
    }

    public void End() {
        VertexPositionColor[] vertices = vertexList.ToArray();

        // A draw needs at least one primitive, so an empty batch only ends the effect.
        if (vertexList.Count > 0)
        {
            // Every Draw adds exactly two vertices, so halving the count gives the line count. For
            // example, 3 lines give 6 vertices and 3 primitives.
            graphicsDevice.DrawUserPrimitives<VertexPositionColor>(PrimitiveType.LineList, vertices, 0, vertexList.Count / 2);
        }

        basicEffect.CurrentTechnique.Passes[0].End();
        basicEffect.End();

        vertexList.Clear();
    }
}

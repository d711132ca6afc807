/*
 * Base class for simple shapes drawn with BasicEffect. A subclass adds vertices (position and
 * normal) and triangle indices, then calls InitializePrimitive, which copies them into a GPU vertex
 * buffer and index buffer and makes the shared basicEffect the first time any shape is built. Draw
 * renders the shape with a world matrix and a colour through basicEffect, whose view, projection
 * and lights the caller sets (g_LineManager does). SRT and Color are the placement and colour a
 * caller keeps with the shape; they start as the identity and white.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Peldeza.Engine
{
    public abstract class GeometricPrimitive
    {
        /// <summary>
        /// One effect shared by every primitive; null until the first InitializePrimitive.
        /// </summary>
        public static BasicEffect basicEffect;

        public Matrix SRT = Matrix.Identity;
        public Color Color = Color.White;

        private readonly List<VertexPositionNormal> vertices = new List<VertexPositionNormal>();
        private readonly List<ushort> indices = new List<ushort>();

        private VertexBuffer vertexBuffer;
        private IndexBuffer indexBuffer;

        /// <summary>
        /// The index the next AddVertex call will get.
        /// </summary>
        protected int CurrentVertex
        {
            get { return vertices.Count; }
        }

        protected void AddVertex(Vector3 in_Position, Vector3 in_Normal)
        {
            vertices.Add(new VertexPositionNormal(in_Position, in_Normal));
        }

        /// <summary>
        /// Indices are 16 bit, so a primitive holds at most 65536 vertices.
        /// </summary>
        protected void AddIndex(int in_Index)
        {
            indices.Add((ushort)in_Index);
        }

        protected void InitializePrimitive(GraphicsDevice in_Device)
        {
            vertexBuffer = new VertexBuffer(in_Device, VertexPositionNormal.VertexDeclaration, vertices.Count, BufferUsage.None);
            vertexBuffer.SetData(vertices.ToArray());

            indexBuffer = new IndexBuffer(in_Device, IndexElementSize.SixteenBits, indices.Count, BufferUsage.None);
            indexBuffer.SetData(indices.ToArray());

            if (basicEffect == null)
                basicEffect = new BasicEffect(in_Device);
        }

        /// <summary>
        /// Draws the triangles with basicEffect's current view, projection and lights; the colour's
        /// alpha becomes the effect's alpha.
        /// </summary>
        public void Draw(Matrix in_World, Color in_Color)
        {
            GraphicsDevice device = vertexBuffer.GraphicsDevice;

            basicEffect.World = in_World;
            basicEffect.DiffuseColor = in_Color.ToVector3();
            basicEffect.Alpha = in_Color.A / 255.0f;

            device.SetVertexBuffer(vertexBuffer);
            device.Indices = indexBuffer;

            for (int i = 0; i < basicEffect.CurrentTechnique.Passes.Count; i++)
            {
                basicEffect.CurrentTechnique.Passes[i].Apply();
                device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, indices.Count / 3);
            }
        }
    }
}

/*
 * Draws a camera frustum as a translucent solid box made of 12 triangles. The first call creates a
 * BasicEffect with vertex colours and 0.3 alpha and keeps it for all later calls. Each call copies
 * the frustum's eight corners into a shared vertex array, colours the near face grey and the far
 * face black, and draws with culling turned off.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Peldeza.Engine
{
    public static class BoundingFrustumRenderer
    {
        static BasicEffect effect;
        static VertexDeclaration vertDecl;
        /// <summary>
        /// One slot per frustum corner, overwritten by every Render call.
        /// </summary>
        static readonly VertexPositionColor[] verts = new VertexPositionColor[8];
        static int[] indices = new int[]
                                   {
                                       0, 1, 1, 2, 2, 3, 3, 0, // Near plane
                                       0, 4, 1, 5, 2, 6, 3, 7, // Connectors
                                       4, 5, 5, 6, 6, 7, 7, 4, // Far plane
                                   };



        public static void Render(BoundingFrustum frustum, GraphicsDevice graphicsDevice, Matrix view, Matrix projection, Color color)
        {
            // Built on the first call with the device passed in then and reused afterwards; World
            // keeps its identity default, so corners are drawn in world space.
            if (effect == null)
            {
                effect = new BasicEffect(graphicsDevice);
                effect.VertexColorEnabled = true;
                effect.LightingEnabled = false;
                effect.Alpha = .3f;

                vertDecl = new VertexDeclaration(
                    new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0),
                    new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Color, 1)
                    );
            }

            // GetCorners lists the four near-plane corners first and the four far-plane corners
            // after them, which the colouring and the triangle indices below rely on.
            Vector3[] corners = frustum.GetCorners();
            for (int i = 0; i < 8; i++)
            {
                verts[i].Position = corners[i];
            }

            verts[0].Color = Color.Gray;
            verts[1].Color = Color.Gray;
            verts[2].Color = Color.Gray;
            verts[3].Color = Color.Gray;
            verts[4].Color = Color.Black;
            verts[5].Color = Color.Black;
            verts[6].Color = Color.Black;
            verts[7].Color = Color.Black;

            // Two triangles per face of the box: 6 faces make 12 triangles and 36 indices into the
            // eight corners.
            int[] indices = new int[36]
                                {
                                    4,5,0, 5,0,1, 
                                    2,3,6, 3,7,6, 
                                    4,0,7, 0,3,7, 
                                    1,5,2, 5,2,6, 
                                    4,5,6, 4,6,7, 
                                    0,1,3, 1,3,2 
                                    
                                };

            // With culling off every triangle draws whatever its winding, so the box shows from
            // inside and outside; the device keeps this state after the call returns.
            graphicsDevice.RasterizerState = RasterizerState.CullNone;

            //set up effect
            effect.View = view;
            effect.Projection = projection;

            foreach (EffectPass ep in effect.CurrentTechnique.Passes)
            {
                ep.Apply();
                // The count of 12 primitives matches the 36 indices above.
                graphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, verts, 0, 8, indices, 0, 12);
            }
        }

        public static void Render(Vector3 Position, Vector3 Scale, GraphicsDevice graphicsDevice, Matrix view, Matrix projection, Color color, float Alpha)
        {
        }
    }
}

/*
 * Builds and draws one square tile of the 3D cloud layer that CloudMeshGrid lays out. A tile is
 * XSize by YSize cells, each CloudRenderSize world units wide and CloudThickness high. The cloud
 * pattern is value noise that repeats every (XAmount + 1) * XSize cells across and
 * (YAmount + 1) * YSize cells deep, which is the span of the whole grid: neighbouring tiles join up,
 * and a tile that wraps round to the far side of the grid still matches its new neighbours.
 * BuildFromItemType puts a box in every cloud cell, keeping the top and bottom faces and only the
 * side faces at the edge of a cloud. Draw3D moves the tile XSPEED and YSPEED world units per second
 * of total game time, wraps it to within half a grid span of the render offset (the camera), lifts
 * it to HEIGHT and draws it through one CloudPeldezaEffect shared by every tile. That effect is
 * made at the first draw, so building the grid does not need it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Peldeza.Engine
{
    public class CloudMeshGenerateRenderer
    {
        private const float CloudThickness = 4f;
        /// <summary>
        /// A cell is cloud where the noise, from 0 to 1, is above this.
        /// </summary>
        private const float CloudCover = 0.55f;
        /// <summary>
        /// Cells between the coarse noise's lattice points; the fine noise has half this.
        /// </summary>
        private const int CellsPerNoiseStep = 8;
        private const float CloudAlpha = 0.8f;

        private static readonly Color TopColor = new Color(255, 255, 255);
        private static readonly Color SideColor = new Color(230, 230, 235);
        private static readonly Color BottomColor = new Color(200, 200, 210);

        private static CloudPeldezaEffect Effect;

        /// <summary>
        /// World size of one cell: X across, Y deep (world Z).
        /// </summary>
        public Vector2 CloudRenderSize = new Vector2(12f, 12f);
        /// <summary>
        /// Where the tile's corner starts, across and deep, before it drifts.
        /// </summary>
        public float xOffsetval;
        public float yOffsetval;
        /// <summary>
        /// The grid holds XAmount + 1 by YAmount + 1 tiles.
        /// </summary>
        public int XAmount;
        public int YAmount;
        /// <summary>
        /// Drift in world units per second, across and deep.
        /// </summary>
        public float XSPEED;
        public float YSPEED;
        /// <summary>
        /// World height of the cloud bottoms.
        /// </summary>
        public float HEIGHT;

        private readonly GraphicsDevice Device;
        private readonly int XSize;
        private readonly int YSize;

        private VertexBuffer vertexBuffer;
        private IndexBuffer indexBuffer;
        private int PrimitiveCount;

        public CloudMeshGenerateRenderer(GraphicsDevice in_Device, int in_XSize, int in_YSize)
        {
            Device = in_Device;
            XSize = in_XSize;
            YSize = in_YSize;
        }

        /// <summary>
        /// Builds the tile's mesh from xOffsetval, yOffsetval, XAmount, YAmount and CloudRenderSize,
        /// so set those first. The whole seconds of in_GameTime's total time seed the pattern; tiles
        /// built with the same seed join up.
        /// </summary>
        public void BuildFromItemType(GameTime in_GameTime)
        {
            int seed = (int)in_GameTime.TotalGameTime.TotalSeconds;
            int periodX = (XAmount + 1) * XSize;
            int periodY = (YAmount + 1) * YSize;
            int firstCellX = (int)Math.Round(xOffsetval / CloudRenderSize.X);
            int firstCellY = (int)Math.Round(yOffsetval / CloudRenderSize.Y);

            List<CloudVertex> vertices = new List<CloudVertex>();
            List<int> indices = new List<int>();

            for (int x = 0; x < XSize; x++)
            {
                for (int y = 0; y < YSize; y++)
                {
                    int cellX = firstCellX + x;
                    int cellY = firstCellY + y;
                    if (!IsCloud(cellX, cellY, periodX, periodY, seed))
                        continue;

                    float x0 = x * CloudRenderSize.X;
                    float x1 = x0 + CloudRenderSize.X;
                    float z0 = y * CloudRenderSize.Y;
                    float z1 = z0 + CloudRenderSize.Y;
                    float y1 = CloudThickness;

                    AddQuad(vertices, indices, new Vector3(x0, y1, z0), new Vector3(x1, y1, z0), new Vector3(x1, y1, z1), new Vector3(x0, y1, z1), Vector3.Up, TopColor);
                    AddQuad(vertices, indices, new Vector3(x0, 0, z0), new Vector3(x1, 0, z0), new Vector3(x1, 0, z1), new Vector3(x0, 0, z1), Vector3.Down, BottomColor);

                    if (!IsCloud(cellX - 1, cellY, periodX, periodY, seed))
                        AddQuad(vertices, indices, new Vector3(x0, 0, z0), new Vector3(x0, y1, z0), new Vector3(x0, y1, z1), new Vector3(x0, 0, z1), Vector3.Left, SideColor);
                    if (!IsCloud(cellX + 1, cellY, periodX, periodY, seed))
                        AddQuad(vertices, indices, new Vector3(x1, 0, z0), new Vector3(x1, y1, z0), new Vector3(x1, y1, z1), new Vector3(x1, 0, z1), Vector3.Right, SideColor);
                    if (!IsCloud(cellX, cellY - 1, periodX, periodY, seed))
                        AddQuad(vertices, indices, new Vector3(x0, 0, z0), new Vector3(x1, 0, z0), new Vector3(x1, y1, z0), new Vector3(x0, y1, z0), Vector3.Forward, SideColor);
                    if (!IsCloud(cellX, cellY + 1, periodX, periodY, seed))
                        AddQuad(vertices, indices, new Vector3(x0, 0, z1), new Vector3(x1, 0, z1), new Vector3(x1, y1, z1), new Vector3(x0, y1, z1), Vector3.Backward, SideColor);
                }
            }

            if (vertexBuffer != null)
            {
                vertexBuffer.Dispose();
                indexBuffer.Dispose();
                vertexBuffer = null;
                indexBuffer = null;
            }

            PrimitiveCount = indices.Count / 3;
            if (PrimitiveCount == 0)
                return;

            vertexBuffer = new VertexBuffer(Device, CloudVertex.VertexDeclaration, vertices.Count, BufferUsage.WriteOnly);
            vertexBuffer.SetData(vertices.ToArray());

            if (vertices.Count <= ushort.MaxValue + 1)
            {
                ushort[] shortIndices = new ushort[indices.Count];
                for (int i = 0; i < indices.Count; i++)
                    shortIndices[i] = (ushort)indices[i];

                indexBuffer = new IndexBuffer(Device, IndexElementSize.SixteenBits, shortIndices.Length, BufferUsage.WriteOnly);
                indexBuffer.SetData(shortIndices);
            }
            else
            {
                indexBuffer = new IndexBuffer(Device, IndexElementSize.ThirtyTwoBits, indices.Count, BufferUsage.WriteOnly);
                indexBuffer.SetData(indices.ToArray());
            }
        }

        public void Draw3D(GameTime in_GameTime, ref Matrix in_View, ref Matrix in_Projection, Vector3 in_RenderOffset)
        {
            if (PrimitiveCount == 0)
                return;

            if (Effect == null)
                Effect = new CloudPeldezaEffect();

            double seconds = in_GameTime.TotalGameTime.TotalSeconds;
            float tileWidth = XSize * CloudRenderSize.X;
            float tileDepth = YSize * CloudRenderSize.Y;
            float x = WrapNear(xOffsetval + XSPEED * seconds, in_RenderOffset.X, tileWidth, (XAmount + 1) * tileWidth);
            float z = WrapNear(yOffsetval + YSPEED * seconds, in_RenderOffset.Z, tileDepth, (YAmount + 1) * tileDepth);

            float brightness = SkyDome.GET != null ? SkyDome.GET.SkyBrightnessWithMin : 1f;
            // However the tiles have wrapped, the grid reaches at least this far from the camera.
            float reach = Math.Min(XAmount * tileWidth, YAmount * tileDepth) / 2f;

            // View and projection first: the World setter multiplies by them.
            Effect.View = in_View;
            Effect.Projection = in_Projection;
            Effect.World = Matrix.CreateTranslation(x, HEIGHT, z);
            Effect.Color = new Vector4(brightness, brightness, brightness, CloudAlpha);
            // Distances from the camera where the clouds start to fade (x) and are gone (y), so the
            // edge where tiles wrap round is never seen.
            Effect.FadeDistance = new Vector4(reach * 0.5f, reach, 0, 0);

            Device.SetVertexBuffer(vertexBuffer);
            Device.Indices = indexBuffer;
            Effect.Apply();
            Device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, PrimitiveCount);
        }

        /// <summary>
        /// Moves a tile starting at in_Start by whole spans so that its middle lies within half a
        /// span of in_Centre, and gives its new start.
        /// </summary>
        private static float WrapNear(double in_Start, float in_Centre, float in_TileSize, float in_Span)
        {
            double fromWindowStart = in_Start + in_TileSize / 2.0 - in_Centre + in_Span / 2.0;
            fromWindowStart -= Math.Floor(fromWindowStart / in_Span) * in_Span;
            return (float)(in_Centre + fromWindowStart - in_Span / 2.0 - in_TileSize / 2.0);
        }

        /// <summary>
        /// Adds a quad from four corners in order round its edge, wound so that it faces along
        /// in_Normal (clockwise seen from that side, which the grid's rasterizer state keeps).
        /// </summary>
        private static void AddQuad(List<CloudVertex> in_Vertices, List<int> in_Indices, Vector3 in_A, Vector3 in_B, Vector3 in_C, Vector3 in_D, Vector3 in_Normal, Color in_Color)
        {
            int first = in_Vertices.Count;
            in_Vertices.Add(new CloudVertex(in_A, in_Color, in_Normal));
            in_Vertices.Add(new CloudVertex(in_B, in_Color, in_Normal));
            in_Vertices.Add(new CloudVertex(in_C, in_Color, in_Normal));
            in_Vertices.Add(new CloudVertex(in_D, in_Color, in_Normal));

            if (Vector3.Dot(Vector3.Cross(in_B - in_A, in_C - in_A), in_Normal) < 0)
            {
                in_Indices.Add(first); in_Indices.Add(first + 1); in_Indices.Add(first + 2);
                in_Indices.Add(first); in_Indices.Add(first + 2); in_Indices.Add(first + 3);
            }
            else
            {
                in_Indices.Add(first); in_Indices.Add(first + 2); in_Indices.Add(first + 1);
                in_Indices.Add(first); in_Indices.Add(first + 3); in_Indices.Add(first + 2);
            }
        }

        private static bool IsCloud(int in_CellX, int in_CellY, int in_PeriodX, int in_PeriodY, int in_Seed)
        {
            int stepsX = Math.Max(1, in_PeriodX / CellsPerNoiseStep);
            int stepsY = Math.Max(1, in_PeriodY / CellsPerNoiseStep);

            float coarse = PeriodicNoise(in_CellX, in_CellY, in_PeriodX, in_PeriodY, stepsX, stepsY, in_Seed);
            float fine = PeriodicNoise(in_CellX, in_CellY, in_PeriodX, in_PeriodY, stepsX * 2, stepsY * 2, in_Seed + 1);
            return coarse * 0.7f + fine * 0.3f > CloudCover;
        }

        /// <summary>
        /// Smoothed value noise from 0 to 1 over cells, repeating every in_PeriodX by in_PeriodY
        /// cells, with in_StepsX by in_StepsY random lattice values in one period.
        /// </summary>
        private static float PeriodicNoise(int in_CellX, int in_CellY, int in_PeriodX, int in_PeriodY, int in_StepsX, int in_StepsY, int in_Seed)
        {
            double u = PositiveModulo(in_CellX, in_PeriodX) * (double)in_StepsX / in_PeriodX;
            double v = PositiveModulo(in_CellY, in_PeriodY) * (double)in_StepsY / in_PeriodY;

            int i0 = (int)u;
            int j0 = (int)v;
            int i1 = (i0 + 1) % in_StepsX;
            int j1 = (j0 + 1) % in_StepsY;
            float fu = SmoothStep((float)(u - i0));
            float fv = SmoothStep((float)(v - j0));

            float top = MathHelper.Lerp(Hash(i0, j0, in_Seed), Hash(i1, j0, in_Seed), fu);
            float bottom = MathHelper.Lerp(Hash(i0, j1, in_Seed), Hash(i1, j1, in_Seed), fu);
            return MathHelper.Lerp(top, bottom, fv);
        }

        private static float SmoothStep(float in_T)
        {
            return in_T * in_T * (3f - 2f * in_T);
        }

        private static int PositiveModulo(int in_Value, int in_Period)
        {
            int result = in_Value % in_Period;
            return result < 0 ? result + in_Period : result;
        }

        /// <summary>
        /// A repeatable value from 0 to 1 for one lattice point.
        /// </summary>
        private static float Hash(int in_X, int in_Y, int in_Seed)
        {
            uint h = (uint)in_X * 374761393u + (uint)in_Y * 668265263u + (uint)in_Seed * 2246822519u;
            h = (h ^ (h >> 13)) * 1274126177u;
            h ^= h >> 16;
            return (h >> 8) / 16777216f;
        }
    }
}

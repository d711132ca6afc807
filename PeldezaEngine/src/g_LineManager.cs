/*
 * Collects debug line segments and simple shapes from anywhere in the game through static methods,
 * then draws them in one batch per Render call. There are three kinds of line. Temporary lines are
 * vertex pairs in TempLines. Persistent lines live in parallel begin, end and color lists. Timed
 * lines also live in parallel lists, and their time to live counts down by the step passed to
 * Render. Render expires timed lines, copies persistent and timed lines into TempLines, draws
 * TempLines as a line list, and then draws queued GeometricPrimitive shapes lit from the sky dome.
 * LoadContent must run before Render, because it creates the effect and stores the device.
 */
using Peldeza.MathHelpers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Peldeza.Engine
{
    public class g_LineManager : PeldezaManagerInterface
    {
        public static readonly g_LineManager GET = new g_LineManager();

        /// <summary>
        /// The storage is static and shared, yet the constructor reassigns it, so building another
        /// instance discards every line queued through the static methods.
        /// </summary>
        private static MicroList<Vector3> LinesBegin;
        private static MicroList<Vector3> LinesEnd;

        /// <summary>
        /// The four TTL lists are parallel: index i in each one describes the same timed line, so
        /// they have to grow and shrink together.
        /// </summary>
        private static MicroList<Vector3> LinesTTLBegin;
        private static MicroList<Vector3> LinesTTLEnd;
        private static MicroList<Color> LinesTTLColors;
        private static MicroList<float> LinesTTL;


        private static MicroList<Color> LinesColors;
        /// <summary>
        /// Vertices are stored in pairs, two per segment, because Render draws this list as a
        /// LineList with Count / 2 primitives.
        /// </summary>
        private static MicroList<VertexPositionColor> TempLines;
        /// <summary>
        /// Holds endpoint pairs with no color. Render in this class neither draws nor clears this
        /// list.
        /// </summary>
        public static MicroList<Vector3> ThickLines;

        public GraphicsDevice Device;

        RasterizerState RS = new RasterizerState
        {
            DepthBias = .01f,
            CullMode = CullMode.None,

            // Slope depth biasing sometimes works even better than a constant depth bias, as it ensures the amount of biasing adapts correctly for geometry at various different angles.
            SlopeScaleDepthBias = 1f,
        };
        BasicEffect effect;

        public System.Collections.Generic.List<GeometricPrimitive> primitives = new System.Collections.Generic.List<GeometricPrimitive>();

        public g_LineManager() : base("Line Manager") 
        {

            LinesTTLBegin = new MicroList<Vector3>(500);
            LinesTTLEnd = new MicroList<Vector3>(500);
            LinesTTL = new MicroList<float>(500);
            LinesTTLColors = new MicroList<Color>(500);

            LinesBegin = new MicroList<Vector3>(500);
            LinesEnd = new MicroList<Vector3>(500);
            LinesColors = new MicroList<Color>(500);

            // TempLines starts at twice the per-line capacity because each segment takes two
            // vertices here.
            TempLines = new MicroList<VertexPositionColor>(1000);
            ThickLines = new MicroList<Vector3>(100);

        }

        /// <summary>
        /// Lighting is off and vertex colors are on, so each line shows exactly the color stored in
        /// its vertices.
        /// </summary>
        public override void LoadContent(ContentManager in_Loader, GraphicsDevice in_Device)
        {
            Device = in_Device;
            effect = new BasicEffect(Device);
            effect.VertexColorEnabled = true;

            effect.SpecularPower = 0;
            effect.LightingEnabled = false;
        }

        public static void AddPersistantTTL(Vector3 in_Begin, Vector3 in_End, Color col, float TTL)
        {
            // If the parallel lists ever disagree in length, every timed line is dropped so the
            // lists line up again before the new entry is appended.
            if (LinesTTLBegin.Count != LinesTTLEnd.Count)
            {
                LinesTTLBegin.Clear(); LinesTTLEnd.Clear(); LinesTTL.Clear(); LinesTTLColors.Clear();
            }
            else if (LinesTTL.Count != LinesTTLBegin.Count)
            {
                LinesTTLBegin.Clear(); LinesTTLEnd.Clear(); LinesTTL.Clear(); LinesTTLColors.Clear();
            }

            LinesTTLBegin.Add(in_Begin);
            LinesTTLEnd.Add(in_End);
            LinesTTLColors.Add(col);
            LinesTTL.Add(TTL);
        }
        /// <summary>
        /// Persistent lines stay until a Clear method runs and are copied into TempLines on every
        /// Render call. This overload colors them red.
        /// </summary>
        public static void AddPersistant(Vector3 in_Begin, Vector3 in_End)
        {
            LinesBegin.Add(in_Begin);
            LinesEnd.Add(in_End);
            LinesColors.Add(Color.Red);
        }

        public static void AddPersistant(Vector3 in_Begin, Vector3 in_End, Color in_col)
        {
            LinesBegin.Add(in_Begin);
            LinesEnd.Add(in_End);
            LinesColors.Add(in_col);
        }


        /// <summary>
        /// A temporary line lasts only until TempLines is cleared, which Render does at its end
        /// when clearLines is true.
        /// </summary>
        public static void Add(Vector3 in_Begin, Vector3 in_End, Color in_Color)
        {
            TempLines.Add(new VertexPositionColor(in_Begin, in_Color));
            TempLines.Add(new VertexPositionColor(in_End, in_Color));
        }

        public static void AddThick(Vector3 in_Begin, Vector3 in_End, Color in_Color)
        {
            ThickLines.Add(in_Begin);
            ThickLines.Add(in_End);
        }

        /// <summary>
        /// The Vector3D overloads convert through ToVector3 before storing, since the vertex lists
        /// hold Vector3.
        /// </summary>
        public static void Add(Vector3D in_Begin, Vector3D in_End, Color in_Color)
        {
            TempLines.Add(new VertexPositionColor(in_Begin.ToVector3(), in_Color));
            TempLines.Add(new VertexPositionColor(in_End.ToVector3(), in_Color));
        }

        public static void AddThick(Vector3D in_Begin, Vector3D in_End, Color in_Color)
        {
            ThickLines.Add(in_Begin.ToVector3());
            ThickLines.Add(in_End.ToVector3());
        }

        /// <summary>
        /// The line list interpolates the color between the two endpoints, so this overload gives a
        /// gradient.
        /// </summary>
        public static void Add(Vector3 in_Begin, Vector3 in_End, Color in_ColorStart, Color in_ColorEnd)
        {
            TempLines.Add(new VertexPositionColor(in_Begin, in_ColorStart));
            TempLines.Add(new VertexPositionColor(in_End, in_ColorEnd));
        }
        public static void AddBox(ref BoundingBox bb, Color col)
        {
            // Converts min and max into center and size. For example, Min (0,0,0) and Max (2,4,2)
            // give center (1,2,1) and scale (2,4,2).
            Vector3 Scale = bb.Max - bb.Min;
            AddBox((bb.Max + bb.Min) / 2, Scale, col);
        }

        // The same thing as above, but in thick lines!
        public static void AddBoxThick(Vector3 in_CenterPosition, Vector3 in_Scale, Color in_Color)
        {
            // Uses the same corner layout as AddBox but pushes 24 points into ThickLines, which
            // stores no color.
            Vector3 halfScale = new Vector3(in_Scale.X / 2, in_Scale.Y / 2, in_Scale.Z / 2);
            Vector3 Position = in_CenterPosition - halfScale;

            Vector3 Three = Position + new Vector3(0, in_Scale.Y, 0);
            Vector3 Two = Position + new Vector3(in_Scale.X, 0, 0);
            Vector3 Four = new Vector3(0, 0, in_Scale.Z);

            ThickLines.Add(Position);
            ThickLines.Add(Three);

            ThickLines.Add(Two);
            ThickLines.Add(Position + new Vector3(in_Scale.X, in_Scale.Y, 0));

            ThickLines.Add(Position);
            ThickLines.Add(Two);

            ThickLines.Add(Three);
            ThickLines.Add(Position + new Vector3(in_Scale.X, in_Scale.Y, 0));

            ThickLines.Add(Position + Four);
            ThickLines.Add(Position + new Vector3(0, in_Scale.Y, in_Scale.Z));

            ThickLines.Add(Position + new Vector3(in_Scale.X, 0, in_Scale.Z));
            ThickLines.Add(Position + new Vector3(in_Scale.X, in_Scale.Y, in_Scale.Z));

            ThickLines.Add(Position + Four);
            ThickLines.Add(Position + new Vector3(in_Scale.X, 0, in_Scale.Z));

            ThickLines.Add(Position + new Vector3(0, in_Scale.Y, in_Scale.Z));
            ThickLines.Add(Position + new Vector3(in_Scale.X, in_Scale.Y, in_Scale.Z));

            ThickLines.Add(Position + new Vector3(in_Scale.X, in_Scale.Y, 0));
            ThickLines.Add(Position + new Vector3(in_Scale.X, in_Scale.Y, in_Scale.Z));

            ThickLines.Add(Two);
            ThickLines.Add(Two + Four);

            ThickLines.Add(Position);
            ThickLines.Add(Position + Four);

            ThickLines.Add(Three);
            ThickLines.Add(Three + Four);
        }

        public static void AddBox(Vector3 in_CenterPosition, Vector3 in_Scale, Color in_Color)
        {
            Vector3 halfScale = new Vector3(in_Scale.X / 2, in_Scale.Y / 2, in_Scale.Z / 2);
            // Position is the minimum corner. Two and Three are its neighbors along X and Y, while
            // Four is an offset along Z, not a corner. For center (0,0,0) and scale (2,4,6),
            // Position is (-1,-2,-3), Two is (1,-2,-3) and Three is (-1,2,-3).
            Vector3 Position = in_CenterPosition - halfScale;

            Vector3 Three = Position + new Vector3(0, in_Scale.Y, 0);
            Vector3 Two = Position + new Vector3(in_Scale.X, 0, 0);
            Vector3 Four = new Vector3(0, 0, in_Scale.Z);

            // The twelve pairs below are the box's twelve edges: four on the near Z face, four on
            // the far face, and four joining the two faces.
            TempLines.Add(new VertexPositionColor(Position, in_Color));
            TempLines.Add(new VertexPositionColor(Three, in_Color));

            TempLines.Add(new VertexPositionColor(Two, in_Color));
            TempLines.Add(new VertexPositionColor(Position + new Vector3(in_Scale.X, in_Scale.Y, 0), in_Color));

            TempLines.Add(new VertexPositionColor(Position, in_Color));
            TempLines.Add(new VertexPositionColor(Two, in_Color));

            TempLines.Add(new VertexPositionColor(Three, in_Color));
            TempLines.Add(new VertexPositionColor(Position + new Vector3(in_Scale.X, in_Scale.Y, 0), in_Color));

            TempLines.Add(new VertexPositionColor(Position + Four, in_Color));
            TempLines.Add(new VertexPositionColor(Position + new Vector3(0, in_Scale.Y, in_Scale.Z), in_Color));

            TempLines.Add(new VertexPositionColor(Position + new Vector3(in_Scale.X, 0, in_Scale.Z), in_Color));
            TempLines.Add(new VertexPositionColor(Position + new Vector3(in_Scale.X, in_Scale.Y, in_Scale.Z), in_Color));

            TempLines.Add(new VertexPositionColor(Position + Four, in_Color));
            TempLines.Add(new VertexPositionColor(Position + new Vector3(in_Scale.X, 0, in_Scale.Z), in_Color));

            TempLines.Add(new VertexPositionColor(Position + new Vector3(0, in_Scale.Y, in_Scale.Z), in_Color));
            TempLines.Add(new VertexPositionColor(Position + new Vector3(in_Scale.X, in_Scale.Y, in_Scale.Z), in_Color));

            TempLines.Add(new VertexPositionColor(Position + new Vector3(in_Scale.X, in_Scale.Y, 0), in_Color));
            TempLines.Add(new VertexPositionColor(Position + new Vector3(in_Scale.X, in_Scale.Y, in_Scale.Z), in_Color));

            TempLines.Add(new VertexPositionColor(Two, in_Color));
            TempLines.Add(new VertexPositionColor(Two + Four, in_Color));

            TempLines.Add(new VertexPositionColor(Position, in_Color));
            TempLines.Add(new VertexPositionColor(Position + Four, in_Color));

            TempLines.Add(new VertexPositionColor(Three, in_Color));
            TempLines.Add(new VertexPositionColor(Three + Four, in_Color));
        }

        public static void AddBoxTTL(Vector3 in_CenterPosition, Vector3 in_Scale, Color in_Color, float TTL)
        {
            Vector3 halfScale = new Vector3(in_Scale.X / 2, in_Scale.Y / 2, in_Scale.Z / 2);
            Vector3 Position = in_CenterPosition - halfScale;

            Vector3 Three = Position + new Vector3(0, in_Scale.Y, 0);
            Vector3 Two = Position + new Vector3(in_Scale.X, 0, 0);
            Vector3 Four = new Vector3(0, 0, in_Scale.Z);

            // Adds the same twelve edges as AddBox, each one a separate timed line with the same
            // TTL, so they expire together once Render's time steps use the TTL up.
            AddPersistantTTL(Position, Three, in_Color, TTL);

            AddPersistantTTL(Two, Position + new Vector3(in_Scale.X, in_Scale.Y, 0), in_Color, TTL);

            AddPersistantTTL(Position, Two, in_Color, TTL);

            AddPersistantTTL(Three, Position + new Vector3(in_Scale.X, in_Scale.Y, 0), in_Color, TTL);

            AddPersistantTTL(Position + Four, Position + new Vector3(0, in_Scale.Y, in_Scale.Z), in_Color, TTL);

            AddPersistantTTL(Position + new Vector3(in_Scale.X, 0, in_Scale.Z), Position + new Vector3(in_Scale.X, in_Scale.Y, in_Scale.Z), in_Color, TTL);

            AddPersistantTTL(Position + Four, Position + new Vector3(in_Scale.X, 0, in_Scale.Z), in_Color, TTL);

            AddPersistantTTL(Position + new Vector3(0, in_Scale.Y, in_Scale.Z), Position + new Vector3(in_Scale.X, in_Scale.Y, in_Scale.Z), in_Color, TTL);

            AddPersistantTTL(Position + new Vector3(in_Scale.X, in_Scale.Y, 0), Position + new Vector3(in_Scale.X, in_Scale.Y, in_Scale.Z), in_Color, TTL);

            AddPersistantTTL(Two, Two + Four, in_Color, TTL);

            AddPersistantTTL(Position, Position + Four, in_Color, TTL);

            AddPersistantTTL(Three, Three + Four, in_Color, TTL);
        }

        public static void AddThickBox(Vector3 in_CenterPosition, Vector3 in_Scale, Color in_Color, float Dist)
        {
            // Draws two outlines. The second is larger by Dist along each axis, so it sits Dist/2
            // outside each face. With scale 1 and Dist 0.2, the outer box is 1.2 wide and 0.1
            // beyond each face.
            AddBox(in_CenterPosition, in_Scale, in_Color);
            AddBox(in_CenterPosition, in_Scale + new Vector3(Dist), in_Color);
        }

        public override void Dispose()
        {
            // Needs LoadContent to have run, because that is where effect is created.
            effect.Dispose();
        }
        public void Render(ref Matrix View, ref Matrix Projection, ref Matrix worldMatrix, bool clearLines, float TimeStep)
        {
            // Any exception in the expiry and copy steps is swallowed, and drawing goes on with
            // whatever made it into TempLines.
            try
            {
                // Each timed line loses TimeStep. An expired line is removed from all four lists,
                // and ii steps back so the element that shifted into that slot is checked as well.
                // For example, a TTL of 0.5 with steps of 0.2 goes 0.3, then 0.1, then -0.1, and
                // the line is removed on the third call.
                for (int ii = 0; ii < LinesTTL.Count; ii++)
                {
                    LinesTTL[ii] = LinesTTL[ii] - TimeStep;

                    if (LinesTTL[ii] < 0)
                    {
                        if (LinesTTLBegin.Count >= ii)
                        {
                            LinesTTLBegin.RemoveAt(ii);
                        }

                        if (LinesTTLEnd.Count >= ii)
                        {
                            LinesTTLEnd.RemoveAt(ii);
                        }
                        LinesTTL.RemoveAt(ii);
                        LinesTTLColors.RemoveAt(ii);
                        ii--;
                    }
                }

                // Persistent and timed lines are copied into TempLines on every call. If
                // clearLines is false, the next call appends them again next to the earlier
                // copies.
                for (int i = 0; i < LinesBegin.Count; i++)
                {
                    Add(LinesBegin[i], LinesEnd[i], LinesColors[i]);
                }

                for (int i = 0; i < LinesTTLBegin.Count; i++)
                {
                    Add(LinesTTLBegin[i], LinesTTLEnd[i], LinesTTLColors[i]);
                }
            }
            catch { }

            effect.View = View;
            effect.Projection = Projection;
            effect.World = worldMatrix;

            // At least two vertices are needed to make one segment.
            if (TempLines.Count > 1)
            {
                for (int i = 0; i < effect.CurrentTechnique.Passes.Count; i++)
                {
                    EffectPass pass = effect.CurrentTechnique.Passes[i];
                    pass.Apply();

                    // The maximum size of the CURRENT primitive's vertex buffer is a ushortmax, but doing really large draw calls is bad.
                    // solution: hack the line renderer to issue multiple DrawPrimitives calls serially to send as much data as possible.
                    if (TempLines.Count > 65535)
                    {
                        // Chunks of 65534 vertices keep each pair whole. For 70000 vertices, the
                        // first draw starts at 0 with 65534 vertices, which is 32767 lines. The
                        // second starts at 65534 with 4466 vertices, which is 2233 lines.
                        for (int skipIndex = 0; skipIndex < TempLines.Count; skipIndex += 65534)
                        {
                            int countToDraw = TempLines.Count - skipIndex >= 65534 ? 65534 : TempLines.Count - skipIndex;
                            Device.DrawUserPrimitives(PrimitiveType.LineList, TempLines._items, skipIndex, countToDraw / 2);
                        }
                    }
                    else
                    {
                        // Draws Count / 2 lines. The Add methods always append whole pairs, so no
                        // vertex is left over.
                        Device.DrawUserPrimitives(PrimitiveType.LineList, TempLines._items, 0, TempLines.Count / 2);
                    }
                }
            }

            // Shapes are drawn only once GeometricPrimitive.basicEffect exists. Until then, queued
            // primitives are skipped, though they are still cleared below.
            if (GeometricPrimitive.basicEffect != null)
            {
                GeometricPrimitive.basicEffect.View = View;
                GeometricPrimitive.basicEffect.Projection = Projection;
                GeometricPrimitive.basicEffect.EnableDefaultLighting();
                GeometricPrimitive.basicEffect.PreferPerPixelLighting = false;

                // White is used when there is no SkyDome instance. With a brightness of (1,1,1),
                // ambient becomes 0.5, the first light 0.6 and the second 0.35 per channel, and
                // both lights point along the same direction.
                Vector3 col = Vector3.One;
                Vector3 col2 = Vector3.One;
                Vector3 LightDirection = Vector3.One;

                if (SkyDome.GET != null)
                {
                    col = SkyDome.GET.TerrainBrightnessV3WithMin;
                    col2 = SkyDome.GET.TerrainBrightnessV3WithMin * .6f;
                    LightDirection = SkyDome.GET.SunLightDirection;

                }

                GeometricPrimitive.basicEffect.AmbientLightColor = col * .5f;

                GeometricPrimitive.basicEffect.DirectionalLight0.DiffuseColor = col2;
                GeometricPrimitive.basicEffect.DirectionalLight0.SpecularColor = GeometricPrimitive.basicEffect.DirectionalLight0.DiffuseColor;
                GeometricPrimitive.basicEffect.DirectionalLight0.Direction = LightDirection;

                GeometricPrimitive.basicEffect.DirectionalLight1.DiffuseColor = new Vector3(.1f, .1f, .1f) + (col * .25f);
                GeometricPrimitive.basicEffect.DirectionalLight1.SpecularColor = GeometricPrimitive.basicEffect.DirectionalLight1.DiffuseColor;
                GeometricPrimitive.basicEffect.DirectionalLight1.Direction = LightDirection;


                for (int i = 0; i < primitives.Count; i++)
                {
                    // Each primitive's own SRT matrix is applied before the shared world matrix.
                    primitives[i].Draw(primitives[i].SRT * worldMatrix, primitives[i].Color);
                }
            }

            // Only the per-frame TempLines and primitives are emptied here. Persistent and timed
            // lines survive until they are cleared or expire.
            if (clearLines)
            {
                primitives.Clear();
                TempLines.Clear();
            }
        }

        public static void ClearPersistantLines()
        {
            // Drops persistent and timed lines but leaves TempLines, so lines already queued for
            // this frame still draw.
            LinesBegin.Clear();
            LinesEnd.Clear();
            LinesColors.Clear();

            LinesTTLBegin.Clear();
            LinesTTLEnd.Clear();
            LinesTTL.Clear();
            LinesTTLColors.Clear();
        }
        public static void ClearAllLines()
        {
            // Clears persistent and temporary lines but keeps timed lines, which go on drawing
            // until they expire.
            LinesBegin.Clear();
            LinesEnd.Clear();
            LinesColors.Clear();
            TempLines.Clear();
        }
        public static void ClearTempLines()
        {
            TempLines.Clear();
        }
    }
}

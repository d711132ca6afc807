/*
 * Defines a vertex format with position, normal and color, and a grid of cloud renderers that draw
 * with it. The grid constructor creates (XAmount+1)×(YAmount+1) renderers. It gives each one a
 * fixed offset plus the shared speeds and height, then builds its mesh at once. Draw sets blend,
 * depth and rasterizer state on the device once, then has every renderer draw itself with the
 * given view, projection and render offset. Update and Draw do nothing while Enabled is false.
 */
namespace Peldeza.Engine
{
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    public struct CloudVertex : IVertexType
    {
        public static readonly VertexDeclaration VertexDeclaration;
        public Vector3 Position;
        public Vector3 Normal;
        public Color Color;

        static CloudVertex()
        {
            // The offsets follow the packed field sizes: Position takes 12 bytes from offset 0,
            // Normal 12 bytes from 12, and Color 4 bytes from 24, for a 28-byte vertex.
            var d = new VertexDeclaration(
                new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0),
                new VertexElement(12, VertexElementFormat.Vector3, VertexElementUsage.Normal, 0),
                new VertexElement(24, VertexElementFormat.Color, VertexElementUsage.Color, 0));
            d.Name = "CloudVertex.VertexDeclaration";

            VertexDeclaration = d;
        }

        public CloudVertex(Vector3 position, Color color, Vector3 normal)
        {
            this.Position = position;
            this.Color = color;
            this.Normal = normal;
        }

        VertexDeclaration IVertexType.VertexDeclaration
        {
            get
            {
                return VertexDeclaration;
            }
        }

        /// <summary>
        /// Equality compares Color and Position only, so vertices that differ only in Normal are
        /// equal.
        /// </summary>
        public static bool operator ==(CloudVertex left, CloudVertex right)
        {
            return left.Color == right.Color && left.Position == right.Position;
        }

        public static bool operator !=(CloudVertex left, CloudVertex right)
        {
            return !(left == right);
        }

        public override string ToString()
        {
            return string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "{{Position:{0} Color:{1}}}",
                this.Position,
                this.Color);
        }

        public override bool Equals(object obj)
        {
            if (obj == null || obj.GetType() != this.GetType())
            {
                return false;
            }

            return this == (CloudVertex)obj;
        }
    }


    public class CloudMeshGrid
    {
        private readonly int Xamount;
        private readonly int Xsize;
        private readonly int Yamount;
        private readonly int Ysize;
        private readonly List<CloudMeshGenerateRenderer> CloudBuffers = new List<CloudMeshGenerateRenderer>();


        /// <summary>
        /// This is standard alpha blending: result = source × alpha + destination × (1 − alpha).
        /// Alpha is left out of ColorWriteChannels, so the target's alpha channel is never written.
        /// </summary>
        private readonly BlendState CloudRenderState = new BlendState
        {
            ColorWriteChannels = ColorWriteChannels.Red | ColorWriteChannels.Green | ColorWriteChannels.Blue,

            AlphaSourceBlend = Blend.SourceAlpha,
            AlphaDestinationBlend = Blend.InverseSourceAlpha,
            ColorSourceBlend = Blend.SourceAlpha,
            ColorDestinationBlend = Blend.InverseSourceAlpha
        };

        /// <summary>
        /// Counter-clockwise faces are culled, so only clockwise-wound triangles are drawn.
        /// </summary>
        private readonly RasterizerState rasterizerState = new RasterizerState { DepthBias = 0.5f, CullMode = CullMode.CullCounterClockwiseFace };

        public bool Enabled = true;

        public CloudMeshGrid(int in_XAmount, int in_YAmount, int in_XSize, int in_YSize, GraphicsDevice in_Device,float in_XSpeed,float in_YSpeed,int in_Height)
        {
            Xamount = in_XAmount;
            Yamount = in_YAmount;
            Xsize = in_XSize;
            Ysize = in_YSize;

            // Both loops run one past their amount, so an XAmount of 2 and a YAmount of 2 give 9
            // renderers.
            for (int x = 0; x < in_XAmount + 1; x++)
            {
                for (int y = 0; y < in_YAmount + 1; y++)
                {
                    var cgm = new CloudMeshGenerateRenderer(in_Device, in_XSize, in_YSize);
                    CloudBuffers.Add(cgm);

                    // Example with Xsize 10, Xamount 3 and CloudRenderSize.X 1: the columns start
                    // at 0, 10, 20 and 30, each minus 30, giving −30, −20, −10 and 0.
                    cgm.xOffsetval = x * Xsize * cgm.CloudRenderSize.X - (Xsize * (Xamount + 1) * 0.75f * cgm.CloudRenderSize.X);
                    cgm.yOffsetval = y * Ysize * cgm.CloudRenderSize.Y - (Ysize * (Yamount + 1) * 0.75f * cgm.CloudRenderSize.Y);
                    cgm.XAmount = Xamount;
                    cgm.YAmount = Yamount;
                    cgm.XSPEED = in_XSpeed;
                    cgm.YSPEED = in_YSpeed;
                    cgm.HEIGHT = in_Height;
                    // Offsets, amounts, speeds and height are all assigned before this build call,
                    // which receives a fresh GameTime.
                    cgm.BuildFromItemType(new GameTime());
                }
            }
        }

        public void Update(GameTime in_GameTime)
        {
            if (!Enabled)
            {
                return;
            }

            foreach (CloudMeshGenerateRenderer cb in CloudBuffers)
            {
            }
        }

        public void Draw(GameTime in_GameTime, ref Matrix View, ref Matrix Proj,Vector3 RenderOffset)
        {
            if (!Enabled)
            {
                return;
            }

            g_Camera2D.Device.BlendState = CloudRenderState;
            // DepthRead tests against existing depth but writes none, so scene geometry can hide
            // the clouds while the clouds never hide each other by depth.
            g_Camera2D.Device.DepthStencilState = DepthStencilState.DepthRead;
            g_Camera2D.Device.RasterizerState = rasterizerState;

            // Renderers are drawn from the last created to the first, and these device states stay
            // set after Draw returns.
            for (int index = CloudBuffers.Count - 1; index >= 0; index--)
            {
                CloudBuffers[index].Draw3D(in_GameTime, ref View, ref Proj,RenderOffset);
            }
        }
    }
}

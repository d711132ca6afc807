/*
 * Reads back what drawing code leaves in a render target, for tests that run inside a game's Draw:
 * Draw sets a new target on the engine's device, clears it, runs the drawing and gives its pixels.
 * InFirstDraw runs the program's game and calls the test once, at the end of its first Draw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Peldeza.Engine;
using PeldezaStart;

namespace PeldezaTests
{
    public class PixelReader
    {
        public readonly int Width;
        public readonly Color[] Data;

        private PixelReader(int in_Width, Color[] in_Data)
        {
            Width = in_Width;
            Data = in_Data;
        }

        public static StartGame InFirstDraw(Action<StartGame> in_Draw)
        {
            // Several updates can come before the first Draw while the game catches up.
            return GameRunner.Run(600, null, (Game, Frame) =>
            {
                if (Frame == 0)
                {
                    in_Draw(Game);
                    Game.Exit();
                }
            });
        }

        public static PixelReader Draw(int in_Width, int in_Height, Color in_Clear, Action in_Draw)
        {
            GraphicsDevice Device = g_Camera2D.Device;
            RenderTarget2D Target = new RenderTarget2D(Device, in_Width, in_Height, false, SurfaceFormat.Color, DepthFormat.Depth24);
            Device.SetRenderTarget(Target);
            Device.Clear(in_Clear);
            in_Draw();
            Device.SetRenderTarget(null);
            Color[] Data = new Color[in_Width * in_Height];
            Target.GetData(Data);
            Target.Dispose();
            return new PixelReader(in_Width, Data);
        }

        public Color this[int in_X, int in_Y]
        {
            get { return Data[in_Y * Width + in_X]; }
        }

        /// <summary>
        /// How many pixels in in_Area are in_Colour.
        /// </summary>
        public int Count(Rectangle in_Area, Color in_Colour)
        {
            int Found = 0;
            for (int y = in_Area.Top; y < in_Area.Bottom; y++)
                for (int x = in_Area.Left; x < in_Area.Right; x++)
                    if (this[x, y] == in_Colour)
                        Found++;
            return Found;
        }

        /// <summary>
        /// The smallest rectangle holding every pixel of in_Area that is not in_Colour.
        /// </summary>
        public Rectangle BoundsOfOther(Rectangle in_Area, Color in_Colour)
        {
            int Left = int.MaxValue, Top = int.MaxValue, Right = int.MinValue, Bottom = int.MinValue;
            for (int y = in_Area.Top; y < in_Area.Bottom; y++)
                for (int x = in_Area.Left; x < in_Area.Right; x++)
                    if (this[x, y] != in_Colour)
                    {
                        Left = Math.Min(Left, x); Top = Math.Min(Top, y);
                        Right = Math.Max(Right, x + 1); Bottom = Math.Max(Bottom, y + 1);
                    }
            return Left == int.MaxValue ? Rectangle.Empty : new Rectangle(Left, Top, Right - Left, Bottom - Top);
        }
    }
}

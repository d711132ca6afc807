/*
 * Static texture helpers: ScaleImage stretches one render target's contents to fill another
 * through g_Camera2D's device and SpriteBatch. CompareImages reads both textures' pixels and
 * scores their per-channel difference as a value between 0 and 1.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Peldeza.Engine
{
    public class ImageHelper
    {

        public static void ScaleImage(RenderTarget2D imageFrom, RenderTarget2D imageTo)
        {
            int width = imageTo.Width;
            int height = imageTo.Height;

            Rectangle newRect = new Rectangle(0, 0, width, height);

            // The target is set before drawing and reset to null afterwards, so later drawing
            // returns to the back buffer.
            g_Camera2D.Device.SetRenderTarget(imageTo);
            g_Camera2D.SpriteBatch.Begin();
            g_Camera2D.SpriteBatch.Draw(imageFrom, newRect, Color.White);
            g_Camera2D.SpriteBatch.End();
            g_Camera2D.Device.SetRenderTarget(null);

        }

        public static void CompareImages(Texture2D in_SourceTex, Texture2D in_TargetTex, out float out_Accuracy)
        {
            Color[] SourceData =  new Color[in_SourceTex.Width * in_SourceTex.Height];
            Color[] TargetData = new Color[in_TargetTex.Width * in_TargetTex.Height];
            
            in_SourceTex.GetData<Color>(SourceData);
            in_TargetTex.GetData<Color>(TargetData);
            double Total = 0; 

            // Both arrays are indexed with the source index, so the target needs at least as many
            // pixels as the source.
            for(int i = 0; i < SourceData.Length; i++)
            {
                Color Current = SourceData[i];
                Color Target = TargetData[i];

                Total += (Math.Abs(Current.A - Target.A));
                Total += (Math.Abs(Current.R - Target.R));
                Total += (Math.Abs(Current.G - Target.G));
                Total += (Math.Abs(Current.B - Target.B));
            }
            // Total becomes the mean summed A, R, G and B difference per pixel (0 to 1020).
            // Identical textures give 1, a mean of 5 gives 0.5, and 10 or more clamps to 0.
            Total = Total / SourceData.Length;
            out_Accuracy = (float)Math.Max(0.0, 1.0 - (Total / 10.0));
        }
    }
}

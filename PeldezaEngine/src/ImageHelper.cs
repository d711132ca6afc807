using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Peldeza.Engine
{
    public class ImageHelper
    {

        public static void ScaleImage(RenderTarget2D imageFrom, RenderTarget2D imageToo)
        {
            int xD = imageToo.Width;
            int yD = imageToo.Height;

            Rectangle newRect = new Rectangle(0, 0, xD, yD);

            g_Camera2D.Device.SetRenderTarget(imageToo);
            g_Camera2D.SpriteBatch.Begin();
            g_Camera2D.SpriteBatch.Draw(imageFrom, newRect, Color.White);
            g_Camera2D.SpriteBatch.End();
            g_Camera2D.Device.SetRenderTarget(null);

        }

        public static void CompareImages(Texture2D in_SourceTex, Texture2D in_TargetTex, out float in_Accuracy)
        {
            Color[] SourceData =  new Color[in_SourceTex.Width * in_SourceTex.Height];
            Color[] TargetData = new Color[in_TargetTex.Width * in_TargetTex.Height];
            
            in_SourceTex.GetData<Color>(SourceData);
            in_TargetTex.GetData<Color>(TargetData);
            double Total = 0; 

            for(int i = 0; i < SourceData.Length; i++)
            {
                Color Current = SourceData[i];
                Color Target = TargetData[i];

                Total += (Math.Abs((float)Current.A - (float)Target.A));
                Total += (Math.Abs((float)Current.R - (float)Target.R));
                Total += (Math.Abs((float)Current.G - (float)Target.G));
                Total += (Math.Abs((float)Current.B - (float)Target.B));
            }
            Total = Total / SourceData.Length;
            in_Accuracy = (float)Math.Max(0.0, 1.0 - (Total / 10.0));
        }
    }
}

/*
 * Draws a value-against-maximum bar, vertical or horizontal, from a fill texture and a frame
 * texture. Update turns the current and maximum value into a fraction and caches the destination
 * and source rectangles and a brightness factor. Render only reads that cached state, so Update
 * must run at least once before Render. The vertical layout uses fixed pixel positions scaled
 * against an 800x480 back buffer, while the horizontal layout sizes itself from the frame texture
 * and centres on Offset.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Peldeza.MathHelpers;

namespace Peldeza.UI
{
    public class FillBar
    {
        /// <summary>
        /// Last nonzero maximum passed to Update; a later call that passes zero keeps this value.
        /// </summary>
        public double Max;
        public double Percent;
        public Vector2 Offset;
        public float Scale;
        readonly bool Vertical;
        public Vector2 CenterPosition;
        /// <summary>
        /// Brightness factor from 0.5 at empty to 1.0 at full, set in Update and used only by the
        /// vertical colours in Render.
        /// </summary>
        double tCol;

        readonly Texture2D HealthBarFrameSprite, HealthBarContentSprite;
        public Color BarColorFull, BarColorEmpty;
        /// <summary>
        /// The frame rectangle is shared by both layouts, the Chop pair belongs to the horizontal
        /// layout and the Stretch rectangle to the vertical one.
        /// </summary>
        Rectangle FrameDestRect;

        Rectangle FillSourceRect_Chop;
        Rectangle FillDestRect_Chop;

        Rectangle FillDestRect_Stretch;


        public FillBar(Texture2D in_Filling, Texture2D in_Basplate, Vector2 in_Offset, Color in_BarColorFull, Color in_BarColorEmpty, bool in_Verticle, float in_Scale)
        {
            Vertical = in_Verticle;
            HealthBarFrameSprite = in_Basplate;
            HealthBarContentSprite = in_Filling;
            Offset = in_Offset;
            BarColorFull = in_BarColorFull;
            BarColorEmpty = in_BarColorEmpty;
            Scale = in_Scale;
        }

        public void Update(double in_CurrentValue, double in_MaxValue)
        {
            // Values within 0.001 of zero are snapped to exactly zero.
            if (Math.Abs(in_CurrentValue) < 0.001f)
                in_CurrentValue = 0;
            if (in_MaxValue != 0)
                Max = in_MaxValue;
            Percent = in_CurrentValue / Max;
            if (Vertical)
            {
                // The vertical fill is 23 units tall in its art space. At 800x480 ScaleTmp is
                // (1,1), so each unit becomes 4 pixels; at Percent 0.5 BarVal is 11, then 44
                // pixels.
                int BarVal = (int)(Percent * 23);
                Vector2D ScaleTmp = new Vector2D(Engine.g_EngineSettings.GET.BB_Width / 800.0, Engine.g_EngineSettings.GET.BB_Height / 480.0);

                FrameDestRect = new Rectangle(4, 4,
                    (int)(16 * ScaleTmp.X * 4),
                    (int)(32 * ScaleTmp.Y * 4));

                FillDestRect_Stretch = new Rectangle((int)(3 * ScaleTmp.X * 4) + 4, (int)(8 * ScaleTmp.Y * 4) + 4,
                    (int)(3 * ScaleTmp.X * 4),
                    (int)(23 * ScaleTmp.Y * 4));

                // The scale factor is truncated to an int before multiplying, so the fill height
                // moves in whole-number steps.
                BarVal *= (int)(ScaleTmp.Y * 4);
                // Moves the top down by the unfilled part so the bar stays anchored at the bottom:
                // with the full 92-pixel height and a 44-pixel fill, Y moves down 48.
                FillDestRect_Stretch.Y += (FillDestRect_Stretch.Height - BarVal);
                FillDestRect_Stretch.Height = BarVal;

                tCol = (.5 + (Percent / 2));

                FrameDestRect.X += (int)Offset.X;
                FrameDestRect.Y += (int)Offset.Y;

                FillDestRect_Stretch.X += (int)Offset.X;
                FillDestRect_Stretch.Y += (int)Offset.Y;
            }
            else
            {
                tCol = (.5 + (Percent / 2));
                Vector2 ScaleTmp = Engine.g_EngineSettings.ScreenScale();

                // The frame is the frame texture's size times screen scale times Scale, then
                // shifted back by half its size so that Offset is its centre.
                FrameDestRect.Width = (int)(HealthBarFrameSprite.Width * ScaleTmp.X * Scale);
                FrameDestRect.Height = (int)(HealthBarFrameSprite.Height * ScaleTmp.Y * Scale);

                FrameDestRect.X = (int)Offset.X;
                FrameDestRect.Y = (int)Offset.Y;

                FrameDestRect.X -= FrameDestRect.Width / 2;
                FrameDestRect.Y -= FrameDestRect.Height / 2;

                FillSourceRect_Chop = new Rectangle(0, 0,
                    HealthBarContentSprite.Width,
                    HealthBarContentSprite.Height);
                // InversePercent is the empty fraction; half of it is trimmed from each side of
                // both source and destination, so the fill shrinks toward the middle. Example: a
                // 100-pixel-wide fill texture at Percent 0.6 gives InversePercent 0.4 and
                // ChopFactor 0.2, so the source starts at X 20 and is 60 wide, and the destination
                // starts 20% into the frame and loses 40% of its width.
                float InversePercent = (float)((Percent - 1) * -1);
                float ChopFactor = InversePercent / 2f;
                FillSourceRect_Chop.X += (int)(FillSourceRect_Chop.Width * ChopFactor);
                FillSourceRect_Chop.Width = (int)(FillSourceRect_Chop.Width * Percent);

                FillDestRect_Chop = FrameDestRect;
                FillDestRect_Chop.X += (int)(FrameDestRect.Width * ChopFactor);
                FillDestRect_Chop.Width -= (int)(FrameDestRect.Width * InversePercent);


                this.CenterPosition.X = FrameDestRect.X + (FrameDestRect.Width / 2f);
                this.CenterPosition.Y = FrameDestRect.Y + (FrameDestRect.Height / 2f);
            }
            this.CenterPosition.X = FrameDestRect.X + (FrameDestRect.Width / 2f);
            this.CenterPosition.Y = FrameDestRect.Y + (FrameDestRect.Height / 2f);
        }
        public void Render(float in_Alpha)
        {
            // in_Alpha is taken as 0..1 and mapped to a byte alpha shared by fill and frame.
            byte Alpha = (byte)(255 * in_Alpha);
            Color FillColor, EmptyColor;
            Color FrameColor = Color.White; FrameColor.A = Alpha;
            if (Vertical)
            {
                // Both colours are dimmed by tCol, the empty colour is halved again, and the
                // result blends between them by Percent, so one stretched sprite shows the value
                // by both height and colour.
                FillColor = new Color((byte)(tCol * BarColorFull.R), (byte)(tCol * BarColorFull.G), (byte)(tCol * BarColorFull.B), Alpha);
                EmptyColor = new Color((byte)(tCol * BarColorEmpty.R / 2.0), (byte)(tCol * BarColorEmpty.G / 2.0), (byte)(tCol * BarColorEmpty.B / 2.0), Alpha);
                Color lFillColor = Color.Lerp(EmptyColor, FillColor, (float)Percent);
                Engine.g_Camera2D.RenderSpriteRect(HealthBarContentSprite, FillDestRect_Stretch, lFillColor, 0);
            }
            else
            {
                FillColor = new Color((int)BarColorFull.R, (int)BarColorFull.G, (int)BarColorFull.B, (int)Alpha);
                EmptyColor = new Color(BarColorEmpty.R / 2, BarColorEmpty.G / 2, BarColorEmpty.B / 2, (int)Alpha);
                // The whole fill texture is drawn across the frame in the half-bright empty
                // colour, then the chopped full-colour part is drawn over it.
                Engine.g_Camera2D.RenderSpriteRect(HealthBarContentSprite, FrameDestRect, EmptyColor, 0);
                Engine.g_Camera2D.RenderSpriteRect(HealthBarContentSprite, FillDestRect_Chop, FillSourceRect_Chop, FillColor, 0);
            }
            // The frame is drawn last in both layouts, after the fill.
            Engine.g_Camera2D.RenderSpriteRect(HealthBarFrameSprite, FrameDestRect, FrameColor, 0);
        }
    }
}

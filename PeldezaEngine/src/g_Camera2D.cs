/*
 * Wraps one shared static SpriteBatch with a camera transform and a family of drawing helpers for
 * sprites, rectangles, lines, circles and text. Startup must run first: it stores the graphics
 * manager, creates the SpriteBatch and resets scale and position. Update or UpdateTransform then
 * rebuilds Transform from Scale and Position. Drawing happens between a Begin call and EndRender.
 * The camera Begin overloads apply Transform so positions are panned and zoomed, the HUD overloads
 * draw in plain screen space, and the SpritebatchEnabled flag refuses a second Begin until
 * EndRender clears it. The draw helpers write straight into that open batch, using WhiteTexture,
 * SmoothLineTex and DefaultFont from g_ContentLoader.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Peldeza.MathHelpers;
using System;
using Microsoft.Xna.Framework.Input;
using Peldeza.Helpers;

namespace Peldeza.Engine
{
    /// <summary>
    /// This is what allows us to render relative to a certain position and scale, in a very dumb way. fuck ide
    /// </summary>
    public class g_Camera2D
    {
        /// <summary>
        /// Camera zoom. UpdateTransform cubes it, so a Scale of 2 draws everything 8 times larger;
        /// a change takes effect only after UpdateTransform runs.
        /// </summary>
        public static float Scale;
        /// <summary>
        /// Cached 1 / Scale, refreshed at the top of UpdateTransform and used there to turn
        /// Position into a screen offset.
        /// </summary>
        private static float ScaleInverse;

        /// <summary>
        /// Camera offset, added to the screen centre after being multiplied by Scale cubed in
        /// UpdateTransform.
        /// </summary>
        public static Vector2 Position;
        /// <summary>
        /// True while SpriteBatch.Begin has been called and EndRender has not; every Begin overload
        /// checks it so that two Begins are never issued back to back.
        /// </summary>
        public static bool SpritebatchEnabled = false;
        /// <summary>
        /// The single batch all helpers draw into; created by Startup, disposed and set to null by
        /// Shutdown.
        /// </summary>
        public static SpriteBatch SpriteBatch;


        /// <summary>
        /// Matrix passed to the camera Begin overloads; only rebuilt by UpdateTransform, so it
        /// keeps its old value until that runs.
        /// </summary>
        public static Matrix Transform;
        /// <summary>
        /// Graphics manager used by UpdateTransform to read the viewport size; Reset skips its work
        /// while this is still null.
        /// </summary>
        public static GraphicsDeviceManager Graphics;
        public static GraphicsDevice Device;


        /// <summary>
        /// Opens a camera-space batch sorted by texture with alpha blending; returns false and does
        /// nothing when a batch is already open, true when it began one.
        /// </summary>
        public static bool BeginCameraRender()
        {
            if (SpritebatchEnabled)
                return false;

            SpritebatchEnabled = true;
            SpriteBatch.Begin(SpriteSortMode.Texture, BlendState.AlphaBlend, null, null, null, null, Transform);
            return true;
        }

        /// <summary>
        /// Camera-space Begin with caller-chosen sort, blend and sampler states; same open-batch
        /// guard and return value as the other Begin overloads.
        /// </summary>
        public static bool BeginCameraRender(SpriteSortMode SortMode, BlendState BState, SamplerState SState)
        {
            if (SpritebatchEnabled)
                return false;
            SpritebatchEnabled = true;
            SpriteBatch.Begin(SortMode, BState, SState, null, null, null, Transform);
            return true;
        }

        /// <summary>
        /// Camera-space Begin with a caller-chosen sort mode and alpha blending.
        /// </summary>
        public static bool BeginCameraRender(SpriteSortMode mode)
        {
            if (SpritebatchEnabled)
                return false;

            SpritebatchEnabled = true;
            SpriteBatch.Begin(mode, BlendState.AlphaBlend, null, null, null, null, Transform);
            return true;
        }

        /// <summary>
        /// Screen-space Begin: no Transform is passed, so positions are raw viewport pixels
        /// regardless of Scale or Position.
        /// </summary>
        public static bool BeginHudRender(SpriteSortMode SortMode, BlendState BState, SamplerState SState)
        {
            if (SpritebatchEnabled)
                return false;

            SpritebatchEnabled = true;
            SpriteBatch.Begin(SortMode, BState, SState, null, null, null);
            return true;
        }

        /// <summary>
        /// Screen-space Begin that also takes a rasterizer state, for example one with scissor
        /// testing; the ref only passes the state object in and is not reassigned.
        /// </summary>
        public static bool BeginHudRender(SpriteSortMode SortMode, BlendState BState, SamplerState SState, ref RasterizerState rast)
        {
            if (SpritebatchEnabled)
                return false;

            SpritebatchEnabled = true;
            SpriteBatch.Begin(SortMode, BState, SState, null, rast, null);
            return true;
        }

        /// <summary>
        /// Camera-space Begin with deferred sorting and a caller-chosen blend state.
        /// </summary>
        public static bool BeginCameraRender(BlendState mode)
        {
            if (SpritebatchEnabled)
                return false;

            SpritebatchEnabled = true;
            SpriteBatch.Begin(SpriteSortMode.Deferred, mode, null, null, null, null, Transform);
            return true;
        }

        /// <summary>
        /// Screen-space Begin with deferred sorting and alpha blending, the simplest HUD pass.
        /// </summary>
        public static bool BeginHudRender()
        {
            if (SpritebatchEnabled)
                return false;

            SpritebatchEnabled = true;
            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            return true;
        }

        public static bool BeginHudRender(SpriteSortMode mode)
        {
            if (SpritebatchEnabled)
                return false;

            SpritebatchEnabled = true;
            SpriteBatch.Begin(mode, BlendState.AlphaBlend);
            return true;
        }

        public static bool BeginHudRender(BlendState mode)
        {
            if (SpritebatchEnabled)
                return false;

            SpritebatchEnabled = true;
            SpriteBatch.Begin(SpriteSortMode.Deferred, mode);
            return true;
        }


        /// <summary>
        /// Closes the open batch; returns false if none was open. The flag is cleared before End is
        /// called, and any exception from End is swallowed, so the method still returns true and
        /// the next Begin is allowed.
        /// </summary>
        public static bool EndRender()
        {
            if (SpritebatchEnabled == false)
                return false;
            try
            {
                SpritebatchEnabled = false;
                SpriteBatch.End();
            }
            catch (Exception) { }
            return true;
        }

        //-----------------------------------------------------//


        public static void Update(GameTime in_GameTime)
        {
            // Per-frame hook; all it does is rebuild Transform so the current Scale and Position
            // are used by the next camera Begin.
            UpdateTransform();
        }

        /// <summary>
        /// Rebuilds Transform as scale then translation (the zero Z rotation is identity). The
        /// scale factor is Scale cubed on X and Y, and Z is scaled to 0. The translation is the
        /// viewport centre plus Position divided by ScaleInverse cubed, which equals Position times
        /// Scale cubed. Example: Scale 2 gives scale 8 and ScaleInverse 0.5; with an 800-wide
        /// viewport and Position.X 10, X becomes 400 + 10 / 0.125 = 480. Width / 2 is integer
        /// division, so an odd width of 801 also gives 400.
        /// </summary>
        public static void UpdateTransform()
        {
            ScaleInverse = 1f / Scale;

            Transform = Matrix.CreateScale(new Vector3((float)Math.Pow(Scale, 3f), (float)Math.Pow(Scale, 3f), 0)) *
                        Matrix.CreateRotationZ(0f) *
                        Matrix.CreateTranslation(new Vector3(Graphics.GraphicsDevice.Viewport.Width / 2 + Position.X / (float)Math.Pow(ScaleInverse, 3f),
                                                                Graphics.GraphicsDevice.Viewport.Height / 2 + Position.Y / (float)Math.Pow(ScaleInverse, 3f), 0));    //Works!
        }

        /// <summary>
        /// Must run before any other member. Graphics is assigned first so that Reset(null) finds
        /// it set and performs the reset.
        /// </summary>
        public static void Startup(GraphicsDeviceManager in_Graphics)
        {
            Graphics = in_Graphics;
            Device = Graphics.GraphicsDevice;
            SpriteBatch = new SpriteBatch(Graphics.GraphicsDevice);
            Reset(null);
        }

        /// <summary>
        /// Disposes the batch and clears the reference, so Startup must run again before any Begin
        /// or draw call.
        /// </summary>
        public static void Shutdown()
        {
            SpriteBatch.Dispose();
            SpriteBatch = null;
        }

        /// <summary>
        /// Returns camera state to Scale 1, Position zero and an identity-scale Transform. GDM is
        /// only adopted when Graphics is still unset; if both are null nothing changes. It clears
        /// SpritebatchEnabled without calling End, so it is meant for moments when no batch is
        /// open.
        /// </summary>
        public static void Reset(GraphicsDeviceManager GDM)
        {
            if (Graphics == null && GDM != null)
                Graphics = GDM;

            if (Graphics != null)
            {
                ScaleInverse = 1f;
                Scale = 1f;
                SpritebatchEnabled = false;
                Position = Vector2.Zero;
                UpdateTransform();
            }
           
        }


        /// <summary>
        /// Draws one copy of WhiteTexture at scale 1, centred on Position because the origin is
        /// half the texture size.
        /// </summary>
        public static void RenderPixel(Vector2 Position, Color Col)
        {
            SpriteBatch.Draw(g_ContentLoader.GET.WhiteTexture, Position, default(Rectangle?), Col, 0.0f, new Vector2(g_ContentLoader.GET.WhiteTexture.Width / 2f, g_ContentLoader.GET.WhiteTexture.Height / 2f), 1f, SpriteEffects.None, 1f);
        }

        /// <summary>
        /// Builds a plus sign from nine centred WhiteTexture stamps: offsets -2 to 2 along X, then
        /// -2, -1, 1 and 2 along Y. The centre is stamped only once, by the horizontal arm.
        /// </summary>
        public static void RenderCross(Vector2 Position, Color Col)
        {
            SpriteBatch.Draw(g_ContentLoader.GET.WhiteTexture, Position + new Vector2(2, 0), default(Rectangle?), Col, 0.0f, new Vector2(g_ContentLoader.GET.WhiteTexture.Width / 2f, g_ContentLoader.GET.WhiteTexture.Height / 2f), 1f, SpriteEffects.None, 1f);
            SpriteBatch.Draw(g_ContentLoader.GET.WhiteTexture, Position + new Vector2(1, 0), default(Rectangle?), Col, 0.0f, new Vector2(g_ContentLoader.GET.WhiteTexture.Width / 2f, g_ContentLoader.GET.WhiteTexture.Height / 2f), 1f, SpriteEffects.None, 1f);
            SpriteBatch.Draw(g_ContentLoader.GET.WhiteTexture, Position + new Vector2(0, 0), default(Rectangle?), Col, 0.0f, new Vector2(g_ContentLoader.GET.WhiteTexture.Width / 2f, g_ContentLoader.GET.WhiteTexture.Height / 2f), 1f, SpriteEffects.None, 1f);

            SpriteBatch.Draw(g_ContentLoader.GET.WhiteTexture, Position + new Vector2(-1, 0), default(Rectangle?), Col, 0.0f, new Vector2(g_ContentLoader.GET.WhiteTexture.Width / 2f, g_ContentLoader.GET.WhiteTexture.Height / 2f), 1f, SpriteEffects.None, 1f);
            SpriteBatch.Draw(g_ContentLoader.GET.WhiteTexture, Position + new Vector2(-2, 0), default(Rectangle?), Col, 0.0f, new Vector2(g_ContentLoader.GET.WhiteTexture.Width / 2f, g_ContentLoader.GET.WhiteTexture.Height / 2f), 1f, SpriteEffects.None, 1f);

            SpriteBatch.Draw(g_ContentLoader.GET.WhiteTexture, Position + new Vector2(0, 2), default(Rectangle?), Col, 0.0f, new Vector2(g_ContentLoader.GET.WhiteTexture.Width / 2f, g_ContentLoader.GET.WhiteTexture.Height / 2f), 1f, SpriteEffects.None, 1f);
            SpriteBatch.Draw(g_ContentLoader.GET.WhiteTexture, Position + new Vector2(0, 1), default(Rectangle?), Col, 0.0f, new Vector2(g_ContentLoader.GET.WhiteTexture.Width / 2f, g_ContentLoader.GET.WhiteTexture.Height / 2f), 1f, SpriteEffects.None, 1f);

            SpriteBatch.Draw(g_ContentLoader.GET.WhiteTexture, Position + new Vector2(0, -1), default(Rectangle?), Col, 0.0f, new Vector2(g_ContentLoader.GET.WhiteTexture.Width / 2f, g_ContentLoader.GET.WhiteTexture.Height / 2f), 1f, SpriteEffects.None, 1f);
            SpriteBatch.Draw(g_ContentLoader.GET.WhiteTexture, Position + new Vector2(0, -2), default(Rectangle?), Col, 0.0f, new Vector2(g_ContentLoader.GET.WhiteTexture.Width / 2f, g_ContentLoader.GET.WhiteTexture.Height / 2f), 1f, SpriteEffects.None, 1f);
        }

        //Mainly called by the engine.
        public static void RenderSpriteFromTopLeft(Texture2D in_Texture, Vector2 in_Position)
        {
            // Origin is zero and tint is white, so in_Position marks the texture's top-left corner
            // at its natural size.
            SpriteBatch.Draw(in_Texture, in_Position, default(Rectangle?), Color.White, 0.0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
        }
        /// <summary>
        /// Draws the whole texture at a uniform scale, rotating and positioning around its centre.
        /// </summary>
        public static void RenderSprite(Texture2D in_Texture, Vector2 in_Position, float in_Scale, float in_Rotation, Color in_Color)
        {
            SpriteBatch.Draw(in_Texture, in_Position, default(Rectangle?), in_Color, in_Rotation, new Vector2(in_Texture.Width / 2f, in_Texture.Height / 2f), in_Scale, SpriteEffects.None, 1f);
        }
        /// <summary>
        /// Turns a GameScales value into a per-axis scale through g_EngineSettings, then draws
        /// centred like the Vector2 overload.
        /// </summary>
        public static void RenderSprite(Texture2D in_Texture, Vector2 in_Position, GameScales in_Size, float in_Rotation, Color in_Color)
        {
            Vector2 NewScale = g_EngineSettings.ScreenScale(g_EngineSettings.GetGameFontSizeFromEnum(in_Size));
            RenderSprite(in_Texture, in_Position, NewScale, in_Rotation, in_Color);
        }
        /// <summary>
        /// Like the float overload, but scales X and Y separately; still pivots on the texture
        /// centre.
        /// </summary>
        public static void RenderSprite(Texture2D in_Texture, Vector2 in_Position, Vector2 in_Scale, float in_Rotation, Color in_Color)
        {
            SpriteBatch.Draw(in_Texture, in_Position, default(Rectangle?), in_Color, in_Rotation, new Vector2(in_Texture.Width / 2f, in_Texture.Height / 2f), in_Scale, SpriteEffects.None, 1f);
        }
        /// <summary>
        /// Caller supplies the origin, which is both the rotation pivot and the point placed at
        /// in_Position, in texture pixels.
        /// </summary>
        public static void RenderSprite(Texture2D in_Texture, Vector2 in_Position, float in_Scale, float in_Rotation, Color in_Color, Vector2 in_Origin)
        {
            SpriteBatch.Draw(in_Texture, in_Position, default(Rectangle?), in_Color, in_Rotation, in_Origin, in_Scale, SpriteEffects.None, 1f);
        }
        /// <summary>
        /// Exposes flip effects and layer depth; the depth only matters under the sort modes that
        /// use it.
        /// </summary>
        public static void RenderSprite(Texture2D in_Texture, Vector2 in_Position, float in_Scale, float in_Rotation, Color in_Color, Vector2 in_Origin, SpriteEffects in_Effects, float in_Layer)
        {
            SpriteBatch.Draw(in_Texture, in_Position, default(Rectangle?), in_Color, in_Rotation, in_Origin, in_Scale, in_Effects, in_Layer);
        }
        /// <summary>
        /// Draws only in_SrcRect of the texture, for example one frame of a sheet; origin is
        /// relative to that source region.
        /// </summary>
        public static void RenderSprite(Texture2D in_Texture, Vector2 in_Position, Rectangle in_SrcRect, float in_Scale, float in_Rotation, Color in_Color, Vector2 in_Origin, SpriteEffects in_Effects, float in_Layer)
        {
            SpriteBatch.Draw(in_Texture, in_Position, in_SrcRect, in_Color, in_Rotation, in_Origin, in_Scale, in_Effects, in_Layer);
        }

        /// <summary>
        /// Stretches the source region into the destination rectangle with white tint; rotation
        /// pivots on the rectangle's top-left.
        /// </summary>
        public static void RenderSpriteRect(Texture2D in_Texture, Rectangle in_DestRect, Rectangle in_SrcRect, float in_Rotation)
        {
            SpriteBatch.Draw(in_Texture, in_DestRect, in_SrcRect, Color.White, in_Rotation, Vector2.Zero, SpriteEffects.None, 1f);
        }
        /// <summary>
        /// Stretches the whole texture into the destination rectangle with a tint, pivoting on its
        /// top-left.
        /// </summary>
        public static void RenderSpriteRect(Texture2D in_Texture, Rectangle in_DestRect, Color in_Color, float in_Rotation)
        {
            SpriteBatch.Draw(in_Texture, in_DestRect, default(Rectangle?), in_Color, in_Rotation, Vector2.Zero, SpriteEffects.None, 1f);
        }
        /// <summary>
        /// Unrotated, untinted stretch of a source region into the destination rectangle.
        /// </summary>
        public static void RenderSpriteRect(Texture2D in_Texture, Rectangle in_DestRect, Rectangle in_SrcRect)
        {
            SpriteBatch.Draw(in_Texture, in_DestRect, in_SrcRect, Color.White, 0f, Vector2.Zero, SpriteEffects.None, 1f);
        }

        /// <summary>
        /// The mother of all rect drawers.
        /// </summary>
        public static void RenderSpriteRect(Texture2D in_Texture, Rectangle in_DestRect, Rectangle? in_SrcRect, Color in_Color, float in_Rotation)
        {
            // A null in_SrcRect draws the whole texture; the origin is fixed at the top-left.
            SpriteBatch.Draw(in_Texture, in_DestRect, in_SrcRect, in_Color, in_Rotation, Vector2.Zero, SpriteEffects.None, 1f);
        }
        /// <summary>
        /// Full-control rectangle draw; in_Origin is in source texture pixels and is placed at the
        /// rectangle's X and Y.
        /// </summary>
        public static void RenderSpriteRect(Texture2D in_Texture, Rectangle in_DestRect, Rectangle in_SrcRect, Color in_Color, Vector2 in_Origin, float in_Rotation, SpriteEffects in_Effects, float in_Layer)
        {
            SpriteBatch.Draw(in_Texture, in_DestRect, in_SrcRect, in_Color, in_Rotation, in_Origin, in_Effects, in_Layer);
        }
        /// <summary>
        /// Same as the previous overload, but draws the whole texture instead of a source region.
        /// </summary>
        public static void RenderSpriteRect(Texture2D in_Texture, Rectangle in_DestRect, Color in_Color, Vector2 in_Origin, float in_Rotation, SpriteEffects in_Effects, float in_Layer)
        {
            SpriteBatch.Draw(in_Texture, in_DestRect, default(Rectangle?), in_Color, in_Rotation, in_Origin, in_Effects, in_Layer);
        }

        /// <summary>
        /// Public entry for textured lines; forwards unchanged to RenderLineGood.
        /// </summary>
        public static void RenderLine(Vector2 in_Start, Vector2 in_End, Color in_Color, float LineWidth)
        {
            RenderLineGood(in_Start, in_End, in_Color, LineWidth);
        }

        /// <summary>
        /// Draws SmoothLineTex centred at the line's midpoint, nudged by half a pixel, and
        /// stretched along the line. X scale is LineWidth * 3 / 16 and Y scale is length / 8, so
        /// width 1 and length 80 give scale (0.1875, 10). Rotation is the angle
        /// PeldezaMath.RadianGetAngle reports for the half-length offset, minus a quarter turn.
        /// </summary>
        private static void RenderLineGood(Vector2 in_Start, Vector2 in_End, Color in_Color, float LineWidth)
        {
            Vector2 OffsetPos = ((in_End - in_Start) / 2);
            RenderSprite(g_ContentLoader.GET.SmoothLineTex, OffsetPos + in_Start + new Vector2(0.5f, 0.5f), new Vector2((LineWidth * 3) * 0.0625f, Vector2.Distance(in_Start, in_End) / 8f), (float)PeldezaMath.RadianGetAngle(OffsetPos) - (MathHelper.Pi / 2), in_Color);
        }



        //The loltastic bresenham line algorithm. Needed to make lines without needing textures to spruce them up.
        public static void RenderLine(int x0, int y0, int x1, int y1, Color in_Color)
        {
            int dY = y1 - y0;
            int dX = x1 - x0;
            int stepX, stepY;

            // Works with absolute deltas and remembers the direction of travel in stepX and stepY.
            if (dY < 0) { dY = -dY; stepY = -1; }
            else { stepY = 1; }
            if (dX < 0) { dX = -dX; stepX = -1; }
            else { stepX = 1; }
            // Doubling both deltas lets the half-pixel starting error, dX >> 1, stay an integer.
            dY <<= 1;
            dX <<= 1;

            RenderPixel(new Vector2(x0, y0), in_Color);
            // Strictly wider than tall steps along X; when dX equals dY, as on a 45-degree
            // diagonal, the Y branch runs instead.
            if (dX > dY)
            {
                // Example (0,0) to (4,2): dX 8, dY 4 and fraction 0 produce (1,1), (2,1), (3,2),
                // (4,2) after the start pixel.
                int fraction = dY - (dX >> 1);
                while (x0 != x1)
                {
                    if (fraction >= 0)
                    {
                        y0 += stepY;
                        fraction -= dX;
                    }
                    x0 += stepX;
                    fraction += dY;
                    RenderPixel(new Vector2(x0, y0), in_Color);
                }
            }
            else
            {
                // Mirror of the X branch with the axes swapped, for lines at least as tall as they
                // are wide.
                int fraction = dX - (dY >> 1);
                while (y0 != y1)
                {
                    if (fraction >= 0)
                    {
                        x0 += stepX;
                        fraction -= dY;
                    }
                    y0 += stepY;
                    fraction += dX;
                    RenderPixel(new Vector2(x0, y0), in_Color);
                }
            }
        }

        //Lots of stacked operations. not super cheap.
        public static void RenderBox(ref Rectangle in_RectToRender, Color in_Color)
        {
            // Corners are rebuilt from the centre and half-size using integer division, so an odd
            // size loses a pixel. X 0 with Width 5 gives centre 2, half-width 2 and corners at 0
            // and 4.
            int x = in_RectToRender.X + in_RectToRender.Width / 2;
            int y = in_RectToRender.Y + in_RectToRender.Height / 2;


            int width = in_RectToRender.Width / 2;
            int height = in_RectToRender.Height / 2;

            Vector2 TopLeft = new Vector2(x - width, y - height);
            Vector2 TopRight = new Vector2(x + width, y - height);
            Vector2 BottomLeft = new Vector2(x - width, y + height);
            Vector2 BottomRight = new Vector2(x + width, y + height);

            // Four smooth-texture lines of width 1, walked clockwise; each is a separate scaled
            // sprite.
            RenderLine(TopLeft, TopRight,in_Color, 1.0f);
            RenderLine(TopRight, BottomRight, in_Color, 1.0f);
            RenderLine(BottomRight, BottomLeft, in_Color, 1.0f);
            RenderLine(BottomLeft, TopLeft, in_Color, 1.0f);
        }
        /// <summary>
        /// Same corner maths as the other RenderBox, then every corner is shifted by in_OffsetPos
        /// and the chosen line width is used.
        /// </summary>
        public static void RenderBox(ref Rectangle in_RectToRender, Color in_Color, Vector2 in_OffsetPos, float in_LineWidth)
        {
            int x = in_RectToRender.X + in_RectToRender.Width / 2;
            int y = in_RectToRender.Y + in_RectToRender.Height / 2;


            int width = in_RectToRender.Width / 2;
            int height = in_RectToRender.Height / 2;

            Vector2 TopLeft = new Vector2(x - width, y - height) + in_OffsetPos;
            Vector2 TopRight = new Vector2(x + width, y - height) + in_OffsetPos;
            Vector2 BottomLeft = new Vector2(x - width, y + height) + in_OffsetPos;
            Vector2 BottomRight = new Vector2(x + width, y + height) + in_OffsetPos;

            RenderLine(TopLeft, TopRight, in_Color, in_LineWidth);
            RenderLine(TopRight, BottomRight, in_Color, in_LineWidth);
            RenderLine(BottomRight, BottomLeft, in_Color, in_LineWidth);
            RenderLine(BottomLeft, TopLeft, in_Color, in_LineWidth);
        }

        /// <summary>
        /// Fills the rectangle by stretching WhiteTexture over it; the ref rectangle is only read.
        /// </summary>
        public static void RenderFilledRect(ref Rectangle in_RectToRender, Color in_Color)
        {
            RenderSpriteRect(g_ContentLoader.GET.WhiteTexture, in_RectToRender, in_Color, 0.0f);
        }
        /// <summary>
        /// Origin is the centre of WhiteTexture. Because SpriteBatch places the origin at the
        /// destination X and Y, the rectangle is drawn centred on its X and Y and rotated about
        /// that point.
        /// </summary>
        public static void RenderFilledRect(ref Rectangle in_RectToRender, Color in_Color, float Rotation)
        {
            RenderSpriteRect(g_ContentLoader.GET.WhiteTexture, in_RectToRender, in_Color, g_ContentLoader.GET.WhiteTexture.Bounds.Size.ToVector2() / 2f, Rotation, SpriteEffects.None, 1f);
        }
        
        /// <summary>
        /// Draws WhiteTexture at the midpoint, stretched to the segment length on X and in_Width on
        /// Y, and rotated by PeldezaMath.AngleRadianReleventTo of the endpoints.
        /// </summary>
        public static void RenderLineCheap(Vector2 in_Start, Vector2 in_End, float in_Width, Color in_Color)
        {
            Vector2 OffsetPos = (in_Start + in_End) / 2;
            RenderSprite(g_ContentLoader.GET.WhiteTexture, OffsetPos, new Vector2(Vector2.Distance(in_Start, in_End), in_Width), (float)PeldezaMath.AngleRadianReleventTo(in_Start, in_End), in_Color);
        }
        //No this is slow as fuck. i mean i'm rendering a lot of lines, but you can see how slow it and simple non-reuable it is.
        /// <summary>
        /// Cheaply hacks together a 'circle'. kinda. But doesn't even look like one.
        /// </summary>
        public static void RenderCircle(Vector2 in_Pos, float in_Radius, Color in_Color)
        {
           // Approximates a circle with straight RenderLine segments, starting at the angle-0
           // point (centre X, centre Y + radius) and stepping by AngularHardness degrees.
           float Angle;
            Vector2 LineEndPos = Vector2.Zero, LineStartPos = Vector2.Zero;
            //Start first line peice.
            LineStartPos.X = in_Pos.X + (float)Math.Sin(0) * (in_Radius);
            LineStartPos.Y = in_Pos.Y + (float)Math.Cos(0) * (in_Radius);
            Vector2 OriginalStart = LineStartPos;
            
            // Degrees per segment. Smaller circles use larger steps and larger circles smaller
            // ones, so big circles get more segments. A radius of exactly 500 matches no branch
            // and keeps this default of 10.
            int AngularHardness = 10;

            if (in_Radius < 15f)
                AngularHardness = 36;
            else if (in_Radius < 25f)
                AngularHardness = 32;
            else if (in_Radius < 40f)
                AngularHardness = 28;
            else if (in_Radius < 65f)
                AngularHardness = 24;
            else if (in_Radius < 100f)
                AngularHardness = 20;
            else if (in_Radius < 150f)
                AngularHardness = 16;
            else if (in_Radius < 250f)
                AngularHardness = 12;
            else if (in_Radius < 500f)
                AngularHardness = 9;
            else if (in_Radius > 500f)
                AngularHardness = 8;

            // Angles run 1, 1 + step, ... up to 360. With radius 10 and step 36 the angles are 1,
            // 37, ... 325, giving ten segments, the first of them only one degree long.
            for (int i = 1; i <= 360; i += AngularHardness)
            {
                Angle = MathHelper.ToRadians(i);
                LineEndPos.X = in_Pos.X + (float)Math.Sin(Angle) * (in_Radius);
                LineEndPos.Y = in_Pos.Y + (float)Math.Cos(Angle) * (in_Radius);

                RenderLine(LineStartPos, LineEndPos, in_Color, 1.0f);
                LineStartPos = LineEndPos;
            }
            // Closes the outline from the last computed point back to the angle-0 start.
            RenderLine(LineStartPos, OriginalStart, in_Color, 1.0f);
        }

        //==================================================================================//
        // **********************          TEXT CRAP           **********************   //
        //==================================================================================//

        public static void RenderText(String in_Text, Vector2 in_Position, GameScales in_Size, Color in_Color)
        {
            // Turns the GameScales value into a screen scale through g_EngineSettings, then draws
            // unrotated at layer 1.
            RenderText(in_Text, in_Position, g_EngineSettings.ScreenScale(g_EngineSettings.GetGameFontSizeFromEnum(in_Size)), 0.0f, in_Color, SpriteEffects.None, 1.0f);
        }

        /// <summary>
        /// Bounding rectangle for text at the scale a GameScales value maps to; nothing is drawn.
        /// </summary>
        public static Rectangle GetRenderTextRect(String in_Text, Vector2 in_Position, GameScales in_Size)
        {
            return GetRenderTextRect(in_Text, in_Position, g_EngineSettings.ScreenScale(g_EngineSettings.GetGameFontSizeFromEnum(in_Size)));
        }

        /// <summary>
        /// Centres text on in_Position by subtracting half its scaled measured size, truncated to
        /// whole pixels. A 100 x 20 string at scale 1 is shifted by (50, 10).
        /// </summary>
        public static void RenderTextCentered(String in_Text, Vector2 in_Position, GameScales in_Size, Color in_Color)
        {
            Vector2 Scale = g_EngineSettings.ScreenScale(g_EngineSettings.GetGameFontSizeFromEnum(in_Size));
            Vector2 Size = g_ContentLoader.GET.DefaultFont.MeasureString(in_Text);
            Size *= (Scale / 2);
            Size.X = (int)Size.X;
            Size.Y = (int)Size.Y;

            RenderText(in_Text, in_Position - Size, Scale, 0.0f, in_Color, SpriteEffects.None, 1.0f);
        }

        /// <summary>
        /// Centres vertically only: the X offset is zeroed. Both axes use the ScreenScaleY value.
        /// </summary>
        public static void RenderTextCenteredVer(String in_Text, Vector2 in_Position, GameScales in_Size, Color in_Color)
        {
            float Scale = g_EngineSettings.ScreenScaleY(g_EngineSettings.GetGameFontSizeFromEnum(in_Size));
            Vector2 Size = g_ContentLoader.GET.DefaultFont.MeasureString(in_Text);
            Size *= (Scale / 2);
            Size.X = 0; ;
            Size.Y = (int)Size.Y;

            RenderText(in_Text, in_Position - Size, new Vector2(Scale), 0.0f, in_Color, SpriteEffects.None, 1.0f);
        }

        /// <summary>
        /// Centres horizontally only: the Y offset is zeroed. Both axes use the ScreenScaleX value.
        /// </summary>
        public static void RenderTextCenteredHor(String in_Text, Vector2 in_Position, GameScales in_Size, Color in_Color)
        {
            float Scale = g_EngineSettings.ScreenScaleX(g_EngineSettings.GetGameFontSizeFromEnum(in_Size));
            Vector2 Size = g_ContentLoader.GET.DefaultFont.MeasureString(in_Text);
            Size *= (Scale / 2);
            Size.X = (int)Size.X;
            Size.Y = 0;

            RenderText(in_Text, in_Position - Size, new Vector2(Scale), 0.0f, in_Color, SpriteEffects.None, 1.0f);
        }

        /// <summary>
        /// Uniform float scale, expanded to a Vector2 for the core RenderText.
        /// </summary>
        public static void RenderText(String in_Text, Vector2 in_Position, float in_Size, Color in_Color)
        {
            RenderText(in_Text, in_Position, new Vector2(in_Size), 0.0f, in_Color, SpriteEffects.None, 1.0f);
        }

        /// <summary>
        /// Float-scale version of the centring above: offset = measured size * scale / 2,
        /// truncated.
        /// </summary>
        public static void RenderTextCentered(String in_Text, Vector2 in_Position, float in_Scale, Color in_Color)
        {
            Vector2 Size = g_ContentLoader.GET.DefaultFont.MeasureString(in_Text);
            Size *= (in_Scale / 2);
            Size.X = (int)Size.X;
            Size.Y = (int)Size.Y;

            RenderText(in_Text, in_Position - Size, new Vector2(in_Scale), 0.0f, in_Color, SpriteEffects.None, 1.0f);
        }

        /// <summary>
        /// Float-scale vertical-only centring; X is left where the caller put it.
        /// </summary>
        public static void RenderTextCenteredVer(String in_Text, Vector2 in_Position, float in_Scale, Color in_Color)
        {
            Vector2 Size = g_ContentLoader.GET.DefaultFont.MeasureString(in_Text);
            Size *= (in_Scale / 2);
            Size.X = 0; ;
            Size.Y = (int)Size.Y;
            RenderText(in_Text, in_Position - Size, new Vector2(in_Scale), 0.0f, in_Color, SpriteEffects.None, 1.0f);
        }

        /// <summary>
        /// Float-scale horizontal-only centring; Y is left where the caller put it.
        /// </summary>
        public static void RenderTextCenteredHor(String in_Text, Vector2 in_Position, float in_Scale, Color in_Color)
        {
            Vector2 Size = g_ContentLoader.GET.DefaultFont.MeasureString(in_Text);
            Size *= (in_Scale / 2);
            Size.X = (int)Size.X;
            Size.Y = 0;

            RenderText(in_Text, in_Position - Size, new Vector2(in_Scale), 0.0f, in_Color, SpriteEffects.None, 1.0f);
        }



        /// <summary>
        /// Per-axis scale without rotation, effects or a custom layer.
        /// </summary>
        public static void RenderText(String in_Text, Vector2 in_Position, Vector2 in_Size, Color in_Color)
        {
            RenderText(in_Text, in_Position, in_Size, 0.0f, in_Color, SpriteEffects.None, 1.0f);
        }

        /// <summary>
        /// Per-axis centring: each axis of the measured size is halved and scaled separately before
        /// truncation.
        /// </summary>
        public static void RenderTextCentered(String in_Text, Vector2 in_Position, Vector2 in_Scale, Color in_Color)
        {
            Vector2 Size = g_ContentLoader.GET.DefaultFont.MeasureString(in_Text);
            Size *= (in_Scale / 2);
            Size.X = (int)Size.X;
            Size.Y = (int)Size.Y;
            RenderText(in_Text, in_Position - Size, in_Scale, 0.0f, in_Color, SpriteEffects.None, 1.0f);
        }

        /// <summary>
        /// Per-axis scale, vertical centring only.
        /// </summary>
        public static void RenderTextCenteredVer(String in_Text, Vector2 in_Position, Vector2 in_Scale, Color in_Color)
        {
            Vector2 Size = g_ContentLoader.GET.DefaultFont.MeasureString(in_Text);
            Size *= (in_Scale / 2);
            Size.X = 0; ;
            Size.Y = (int)Size.Y;
            RenderText(in_Text, in_Position - Size, in_Scale, 0.0f, in_Color, SpriteEffects.None, 1.0f);
        }

        /// <summary>
        /// Per-axis scale, horizontal centring only.
        /// </summary>
        public static void RenderTextCenteredHor(String in_Text, Vector2 in_Position, Vector2 in_Scale, Color in_Color)
        {
            Vector2 Size = g_ContentLoader.GET.DefaultFont.MeasureString(in_Text);
            Size *= (in_Scale / 2);
            Size.X = (int)Size.X;
            Size.Y = 0;
            RenderText(in_Text, in_Position - Size, in_Scale, 0.0f, in_Color, SpriteEffects.None, 1.0f);
        }

        public static void RenderIntAsText(int in_Text, Vector2 in_Position, GameScales in_Scale, Color in_Color)
        {
            // Passes the raw GetGameFontSizeFromEnum value straight through, without the
            // ScreenScale step the GameScales text overloads use.
            RenderIntAsText(in_Text, in_Position, g_EngineSettings.GetGameFontSizeFromEnum(in_Scale), in_Color);
        }
        public static void RenderIntAsText(int in_Text, Vector2 in_Position, float in_Scale, Color in_Color)
        {
            // Rounds to whole pixels before drawing, like the core RenderText.
            in_Position = new Vector2((float)Math.Round(in_Position.X), (float)Math.Round(in_Position.Y));
            SpriteBatch.DrawInt32(g_ContentLoader.GET.DefaultFont, in_Text, in_Position, in_Color, in_Scale);
        }

        public static void RenderText(String in_Text, Vector2 in_Position, Vector2 in_Scale, float in_Rotation, Color in_Color, SpriteEffects in_Effect, float in_Layer)
        {
            // Core text draw that all RenderText overloads end in. The position is rounded to the
            // nearest whole pixel and the origin is the text's top-left.
            in_Position = new Vector2((float)Math.Round(in_Position.X), (float)Math.Round(in_Position.Y));
            SpriteBatch.DrawString(g_ContentLoader.GET.DefaultFont, in_Text, in_Position, in_Color, in_Rotation, Vector2.Zero, in_Scale, in_Effect, in_Layer);
        }

        

        /// <summary>
        /// Rectangle the text would cover: the same rounded position, with size = measured size *
        /// scale truncated by ToPoint. It draws nothing, so it also works outside a batch.
        /// </summary>
        public static Rectangle GetRenderTextRect(String in_Text, Vector2 in_Position, Vector2 in_Scale)
        {
            in_Position = new Vector2((float)Math.Round(in_Position.X), (float)Math.Round(in_Position.Y));
            Point Size = (g_ContentLoader.GET.DefaultFont.MeasureString(in_Text) * in_Scale).ToPoint();
            return new Rectangle((int)in_Position.X, (int)in_Position.Y, Size.X, Size.Y);
        }

        /// <summary>
        /// Draws only a translucent black backdrop, alpha 0.2, over the text's bounds through the
        /// rotating RenderFilledRect; the text itself must be drawn separately.
        /// </summary>
        public static void RenderTextRect(String in_Text, Vector2 in_Position, Vector2 in_Scale, float in_Rotation, Color in_Color, SpriteEffects in_Effect, float in_Layer)
        {
            Rectangle Rec = GetRenderTextRect(in_Text, in_Position, in_Scale);
            RenderFilledRect(ref Rec, new Color(0f, 0f, 0f, 0.2f), in_Rotation);
        }

        public static void RenderTextFirstLetterCaps(String in_Text, Vector2 in_Position, Vector2 in_Scale, Color in_Color)
        {
            // Null or empty text draws nothing, which also keeps GetFirstLetterCaps from indexing
            // an empty array.
            if (String.IsNullOrEmpty(in_Text))
                return;

            string Test = GetFirstLetterCaps(in_Text);
            // Unit vector times in_Scale, so the scale reaches RenderText unchanged.
            Vector2 FontSize = Vector2.One;
            RenderText(Test, in_Position, FontSize * in_Scale, 0.0f, in_Color, SpriteEffects.None, 1.0f);
        }

        /// <summary>
        /// Lowercases the whole string, then swaps in the uppercased first character: "hELLO"
        /// becomes "Hello". The caller must pass a non-empty string, since index 0 is read
        /// directly.
        /// </summary>
        public static string GetFirstLetterCaps(String in_Text)
        {
            string Test = in_Text.ToLower();
            char[] converted_lower = Test.ToCharArray();

            Test = in_Text.ToUpper();
            char[] converted_upper = Test.ToCharArray();

            converted_lower[0] = converted_upper[0];
            return new string(converted_lower);
        }

    }
}

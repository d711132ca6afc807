/*
 * Draws through the static g_Camera2D helpers, ImageHelper and ShaderFunctions into small images
 * inside the first draw, and checks chosen pixels afterwards. The camera test opens a HUD batch
 * and draws shapes and text into one 256 x 128 image, then draws a camera batch into a 64 x 64
 * one. Begin and End report whether they opened or closed a batch, and the test expects only one
 * batch open at a time.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Peldeza.Engine;
using Xunit;

namespace PeldezaTests
{
    public class DrawingTests
    {
        [Fact]
        public void Camera2DDrawsSpritesShapesAndTextAndOpensOneBatchAtATime()
        {
            PixelReader P = null, Camera = null;
            bool Opened = false, Nested = true, Ended = false, EndedTwice = true;
            Rectangle TextRect = Rectangle.Empty;
            Vector2 TextSize = Vector2.Zero;
            PixelReader.InFirstDraw(Game =>
            {
                Texture2D White = g_ContentLoader.GET.WhiteTexture;
                P = PixelReader.Draw(256, 128, Color.Black, () =>
                {
                    Opened = g_Camera2D.BeginHudRender();
                    // A second Begin of either kind while the HUD batch is open returns false.
                    // EndRender also returns false once the batch is already closed.
                    Nested = g_Camera2D.BeginHudRender(SpriteSortMode.Deferred) || g_Camera2D.BeginCameraRender();
                    // The asserts find (9, 9) red and (14, 10) black, so the sprite, scaled 4
                    // times, reaches left of and above its position rather than starting there.
                    g_Camera2D.RenderSprite(White, new Vector2(10, 10), 4f, 0f, Color.Red);
                    Rectangle Rect = new Rectangle(20, 5, 10, 10);
                    // Covers x 20 to 29, so (25, 10) is lime and (31, 10) is black.
                    g_Camera2D.RenderFilledRect(ref Rect, Color.Lime);
                    // Turned a quarter about its middle, which sits at the rectangle's position.
                    Rectangle Turned = new Rectangle(230, 25, 20, 10);
                    // Turned about (230, 25), the 20 x 10 rectangle becomes 10 wide and 20 tall,
                    // about x 225 to 235 and y 15 to 35. So (230, 32) is inside it, while (238,
                    // 25), which the unturned shape would cover, stays black.
                    g_Camera2D.RenderFilledRect(ref Turned, Color.Magenta, MathHelper.PiOver2);
                    g_Camera2D.RenderLine(new Vector2(40, 10), new Vector2(90, 10), Color.Blue, 1f);
                    Rectangle Box = new Rectangle(100, 5, 40, 30);
                    // Only the outline is drawn: (120, 5) on the top edge and (139, 20) on the
                    // right edge are white, and the inside stays black.
                    g_Camera2D.RenderBox(ref Box, Color.White);
                    // Also an outline: (180, 50) lies on the circle 20 below the centre, and the
                    // centre stays black.
                    g_Camera2D.RenderCircle(new Vector2(180, 30), 20f, Color.Yellow);
                    g_Camera2D.RenderText("Hi", new Vector2(10, 60), 1f, Color.White);
                    g_Camera2D.RenderTextCentered("Hi", new Vector2(100, 80), 1f, Color.White);
                    g_Camera2D.RenderTextFirstLetterCaps("", new Vector2(150, 60), Vector2.One, Color.White);
                    // The empty string draws without error. "xXX" comes out as "Xxx", matching the
                    // plain text 35 pixels lower, which the loop below checks pixel by pixel.
                    g_Camera2D.RenderTextFirstLetterCaps("xXX", new Vector2(150, 60), Vector2.One, Color.White);
                    g_Camera2D.RenderText("Xxx", new Vector2(150, 95), 1f, Color.White);
                    Ended = g_Camera2D.EndRender();
                    EndedTwice = g_Camera2D.EndRender();
                });
                // The expected rectangle is the text position plus the font's measured size,
                // truncated to whole pixels.
                TextRect = g_Camera2D.GetRenderTextRect("Hi", new Vector2(10, 60), Vector2.One);
                TextSize = g_ContentLoader.GET.DefaultFont.MeasureString("Hi");

                // The camera batch draws through Transform: world (0, 0) at the viewport's middle plus Position.
                Camera = PixelReader.Draw(64, 64, Color.Black, () =>
                {
                    g_Camera2D.Position = new Vector2(10, -20);
                    g_Camera2D.UpdateTransform();
                    g_Camera2D.BeginCameraRender();
                    g_Camera2D.RenderSprite(White, Vector2.Zero, 2f, 0f, Color.Red);
                    g_Camera2D.EndRender();
                });
                g_Camera2D.Reset(null);
            });

            Assert.True(Opened && Ended);
            Assert.False(Nested || EndedTwice);
            Assert.Equal(Color.Red, P[9, 9]);
            Assert.Equal(Color.Black, P[14, 10]);
            Assert.Equal(Color.Lime, P[25, 10]);
            Assert.Equal(Color.Black, P[31, 10]);
            Assert.Equal(Color.Magenta, P[230, 32]);
            Assert.Equal(Color.Black, P[238, 25]);
            // The line runs its whole length, and no further.
            Assert.Equal(Color.Blue, P[42, 10]);
            Assert.Equal(Color.Blue, P[88, 10]);
            Assert.Equal(Color.Black, P[93, 10]);
            Assert.Equal(Color.White, P[120, 5]);
            Assert.Equal(Color.White, P[139, 20]);
            Assert.Equal(Color.Black, P[120, 20]);
            Assert.Equal(Color.Yellow, P[180, 50]);
            Assert.Equal(Color.Black, P[180, 30]);

            Assert.Equal(new Rectangle(10, 60, (int)TextSize.X, (int)TextSize.Y), TextRect);
            Rectangle Drawn = P.BoundsOfOther(new Rectangle(0, 52, 60, 40), Color.Black);
            Assert.True(Drawn.Width > 5 && TextRect.Contains(Drawn));
            Rectangle Centred = P.BoundsOfOther(new Rectangle(70, 60, 60, 50), Color.Black);
            Assert.Equal(Drawn.Size, Centred.Size);
            // Centring shifts the text by half its measured size, so the drawn box moves by (100 -
            // w/2 - 10, 80 - h/2 - 60) relative to the left-aligned one.
            Assert.Equal(new Point(100 - (int)(TextSize.X / 2) - 10, 80 - (int)(TextSize.Y / 2) - 60), Centred.Location - Drawn.Location);

            Assert.Equal("Xxx", g_Camera2D.GetFirstLetterCaps("xXX"));
            for (int y = 55; y < 90; y++)
                for (int x = 145; x < 256; x++)
                    Assert.Equal(P[x, y + 35], P[x, y]);

            // World (0, 0) lands at (32 + 10, 32 - 20) = (42, 12), so the sprite is there and the
            // centre stays black.
            Assert.Equal(Color.Red, Camera[42, 12]);
            Assert.Equal(Color.Black, Camera[32, 32]);
        }

        [Fact]
        public void ImageHelperScalesAndComparesImagesAndShaderFunctionsDrawThroughAnEffectWithItsParams()
        {
            Color[] Scaled = new Color[8];
            float Same = 0, Off = 1;
            PixelReader P = null;
            BasicEffect Basic = null;
            Texture2D Grey = null;
            PixelReader.InFirstDraw(Game =>
            {
                GraphicsDevice Device = Game.GraphicsDevice;
                RenderTarget2D From = new RenderTarget2D(Device, 2, 1);
                From.SetData(new[] { Color.Red, Color.Blue });
                RenderTarget2D To = new RenderTarget2D(Device, 8, 1);
                // Scaling 2 x 1 up to 8 x 1 keeps red at the left end and blue at the right end.
                ImageHelper.ScaleImage(From, To);
                To.GetData(Scaled);

                Grey = new Texture2D(Device, 2, 2);
                Grey.SetData(new[] { new Color(100, 100, 100), new Color(100, 100, 100), new Color(100, 100, 100), new Color(100, 100, 100) });
                Texture2D Redder = new Texture2D(Device, 2, 2);
                Redder.SetData(new[] { new Color(110, 100, 100), new Color(110, 100, 100), new Color(110, 100, 100), new Color(110, 100, 100) });
                ImageHelper.CompareImages(Grey, Grey, out Same);
                // Identical images score 1. A difference of 10 in the red channel alone already
                // scores 0 to five decimal places.
                ImageHelper.CompareImages(Grey, Redder, out Off);

                SpriteEffect Sprite = new SpriteEffect(Device);
                Basic = new BasicEffect(Device)
                {
                    TextureEnabled = true,
                    VertexColorEnabled = true,
                    DiffuseColor = new Vector3(1, 0, 0),
                    Projection = Matrix.CreateOrthographicOffCenter(0, 16, 16, 0, 0, -1),
                };
                Texture2D White = g_ContentLoader.GET.WhiteTexture;
                P = PixelReader.Draw(16, 16, Color.Black, () =>
                {
                    // With no parameters, the white texture goes through SpriteEffect unchanged
                    // and shows white at (1, 1).
                    ShaderFunctions.RenderSpriteWithShader(Sprite, new Rectangle(0, 0, 4, 4), White, Color.White, null);
                    // The asserts expect pure red at (9, 9) inside this square, and black at (5,
                    // 5) between the two squares. The float, Vector2 and texture values given here
                    // are expected to stay set on the effect's parameters after the call.
                    ShaderFunctions.RenderSpriteWithShader(Basic, new Rectangle(8, 8, 4, 4), White, Color.White, new[]
                    {
                        new ShaderParam("SpecularPower", 7f),
                        new ShaderParam("FogVector", new Vector2(0.25f, 0.5f)),
                        new ShaderParam("Texture", Grey),
                    });
                });
            });

            Assert.Equal(Color.Red, Scaled[0]);
            Assert.Equal(Color.Blue, Scaled[7]);
            Assert.Equal(1f, Same);
            Assert.Equal(0f, Off, 5);

            Assert.Equal(Color.White, P[1, 1]);
            Assert.Equal(Color.Red, P[9, 9]);
            Assert.Equal(Color.Black, P[5, 5]);
            Assert.Equal(7f, Basic.Parameters["SpecularPower"].GetValueSingle());
            Assert.Equal(new Vector2(0.25f, 0.5f), Basic.Parameters["FogVector"].GetValueVector2());
            Assert.Same(Grey, Basic.Parameters["Texture"].GetValueTexture2D());
        }
    }
}

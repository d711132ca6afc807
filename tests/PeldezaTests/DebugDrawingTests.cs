/*
 * Renders the debug line manager, the frustum renderer and the ball manager into small images
 * through PixelReader.Draw inside the first draw. It then checks colours at single pixels or
 * counts them in regions. The line test renders four times with the time steps 0.5, 0.75, 1 and 0,
 * which shows what each kind of item keeps or drops from one render to the next.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Peldeza.Engine;
using Xunit;

namespace PeldezaTests
{
    public class DebugDrawingTests
    {
        private static readonly Rectangle All = new Rectangle(0, 0, 64, 64);

        [Fact]
        public void LineManagerDrawsTemporaryPersistentAndTTLLinesBoxesAndPrimitivesAndClearsTheTemporaryOnes()
        {
            // The camera sits 10 in front of the origin, so on the square 64 x 64 image the origin
            // lands at (32, 32). +X goes right and +Y goes up toward row 0.
            Matrix View = Matrix.CreateLookAt(new Vector3(0, 0, 10), Vector3.Zero, Vector3.Up);
            Matrix Projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, 1f, 0.1f, 100f);
            Matrix World = Matrix.Identity;
            PixelReader First = null, Second = null, Third = null, Cleared = null;
            int PrimitivesLeft = -1;
            PixelReader.InFirstDraw(Game =>
            {
                // The last argument is the time step that each render counts down.
                System.Func<float, PixelReader> Render = in_Step => PixelReader.Draw(64, 64, Color.Black,
                    () => g_LineManager.GET.Render(ref View, ref Projection, ref World, true, in_Step));

                g_LineManager.Add(new Vector3(-1, 2, 0), new Vector3(1, 2, 0), Color.Red);
                g_LineManager.AddPersistant(new Vector3(-2, -1, 0), new Vector3(-2, 1, 0), Color.Lime);
                // The steps add up to 0.5, 1.25 and 2.25. So the box with TTL 1 is gone by the
                // second image, and this line with TTL 2 is gone only by the third.
                g_LineManager.AddPersistantTTL(new Vector3(-1, 3, 0), new Vector3(1, 3, 0), Color.Blue, 2f);
                g_LineManager.AddBoxTTL(new Vector3(2, 0, 0), new Vector3(1), Color.Blue, 1f);
                g_LineManager.AddBox(new Vector3(0, -2, 0), new Vector3(1), Color.Yellow);
                // A thick line: a cube stretched along X.
                g_LineManager.GET.primitives.Add(new CubePrimitive(Game.GraphicsDevice) { SRT = Matrix.CreateScale(2f, 0.3f, 0.3f), Color = Color.White });
                First = Render(0.5f);
                // Read after a single render, by which point the primitive list is already empty.
                PrimitivesLeft = g_LineManager.GET.primitives.Count;
                Second = Render(0.75f);
                Third = Render(1f);
                g_LineManager.ClearPersistantLines();
                Cleared = Render(0f);
            });

            Assert.Equal(0, PrimitivesLeft);
            // The regions follow the positions: the red line at y 2 in the top rows, the lime line
            // at x -2 on the left, the blue box at x 2 on the right and the yellow box at y -2 at
            // the bottom.
            Assert.True(First.Count(new Rectangle(0, 0, 64, 20), Color.Red) > 5);
            Assert.True(First.Count(new Rectangle(0, 0, 30, 64), Color.Lime) > 5);
            Assert.True(First.Count(new Rectangle(36, 20, 28, 24), Color.Blue) > 20);
            Assert.True(First.Count(new Rectangle(0, 40, 64, 24), Color.Yellow) > 20);
            // Of everything drawn, only the stretched cube covers the centre pixel.
            Assert.NotEqual(Color.Black, First[32, 32]);

            // Temporary lines, boxes and primitives are gone; the box's TTL ran out, the long TTL line's not yet.
            Assert.Equal(0, Second.Count(All, Color.Red) + Second.Count(All, Color.Yellow) + Second.Count(new Rectangle(36, 20, 28, 24), Color.Blue));
            Assert.Equal(Color.Black, Second[32, 32]);
            Assert.True(Second.Count(All, Color.Blue) > 5);
            Assert.True(Second.Count(All, Color.Lime) > 5);
            Assert.Equal(0, Third.Count(All, Color.Blue));
            Assert.True(Third.Count(All, Color.Lime) > 5);
            // With the persistent lines cleared nothing is left, and all 4096 pixels are black.
            Assert.Equal(64 * 64, Cleared.Count(All, Color.Black));
        }

        [Fact]
        public void FrustumRendererDrawsTheFrustumAndBallManagerDrawsLoadedDebugBallsWhereTheyAreMoved()
        {
            PixelReader Frustum = null, AtCentre = null, Moved = null;
            bool Found = false, Missing = true;
            int BallsLeft = -1;
            PixelReader.InFirstDraw(Game =>
            {
                // A box from -1 to 1 across and up, and 0 to -2 deep, seen from 5 in front.
                BoundingFrustum Box = new BoundingFrustum(Matrix.CreateOrthographic(2, 2, 0, 2));
                Matrix View = Matrix.CreateLookAt(new Vector3(0, 0, 5), Vector3.Zero, Vector3.Up);
                Matrix Projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, 1f, 0.1f, 100f);
                Frustum = PixelReader.Draw(32, 32, Color.White,
                    () => BoundingFrustumRenderer.Render(Box, Game.GraphicsDevice, View, Projection, Color.Red));

                // The game's camera is 10 in front of the origin; the program's own ball is up and to the right.
                BallManager.GET.AddDebugBall(Vector3.Zero, Vector3.One, Vector3.One, 7);
                AtCentre = PixelReader.Draw(128, 72, Color.Magenta, () => BallManager.GET.Render());
                // Moving ID 7 to (-3, 0, 0) returns true. ID 8 was never added, so the
                // two-argument call returns false.
                Found = BallManager.GET.MoveDebugBall(7, new Vector3(-3, 0, 0), Quaternion.Identity);
                Missing = BallManager.GET.MoveDebugBall(8, Vector3.Zero);
                Moved = PixelReader.Draw(128, 72, Color.Magenta, () => BallManager.GET.Render());
                // Removes the test's ball, so only the ball the program added remains.
                BallManager.GET.Balls.RemoveAll(in_Ball => in_Ball.ID == 7);
                BallsLeft = BallManager.GET.Balls.Count;
            });

            Assert.Equal(Color.White, Frustum[2, 2]);
            // White and Color.Red both have R = 255, so an R below 250 at the centre means
            // something other than the background and the lines was drawn there.
            Assert.True(Frustum[16, 16].R < 250);
            Assert.NotEqual(Color.Magenta, AtCentre[64, 36]);
            Assert.True(Found);
            Assert.False(Missing);
            // After the move the centre shows the background again, and the ball is found 15
            // pixels to the left, at (49, 36).
            Assert.Equal(Color.Magenta, Moved[64, 36]);
            Assert.NotEqual(Color.Magenta, Moved[49, 36]);
            Assert.Equal(1, BallsLeft);
        }
    }
}

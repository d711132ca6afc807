/*
 * Runs the program's game through GameRunner and checks what its startup and first frame leave
 * behind. The first test reads the shared PeldezaGame.GameCamera after LoadContent and after calls
 * to UpdateCamMatrixs, comparing each projection with a matrix built from the expected field of
 * view, aspect, near and far planes. The second test captures the first Draw: it binds its own
 * render target during Update and reads the target back at the end of that Draw. It then compares
 * the pixels with the sky colour and with the screen positions of the debug box and ball.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Peldeza.Engine;
using PeldezaStart;
using Xunit;

namespace PeldezaTests
{
    public class ProgramDrawingTests
    {
        [Fact]
        public void WithCamera3DLoadContentCreatesTheGameCameraAndUpdateCamMatrixsFillsItsMatrices()
        {
            StartGame Game = GameRunner.Run(2);
            Camera Cam = PeldezaGame.GameCamera;
            // 70 degrees in radians (about 1.2217), with a 16:9 aspect (about 1.778).
            float Fov = (float)Math.PI * 70f / 180f, Aspect = 16 / 9f;
            // After two frames the main projection is expected to reach out to 375.
            Assert.Equal(Matrix.CreatePerspectiveFieldOfView(Fov, Aspect, .1f, 375f), Cam.ProjectionMatrix);
            Assert.NotNull(Cam.CullingFrustumLogic);
            Assert.NotNull(Cam.CullingFrustumRender);
            Assert.NotNull(Cam.ViewFrustum);

            // Render distance 100 is expected to give a far plane of 150 for the view and culling
            // projections, with culling starting at .5. The sky (1 to 2048) and the in-hand view
            // (.425π, about 76.5 degrees, .01 to 50) get their own fixed ranges.
            Game.UpdateCamMatrixs(100);
            Assert.Equal(Matrix.CreatePerspectiveFieldOfView(Fov, Aspect, .1f, 150f), Cam.ProjectionMatrix);
            Assert.Equal(Matrix.CreatePerspectiveFieldOfView(Fov, Aspect, .5f, 150f), Cam.CullingProjectionMatrix);
            Assert.Equal(Matrix.CreatePerspectiveFieldOfView(Fov, Aspect, 1f, 2048f), Cam.SkyProjectionMatrix);
            Assert.Equal(Matrix.CreatePerspectiveFieldOfView((float)Math.PI * .425f, Aspect, .01f, 50f), Cam.InHandProjectionMatrix);

            // Too short a render distance, or a 2D game, leaves the matrices as they are.
            Matrix Kept = Cam.ProjectionMatrix;
            // Render distance 5 must leave the matrices unchanged. So must a call made while
            // Is3DGame is false, which is flipped just below.
            Game.UpdateCamMatrixs(5);
            bool Was3D = PeldezaGame.Is3DGame;
            PeldezaGame.Is3DGame = false;
            Game.UpdateCamMatrixs(300);
            // The flag is put back before the assert, so a failed check still leaves the shared
            // flag as it was found.
            PeldezaGame.Is3DGame = Was3D;
            Assert.Equal(Kept, Cam.ProjectionMatrix);
            // The final call refreshes the shared camera before the test ends. At the ratio seen
            // above (100 gives 150), 250 matches the 375 checked after startup.
            Game.UpdateCamMatrixs(250);
        }

        [Fact]
        public void RunningProgramClearsWithTheSkyColourOfItsDayCycleAndDrawsTheDebugBoxAndBall()
        {
            // Row-major copy of the 1280x720 target: pixel (x, y) is at y * 1280 + x.
            Color[] Screen = new Color[1280 * 720];
            Color Sky = Color.Transparent;
            float Theta = 0;
            long Updates = 0;
            Vector3 Box = Vector3.Zero, Ball = Vector3.Zero;
            RenderTarget2D Target = null;
            // Each Update until the first Draw sets the target, so that Draw draws into it (under Xvfb the
            // window's back buffer can lie partly off the screen); the first Draw's end reads it.
            GameRunner.Run(600, (Game, Frame) =>
            {
                // The target is made in the first Update, when the game's GraphicsDevice exists.
                if (Target == null)
                    Target = new RenderTarget2D(Game.GraphicsDevice, 1280, 720, false, SurfaceFormat.Color, DepthFormat.Depth24);
                if (Updates == 0)
                    Game.GraphicsDevice.SetRenderTarget(Target);
            }, (Game, Frame) =>
            {
                if (Frame != 0)
                    return;
                // The target is unbound before its pixels are read back.
                Game.GraphicsDevice.SetRenderTarget(null);
                Target.GetData(Screen);
                // The sky colour comes as a Vector3 and is turned into a Color so that it compares
                // with pixels.
                Sky = new Color(SkyDome.GET.GetSkyDomeColor());
                Theta = SkyDome.GET.Theta;
                Updates = Game.UpdateFrameCount;
                Viewport View = Game.GraphicsDevice.Viewport;
                Camera Cam = PeldezaGame.GameCamera;
                // Project turns the world points (-6, 3, 0) and (6, 3, 0) into screen coordinates
                // through the camera's matrices, with an identity world.
                Box = View.Project(new Vector3(-6, 3, 0), Cam.ProjectionMatrix, Cam.ViewMatrix, Matrix.Identity);
                Ball = View.Project(new Vector3(6, 3, 0), Cam.ProjectionMatrix, Cam.ViewMatrix, Matrix.Identity);
                Game.Exit();
            });

            // The program's day cycle runs from the afternoon (0.8) at .003 a second (MonoGame's first Update has no time).
            Assert.Equal(0.8f - 0.003f * (Updates - 1) / 60f, Theta, 5);
            // The bottom-right pixel and the one at (640, 700) are expected to hold only the clear
            // colour.
            Assert.Equal(Sky, Screen[1280 * 720 - 1]);
            Assert.Equal(Sky, Screen[700 * 1280 + 640]);

            int Red = 0;
            // Scans a 120x120 square around the box's projected centre, counting pixels whose red
            // beats green by more than 50.
            for (int y = (int)Box.Y - 60; y < Box.Y + 60; y++)
                for (int x = (int)Box.X - 60; x < Box.X + 60; x++)
                    if (Screen[y * 1280 + x].R > Screen[y * 1280 + x].G + 50)
                        Red++; // red, under the menu's translucent window
            Assert.True(Red > 100);
            // The ball's projected centre must be covered by something other than sky.
            Assert.NotEqual(Sky, Screen[(int)Ball.Y * 1280 + (int)Ball.X]);
        }
    }
}

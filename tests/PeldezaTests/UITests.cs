/*
 * The menus as the program runs them (its main menu, clicks played back through g_Controller, a
 * pad's d-pad) and FillBar drawn into a render target.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Peldeza.Engine;
using Peldeza.UI;
using PeldezaStart;
using Xunit;

namespace PeldezaTests
{
    /// <summary>
    /// Each test drives the running program through GameRunner.Run and acts on the main menu from
    /// inside the update callback, asserting only after the run returns.
    /// </summary>
    public class UITests
    {
        /// <summary>
        /// A fixed 1/60 s elapsed time with zero total time, passed to the menu updates and input
        /// handling that the tests call by hand.
        /// </summary>
        private static readonly GameTime Frame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0));

        /// <summary>
        /// Read afresh on each use, so it always follows the first window in GameWindows as the
        /// running program holds it.
        /// </summary>
        private static MenuWindow MainWindow
        {
            get { return MenuManager.GET.GameWindows[0]; }
        }

        /// <summary>
        /// The screen point at the centre of the column-0 button in row in_Row, used as the click
        /// position for played-back input.
        /// </summary>
        private static Point CenterOf(int in_Row)
        {
            return MainWindow.ButtonArray[0, in_Row].GetDestRect.Center;
        }

        /// <summary>
        /// Mouse states for a hover, a press and a release at in_At, from update frame in_Frame on.
        /// </summary>
        private static void AddClick(RecordableData in_Data, long in_Frame, Point in_At)
        {
            // Three consecutive frames: hover at in_Frame, left button down at in_Frame + 1, and
            // up again at in_Frame + 2. A click at 20 therefore releases on frame 22.
            ButtonState Up = ButtonState.Released;
            in_Data.GetMouseData()[in_Frame] = new MouseState(in_At.X, in_At.Y, 0, Up, Up, Up, Up, Up);
            in_Data.GetMouseData()[in_Frame + 1] = new MouseState(in_At.X, in_At.Y, 0, ButtonState.Pressed, Up, Up, Up, Up);
            in_Data.GetMouseData()[in_Frame + 2] = new MouseState(in_At.X, in_At.Y, 0, Up, Up, Up, Up, Up);
        }

        /// <summary>
        /// Runs the program with its controller playing back the mouse states that in_AddClicks records
        /// (handed over as g_Controller.Startup takes them, after the first frame), and puts the
        /// controller's playback back as it found it.
        /// </summary>
        private static StartGame RunPlayingBack(int in_Frames, Action<RecordableData> in_AddClicks, Action<StartGame, int> in_OnUpdate)
        {
            e_InputMode StartingMode = g_Controller.GET.InputMode;
            RecordableData StartingData = g_Controller.GET.RecordableDataToUse;
            try
            {
                return GameRunner.Run(in_Frames, (Game, Index) =>
                {
                    if (Index == 0)
                    {
                        // A length of 1000 covers every frame the tests record input for, the
                        // latest being 102.
                        RecordableData Data = new RecordableData { LengthOfRecordedFrames = 1000 };
                        in_AddClicks(Data);
                        // Playback is set up inside frame 0's callback, after the program has
                        // built its menus, so CenterOf can read real button positions.
                        g_Controller.GET.Startup(e_InputMode.Playback, Data);
                    }
                    // in_OnUpdate runs on every frame, including frame 0 after playback has been
                    // set up.
                    in_OnUpdate(Game, Index);
                });
            }
            finally
            {
                // Restored in finally, so a failing test cannot leave the shared controller in
                // playback mode for later tests.
                g_Controller.GET.InputMode = StartingMode;
                g_Controller.GET.RecordableDataToUse = StartingData;
            }
        }

        /// <summary>
        /// Clicks Quit at frames 20 to 22 and expects the run to end by exiting: the returned
        /// game's UpdateFrameCount must land in 22 to 25, although 120 frames were asked for.
        /// </summary>
        [Fact]
        public void MainMenuLaysItsButtonsInItsWindowAndAPlayedBackClickOnQuitExits()
        {
            // Seen gets one entry for the open menu with Quit in the first slot, one per button
            // for lying inside the window, and one for each frame the button is down. Five trues
            // means three buttons and exactly one pressed frame.
            List<bool> Seen = new List<bool>();
            int Presses = 0;
            StartGame Exited = RunPlayingBack(120, Data => AddClick(Data, 20, CenterOf(0)), (Game, Index) =>
            {
                if (Index == 0)
                {
                    Seen.Add(MenuManager.GET.AreAnyWindowsOpen() && MainWindow.ButtonArray[0, 0].Title == GSs.Quit);
                    foreach (MenuButton Button in MainWindow.ButtonArray)
                    {
                        Seen.Add(MainWindow.GetDestRect.Contains(Button.GetDestRect));
                    }
                    // The handler is added with +=, so the button's own quit action stays; Presses
                    // shows the click reached it once.
                    MainWindow.ButtonArray[0, 0].OnMouseLeftClick += () => Presses++;
                }
                // IsLeftMouseDown holds only on the played-back press frame, so the hover check
                // runs with the mouse over Quit.
                if (g_Controller.GET.IsLeftMouseDown)
                {
                    Seen.Add(MenuManager.GET.IsMouseWithinAnyButtonOnAnyWindow());
                }
            });

            Assert.Equal(new List<bool> { true, true, true, true, true }, Seen);
            Assert.Equal(1, Presses);
            Assert.InRange(Exited.UpdateFrameCount, 22, 25);
        }

        /// <summary>
        /// Clicks row 0 at 20, row 1 at 30 and row 1 again at 100, and expects releases only at 22
        /// and 102. The click at 30 is ignored because row 0's interaction is still recent; the one
        /// at 100 comes after it has aged.
        /// </summary>
        [Fact]
        public void ButtonThatTookAClickKeepsOthersFromTakingOneUntilItsInteractionAges()
        {
            List<int> Released = new List<int>();
            RunPlayingBack(110, Data =>
            {
                AddClick(Data, 20, CenterOf(0));
                AddClick(Data, 30, CenterOf(1));
                AddClick(Data, 100, CenterOf(1));
            }, (Game, Index) =>
            {
                if (Index == 0)
                {
                    // Assigning with = replaces the release handlers. That the run still reaches
                    // frame 102 shows this also removes the exit on Quit.
                    MainWindow.ButtonArray[0, 0].OnMouseLeftRelease = () => Released.Add((int)Game.UpdateFrameCount);
                    MainWindow.ButtonArray[0, 1].OnMouseLeftRelease = () => Released.Add((int)Game.UpdateFrameCount);
                }
            });

            Assert.Equal(new List<int> { 22, 102 }, Released);
        }

        /// <summary>
        /// Returns the first of the three column-0 rows whose button has HasMouse set, or -1 when
        /// none does.
        /// </summary>
        private static int SelectedRow()
        {
            for (int Y = 0; Y < 3; Y++)
            {
                if (MainWindow.ButtonArray[0, Y].HasMouse)
                {
                    return Y;
                }
            }
            return -1;
        }

        [Fact]
        public void DPadMovesTheSelectionAlongTheButtonsButNotPastTheWindowsEnds()
        {
            List<int> Selected = new List<int>();
            // Everything happens inside the last of 20 frames, with HandleInput and Update called
            // by hand.
            GameRunner.Run(20, (Game, Index) =>
            {
                if (Index != 19)
                {
                    return;
                }
                // A connected pad's states, written as the controller's gamepad simulation writes them.
                g_Controller.GET.MousePositionOnScreen = CenterOf(0).ToVector2();
                // An Update before any pad input lets the button under the mouse take the
                // selection, so the first press starts from row 0.
                MenuManager.GET.Update(Frame);
                // Up from row 0 stays at 0, two downs stop at row 2, and a third down and a right
                // leave the selection there.
                foreach (Buttons Pad in new[] { Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadRight })
                {
                    // Both slots are rewritten before every press, so each step sees exactly one
                    // pad button in slot 0 and none in slot 1.
                    g_Controller.GET.GamePadStates[1] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, new Buttons[0]);
                    g_Controller.GET.GamePadStates[0] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Pad);
                    MenuManager.GET.HandleInput(Frame);
                    MenuManager.GET.Update(Frame);
                    Selected.Add(SelectedRow());
                }
            });

            Assert.Equal(new List<int> { 0, 1, 2, 2, 2 }, Selected);
        }

        /// <summary>
        /// Builds a button inside the main window and checks that its offset is added exactly once
        /// and that HandleInput opens it through its callbacks.
        /// </summary>
        [Fact]
        public void ChildControlTakesItsOffsetOnceAndOpensThroughItsCallback()
        {
            List<Vector2> Positions = new List<Vector2>();
            int Opened = 0;
            bool OpenAfterInput = false;
            GameRunner.Run(2, (Game, Index) =>
            {
                if (Index != 0)
                {
                    return;
                }
                // The expected position is the parent's position plus 0.1 of its size plus the
                // offset: a window at (100, 50) of size (400, 300) puts the child at (147, 80).
                MenuButton Child = new MenuButton(new Vector2(0.1f), new Vector2(10), MainWindow, ButtonSize.Big);
                Child.PositionOffset = new Vector2(7, 0);
                // The equality below shows this recalculation counts the offset once, not on top
                // of an earlier one.
                Child.RecalculateCenterPosition();
                Positions.Add(MainWindow.Position + MainWindow.Size * 0.1f + new Vector2(7, 0));
                Positions.Add(Child.Position);

                // ResetDestRect refreshes the hit rectangle from the new position. With OnOpen
                // returning true, HandleInput opens the control and runs DoOnOpen once.
                Child.ResetDestRect();
                Child.DoOnOpen = () => Opened++;
                Child.OnOpen = () => true;
                Child.HandleInput(Frame);
                OpenAfterInput = Child.GetIsOpen;
            });

            Assert.Equal(Positions[0], Positions[1]);
            Assert.Equal(1, Opened);
            Assert.True(OpenAfterInput);
        }

        /// <summary>
        /// Builds two one-button windows that differ only in the centring flag and expects the
        /// button's x position to differ between them.
        /// </summary>
        [Fact]
        public void CustomWindowKeepsItsButtonCenteringChoice()
        {
            List<Vector2> Positions = new List<Vector2>();
            GameRunner.Run(2, (Game, Index) =>
            {
                if (Index != 0)
                {
                    return;
                }
                foreach (bool Centered in new[] { true, false })
                {
                    // Empty title, position (640, 360), size 600x400, one column and one row.
                    MenuWindow Window = new MenuWindow("", new Vector2(640, 360), new Vector2(600, 400), 1, 1,
                        WindowFocusType.PauseGame, MenuManager.ButtonSize_Large, Centered, null);
                    // Lays the button out again, applying the centring choice given to the
                    // constructor.
                    Window.ResetMenuButtonPositions();
                    Positions.Add(Window.ButtonArray[0, 0].Position);
                }
            });

            Assert.NotEqual(Positions[0].X, Positions[1].X);
        }

        /// <summary>
        /// Closing with the first two focus flags is expected to leave a window open; closing with
        /// only the third leaves none.
        /// </summary>
        [Fact]
        public void CloseAllWindowsClosesOnlyTheFocusTypesAskedFor()
        {
            List<bool> Open = new List<bool>();
            GameRunner.Run(2, (Game, Index) =>
            {
                if (Index != 0)
                {
                    return;
                }
                MenuManager.GET.CloseAllWindows(true, true, false);
                Open.Add(MenuManager.GET.AreAnyWindowsOpen());
                MenuManager.GET.CloseAllWindows(false, false, true);
                Open.Add(MenuManager.GET.AreAnyWindowsOpen());
            });

            Assert.Equal(new List<bool> { true, false }, Open);
        }

        /// <summary>
        /// Draws the bar into a render target cleared to transparent and returns its pixels.
        /// </summary>
        private static Color[] Draw(FillBar in_Bar, RenderTarget2D in_Target)
        {
            // The pixels are read only after the target is unbound, and come back row by row, so
            // pixel (x, y) sits at y × Width + x.
            GraphicsDevice Device = in_Target.GraphicsDevice;
            Device.SetRenderTarget(in_Target);
            Device.Clear(Color.Transparent);
            g_Camera2D.BeginHudRender();
            in_Bar.Render(1f);
            g_Camera2D.EndRender();
            Device.SetRenderTarget(null);
            Color[] Pixels = new Color[in_Target.Width * in_Target.Height];
            in_Target.GetData(Pixels);
            return Pixels;
        }

        /// <summary>
        /// Counts pixels equal to in_Color along a line from (in_X, in_Y), stepping by (in_StepX,
        /// in_StepY) until an edge is passed. A step of (1, 0) walks a row and (0, 1) walks a
        /// column. At least one step must be positive for the walk to end.
        /// </summary>
        private static int Count(Color[] in_Pixels, int in_Width, Color in_Color, int in_X, int in_Y, int in_StepX, int in_StepY)
        {
            int Found = 0;
            // The height comes from the array: 76800 / 320 = 240 rows.
            for (int X = in_X, Y = in_Y; X < in_Width && Y < in_Pixels.Length / in_Width; X += in_StepX, Y += in_StepY)
            {
                if (in_Pixels[Y * in_Width + X] == in_Color)
                {
                    Found++;
                }
            }
            return Found;
        }

        /// <summary>
        /// A 100x10 texture of one colour. The bar tests pass a white one as the filling and a
        /// transparent one as the frame; the red fill the tests count comes from the white filling.
        /// </summary>
        private static Texture2D Plain(GraphicsDevice in_Device, Color in_Color)
        {
            Texture2D Texture = new Texture2D(in_Device, 100, 10);
            Color[] Pixels = new Color[100 * 10];
            Array.Fill(Pixels, in_Color);
            Texture.SetData(Pixels);
            return Texture;
        }

        [Fact]
        public void FillBarDrawsItsValueAgainstItsMaximum()
        {
            List<int> FillWidths = new List<int>();
            GameRunner.Run(5, null, (Game, Index) =>
            {
                if (Index != 0)
                {
                    return;
                }
                // A clear frame over a white filling; a 100x10 frame at 1280x720 draws 100x10 around (200, 100).
                RenderTarget2D Target = new RenderTarget2D(Game.GraphicsDevice, 320, 240);
                FillBar Bar = new FillBar(Plain(Game.GraphicsDevice, Color.White), Plain(Game.GraphicsDevice, Color.Transparent),
                    new Vector2(200, 100), Color.Red, Color.Blue, false, 1f);

                // 25 of 100 is expected to paint 25 red pixels on row 100.
                Bar.Update(25, 100);
                Color[] Pixels = Draw(Bar, Target);
                FillWidths.Add(Count(Pixels, 320, Color.Red, 0, 100, 1, 0));
                // The remaining 75 pixels of the bar's width are expected in (0, 0, 127), so 25 +
                // 75 covers all 100.
                FillWidths.Add(Count(Pixels, 320, new Color(0, 0, 127), 0, 100, 1, 0));
                // A zero value empties the bar; a zero maximum keeps the last maximum.
                Bar.Update(0, 100);
                FillWidths.Add(Count(Draw(Bar, Target), 320, Color.Red, 0, 100, 1, 0));
                // 50 against the kept maximum of 100 gives 50 red pixels.
                Bar.Update(50, 0);
                FillWidths.Add(Count(Draw(Bar, Target), 320, Color.Red, 0, 100, 1, 0));
            });

            Assert.Equal(new List<int> { 25, 75, 0, 50 }, FillWidths);
        }

        /// <summary>
        /// Counts the filled height down column 30 and finds the first non-transparent row, for a
        /// full bar and a half bar.
        /// </summary>
        [Fact]
        public void VerticalFillBarFillsUpFromTheBottomInSteps()
        {
            List<int> Filled = new List<int>();
            GameRunner.Run(5, null, (Game, Index) =>
            {
                if (Index != 0)
                {
                    return;
                }
                RenderTarget2D Target = new RenderTarget2D(Game.GraphicsDevice, 320, 240);
                FillBar Bar = new FillBar(Plain(Game.GraphicsDevice, Color.White), Plain(Game.GraphicsDevice, Color.Transparent),
                    Vector2.Zero, Color.Red, Color.Blue, true, 1f);

                // At 1280x720 the filling is 138 pixels high in 23 steps of 6 (rows 52 to 189), its column at x 23 to 41.
                foreach (double Value in new[] { 100.0, 50.0 })
                {
                    Bar.Update(Value, 100);
                    Color[] Pixels = Draw(Bar, Target);
                    // Subtracting the transparent pixels in column 30 from the 240 rows leaves the
                    // filled height: 138 when full, which is 23 steps of 6.
                    Filled.Add(240 - Count(Pixels, 320, Color.Transparent, 30, 0, 0, 1));
                    // Top is the first non-transparent row: 190 − 138 = 52 when full. At 50 of 100
                    // the fill is 11 of the 23 steps, 66 pixels, so Top is 190 − 66 = 124. The
                    // scan needs something drawn in column 30.
                    int Top = 0;
                    while (Pixels[Top * 320 + 30] == Color.Transparent)
                    {
                        Top++;
                    }
                    Filled.Add(Top);
                }
            });

            Assert.Equal(new List<int> { 138, 52, 66, 124 }, Filled);
        }
    }
}

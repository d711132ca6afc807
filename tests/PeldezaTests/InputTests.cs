/*
 * Input through g_Controller as the program drives it each frame: known keyboard and mouse states
 * are fed as a recording played back, gamepad states are set into the controller's history; then
 * record and playback, the touch thumbsticks, tilt and the on-screen keyboard.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Peldeza.Engine;
using PeldezaStart;
using Xunit;

namespace PeldezaTests
{
    /// <summary>
    /// Runs share one recording name and restore every static they change, because the game runs
    /// one after another in the same process.
    /// </summary>
    public class InputTests
    {
        private const string Name = "InputTests";
        /// <summary>
        /// Rebuilds the path SaveToXML and recording mode write for Name, so a test can delete the
        /// file when it is done.
        /// </summary>
        private static readonly string ReplayPath = Path.Combine(Environment.CurrentDirectory, "Recordings", "Recording " + Name + ".replay");

        /// <summary>
        /// Sets the same keyboard state on every frame from in_From to in_To, both ends included.
        /// </summary>
        private static void KeysAt(RecordableData in_Data, long in_From, long in_To, params Keys[] in_Keys)
        {
            for (long F = in_From; F <= in_To; F++)
                in_Data.GetKeyBoardData()[F] = new KeyboardState(in_Keys);
        }

        /// <summary>
        /// Sets the mouse to one position with only the left button chosen; scroll is 0 and the
        /// other buttons stay released, both range ends included.
        /// </summary>
        private static void MouseAt(RecordableData in_Data, long in_From, long in_To, int in_X, int in_Y, ButtonState in_Left)
        {
            for (long F = in_From; F <= in_To; F++)
                in_Data.GetMouseData()[F] = new MouseState(in_X, in_Y, 0, in_Left, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
        }

        /// <summary>
        /// Runs the program in in_Mode, then puts back the input mode statics the run set.
        /// </summary>
        private static StartGame Run(int in_Frames, Action<StartGame, int> in_OnUpdate, e_InputMode in_Mode, string in_Name = Name)
        {
            // InputMode is a private static on PeldezaGame, so it is read and put back through
            // reflection.
            FieldInfo ModeField = typeof(PeldezaGame).GetField("InputMode", BindingFlags.NonPublic | BindingFlags.Static);
            object StartingMode = ModeField.GetValue(null);
            // A run can change the controller's mode and data too, as the playback test shows it
            // switching to Normal, so both are restored after it.
            e_InputMode ControllerMode = g_Controller.GET.InputMode;
            RecordableData ControllerData = g_Controller.GET.RecordableDataToUse;
            try
            {
                return GameRunner.Run(in_Frames, in_OnUpdate, null, in_Mode, in_Name);
            }
            finally
            {
                ModeField.SetValue(null, StartingMode);
                g_Controller.GET.InputMode = ControllerMode;
                g_Controller.GET.RecordableDataToUse = ControllerData;
            }
        }

        /// <summary>
        /// Saves a recording of in_Length frames filled by in_Fill and runs the program playing it back.
        /// </summary>
        private static StartGame RunPlayback(int in_Frames, long in_Length, Action<RecordableData> in_Fill, Action<StartGame, int> in_OnUpdate)
        {
            RecordableData Data = new RecordableData();
            in_Fill(Data);
            // The recording is saved under Name for in_Length frames, and the playback run loads
            // it by that same name.
            Data.SaveToXML(in_Length, Name);
            try
            {
                return Run(in_Frames, in_OnUpdate, e_InputMode.Playback);
            }
            finally
            {
                // Deleting in the finally keeps a failed run from leaving its recording for the
                // next test.
                File.Delete(ReplayPath);
            }
        }

        [Fact]
        public void PlayedBackKeysAndMouseGiveDownHeldReleasedAndGameInputs()
        {
            List<string> Seen = new List<string>();
            // Up is held on frames 10 to 12 and the left button on 10 and 11, all at (100, 200);
            // recorded frame numbers match UpdateFrameCount.
            RunPlayback(16, 100, in_Data =>
            {
                KeysAt(in_Data, 10, 12, Keys.Up);
                MouseAt(in_Data, 0, 100, 100, 200, ButtonState.Released);
                MouseAt(in_Data, 10, 11, 100, 200, ButtonState.Pressed);
            }, (in_Game, in_Frame) =>
            {
                g_Controller C = g_Controller.GET;
                // Each frame builds one line of flags: k for the Up key, g for the MenuUp game
                // input, m for the left button; d down this frame, h held, r released, l pressed
                // the frame before.
                string S = in_Game.UpdateFrameCount + ":";
                if (C.IsKeyDown(Keys.Up)) S += " kd";
                if (C.IsKeyHeld(Keys.Up)) S += " kh";
                if (C.IsKeyReleased(Keys.Up)) S += " kr";
                if (C.IsKeyHeldLastFrame(Keys.Up)) S += " kl";
                if (C.IsGameInputPressed(GameInputType.MenuUp)) S += " gd";
                if (C.IsGameInputHeld(GameInputType.MenuUp)) S += " gh";
                if (C.IsGameInputPressedLastFrame(GameInputType.MenuUp)) S += " gl";
                if (C.IsLeftMouseDown) S += " md";
                if (C.IsLeftMouseHeld) S += " mh";
                if (C.IsLeftMouseReleased) S += " mr";
                if (in_Game.UpdateFrameCount >= 9 && in_Game.UpdateFrameCount <= 14)
                    Seen.Add(S);
                if (in_Game.UpdateFrameCount == 10)
                    Seen.Add("at " + C.GetCursorPosition() + " " + C.MousePositionOnScreen);
            });

            // Down shows only on the first pressed frame and held from the next one. The mouse
            // reads released on 12, a frame before the key, because its press ended a frame
            // earlier. The cursor and screen positions both equal the recorded point.
            Assert.Equal(new[] { "9:", "10: kd gd md", "at {X:100 Y:200} {X:100 Y:200}", "11: kh kl gh gl mh",
                "12: kh kl gh gl mr", "13: kr kl gl", "14:" }, Seen);
        }

        [Fact]
        public void GamepadStatesGiveButtonsGameInputsAndSmoothedTriggersAndSticks()
        {
            List<string> Seen = new List<string>();
            // Gamepad states are written by hand rather than played back, so 38 ordinary frames
            // are run.
            GameRunner.Run(38, (in_Game, in_Frame) =>
            {
                g_Controller C = g_Controller.GET;
                long F = in_Game.UpdateFrameCount;
                // Odd and even frames alternate so that the two-frame means differ from either frame.
                Vector2 Left = new Vector2(F % 2 == 0 ? 0.6f : 0.2f, 0f);
                float RightTrigger = F > 30 ? 1f : 0f;
                // The state goes into slot 0 of the controller's history after the game's own
                // update, and is read in the same callback. The right trigger is 1 from frame 31,
                // the left trigger stays 0.25, and A is down on frames 35 and 36.
                C.GamePadStates[0] = new GamePadState(Left, new Vector2(0f, 0.5f), 0.25f, RightTrigger, F == 35 || F == 36 ? Buttons.A : 0);
                // Frames before 35 only fill the history.
                if (F < 35)
                    return;
                string S = F + ":";
                // Each flag needs the raw button and the Accept game input it maps to to agree.
                if (C.IsButtonDown(Button.A) && C.IsGameInputPressed(GameInputType.Accept)) S += " down";
                if (C.IsButtonHeld(Button.A) && C.IsGameInputHeld(GameInputType.Accept)) S += " held";
                if (C.IsButtonReleased(Button.A) && C.IsGameInputPressedLastFrame(GameInputType.Accept)) S += " released";
                // Both triggers were past the threshold the frame before.
                if (C.IsGameInputPressedLastFrame(GameInputType.Fire) && C.IsGameInputPressedLastFrame(GameInputType.AimDownSight)) S += " fired";
                // None of these inputs is expected to fire with these states, so other never
                // appears.
                if (C.IsGameInputHeld(GameInputType.Back) || C.IsGameInputPressedLastFrame(GameInputType.Melee)
                    || C.IsGameInputPressedLastFrame(GameInputType.Reload) || C.IsGameInputPressedLastFrame(GameInputType.PickupItem)) S += " other";
                Seen.Add(S);
                // On frame 36 the left stick reads the mean of 0.6 and 0.2 and the right stick's Y
                // comes back negated; the expected string lists these values.
                if (F == 36)
                    Seen.Add(C.LeftThumbStick(1f) + " " + C.RightThumbStick(1f) + " " + C.LeftTrigger() + " " + C.RightTrigger()
                        + " " + g_Controller.LTS() + " " + g_Controller.RTS());
            });

            // A is down on 35 and held on 36, released on 37 and gone on 38, while both triggers
            // stay past their threshold throughout.
            Assert.Equal(new[] { "35: down fired", "36: held fired", "{X:0.4 Y:0} {X:0 Y:-0.5} 0.25 1 0.25 0.2", "37: released fired", "38: fired" }, Seen);
        }

        [Fact]
        public void TypingGoesIntoTheProgramsLineAndInputEventsRunUntilCleared()
        {
            List<long> DoneAt = new List<long>();
            // Shift is down from frame 9, so frame 10 types H; then i on 12, a and j on 14,
            // Backspace on 16 removes the j, and a on 18, giving Hiaa.
            StartGame Game = RunPlayback(20, 100, in_Data =>
            {
                KeysAt(in_Data, 9, 9, Keys.LeftShift);
                KeysAt(in_Data, 10, 10, Keys.LeftShift, Keys.H);
                KeysAt(in_Data, 12, 12, Keys.I);
                KeysAt(in_Data, 14, 14, Keys.A, Keys.J);
                KeysAt(in_Data, 16, 16, Keys.Back);
                KeysAt(in_Data, 18, 18, Keys.A);
            }, (in_Game, in_Frame) =>
            {
                // The event registered on frame 1 would fire on each frame A is down, frames 14
                // and 18.
                if (in_Game.UpdateFrameCount == 1)
                    g_Controller.GET.AddInputEvent(() => g_Controller.GET.IsKeyDown(Keys.A), () => DoneAt.Add(in_Game.UpdateFrameCount));
                // Clearing the events on frame 15 stops them, so only frame 14 is seen.
                if (in_Game.UpdateFrameCount == 15)
                    g_Controller.GET.ClearInputEvents();
            });

            Assert.Equal("Hiaa", Game.TypedLine);
            Assert.Equal(new long[] { 14 }, DoneAt);
        }

        [Fact]
        public void RecordedSessionIsSavedAndPlaysBackTheSameKeysOnTheSameFrames()
        {
            List<Keys> LiveKeys = null;
            RecordableData StartingData = PeldezaGame.DataToUseOrRecord;
            PeldezaGame.DataToUseOrRecord = new RecordableData();
            try
            {
                // One key goes into MonoGame's live keyboard (its own key list) for frame 10 only.
                Run(20, (in_Game, in_Frame) =>
                {
                    // The callback runs after the game's own update, so A added on frame 9 is
                    // first read and recorded by frame 10's update, and removing it on frame 10
                    // keeps it to that one frame.
                    LiveKeys = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                    if (in_Game.UpdateFrameCount == 9)
                        LiveKeys.Add(Keys.A);
                    if (in_Game.UpdateFrameCount == 10)
                        LiveKeys.Remove(Keys.A);
                }, e_InputMode.Record);
            }
            finally
            {
                // Removes A in case the run stopped before frame 10, so later tests don't start
                // with it held.
                LiveKeys?.Remove(Keys.A);
                PeldezaGame.DataToUseOrRecord = StartingData;
            }

            List<long> DownAt = new List<long>();
            try
            {
                RecordableData Loaded = RecordableData.LoadFromXML(Name);
                // Keyboard data has an entry only for frame 10, while mouse data has one for every
                // recorded frame.
                Assert.Equal(new long[] { 10 }, Loaded.GetKeyBoardData().Keys);
                Assert.Equal(new[] { Keys.A }, Loaded.GetKeyBoardData()[10].GetPressedKeys());
                Assert.Equal(Loaded.LengthOfRecordedFrames, Loaded.GetMouseData().Count);

                // Playing the file back should show A in the current keyboard state on frame 10
                // only.
                Run(20, (in_Game, in_Frame) =>
                {
                    if (g_Controller.GET.KeyboardStates[0].IsKeyDown(Keys.A))
                        DownAt.Add(in_Game.UpdateFrameCount);
                }, e_InputMode.Playback);
            }
            finally
            {
                File.Delete(ReplayPath);
            }
            Assert.Equal(new long[] { 10 }, DownAt);
        }

        [Fact]
        public void PlaybackGoesBackToLiveInputPastItsLengthOrWithoutARecording()
        {
            List<string> Modes = new List<string>();
            // A 10-frame recording with no input reads as Playback through frame 10 and as Normal
            // from frame 11.
            RunPlayback(12, 10, in_Data => { }, (in_Game, in_Frame) =>
            {
                if (in_Game.UpdateFrameCount >= 10)
                    Modes.Add(in_Game.UpdateFrameCount + " " + g_Controller.GET.InputMode);
            });
            // This run names a recording that isn't there, so it starts in Normal with no
            // recording data.
            Run(2, (in_Game, in_Frame) =>
                Modes.Add(in_Game.UpdateFrameCount + " " + g_Controller.GET.InputMode + " " + (PeldezaGame.DataToUseOrRecord == null)),
                e_InputMode.Playback, "InputTests none");

            Assert.Equal(new[] { "10 Playback", "11 Normal", "12 Normal", "1 Normal True", "2 Normal True" }, Modes);
        }

        /// <summary>
        /// Rounds to three decimals so small float differences don't affect the comparisons.
        /// </summary>
        private static string Show(Vector2 in_V)
        {
            return in_V.X.ToString("0.###") + " " + in_V.Y.ToString("0.###");
        }

        [Fact]
        public void TouchesGiveThumbstickVectorsUnderTheDeadZoneAndDistanceRules()
        {
            // Every static field is saved first; the finally sets back all but the readonly and
            // const ones, which can't be set.
            FieldInfo[] Fields = typeof(VirtualThumbsticks).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            object[] Starting = Array.ConvertAll(Fields, in_F => in_F.GetValue(null));
            g_EngineSettings Settings = g_EngineSettings.GET;
            bool StartingFixed = Settings.UseFixedThumbstickPositions;
            float StartingSensitivity = Settings.LeftThumbstickSensitivity;
            ControlType StartingType = Settings.ChosenControlType;
            List<string> Seen = new List<string>();
            try
            {
                Settings.UseFixedThumbstickPositions = false;
                Settings.LeftThumbstickSensitivity = 0f;
                Settings.ChosenControlType = ControlType.VirtualThumbs;
                // The rectangle covers x 0 to 400 and y 300 to 720; only a press inside it can
                // claim the stick.
                VirtualThumbsticks.LeftAllowedRact = new Rectangle(0, 300, 400, 420);
                Action<TouchLocation[]> Touch = in_Touches =>
                {
                    VirtualThumbsticks.Update(new TouchCollection(in_Touches));
                    Seen.Add(VirtualThumbsticks.leftId + ": " + Show(VirtualThumbsticks.LeftThumbstick));
                };
                // With no touches no stick is held, and the id reads -1.
                Touch(new TouchLocation[0]);
                // A press inside the allowed rectangle claims the stick and is its center.
                Touch(new[] { new TouchLocation(1, TouchLocationState.Pressed, new Vector2(100, 500)) });
                // A 5-pixel move gives a zero vector, inside the dead zone.
                Touch(new[] { new TouchLocation(1, TouchLocationState.Moved, new Vector2(105, 500), TouchLocationState.Pressed, new Vector2(100, 500)) });
                // The move (50, -50) from the center gives 0.634 on each axis, and moving up gives
                // a positive Y.
                Touch(new[] { new TouchLocation(1, TouchLocationState.Moved, new Vector2(150, 450), TouchLocationState.Moved, new Vector2(105, 500)) });
                // A 300-pixel move is capped at 1.
                Touch(new[] { new TouchLocation(1, TouchLocationState.Moved, new Vector2(400, 500), TouchLocationState.Moved, new Vector2(150, 450)) });
                Touch(new TouchLocation[0]);
                // A press at x 500 is outside the rectangle, so the stick stays free.
                Touch(new[] { new TouchLocation(2, TouchLocationState.Pressed, new Vector2(500, 500)) });
                // Fixed sticks take a press only within their distance of the static center (80, 400).
                Settings.UseFixedThumbstickPositions = true;
                // 150 pixels from the fixed center is too far, so this press is ignored.
                Touch(new[] { new TouchLocation(3, TouchLocationState.Pressed, new Vector2(230, 400)) });
                // 50 pixels from the center is close enough: touch 4 claims the stick, and the
                // 50-pixel X offset again gives 0.634.
                Touch(new[] { new TouchLocation(4, TouchLocationState.Pressed, new Vector2(130, 400)) });
            }
            finally
            {
                for (int i = 0; i < Fields.Length; i++)
                    if (!Fields[i].IsInitOnly && !Fields[i].IsLiteral)
                        Fields[i].SetValue(null, Starting[i]);
                Settings.UseFixedThumbstickPositions = StartingFixed;
                Settings.LeftThumbstickSensitivity = StartingSensitivity;
                Settings.ChosenControlType = StartingType;
            }

            Assert.Equal(new[] { "-1: 0 0", "1: 0 0", "1: 0 0", "1: 0.634 0.634", "1: 1 0", "-1: 0 0", "-1: 0 0", "-1: 0 0", "4: 0.634 0" }, Seen);
        }

        [Fact]
        public void TiltIsNormalisedAndTheAccelerometerAnswersOnlyAfterInitialize()
        {
            g_EngineSettings Settings = g_EngineSettings.GET;
            Vector3 StartingCenter = Settings.CenterPosition;
            // isInitialized is private, so it is set through reflection to make GetState throw
            // before Initialize is called.
            FieldInfo Initialized = typeof(Accelerometer).GetField("isInitialized", BindingFlags.NonPublic | BindingFlags.Static);
            object StartingInitialized = Initialized.GetValue(null);
            Vector3 Tilt = new Vector3(2f, 0.1f, -0.5f);
            try
            {
                Settings.CenterPosition = new Vector3(0.1f, 0.4f, -1f);
                // The tilt is measured from CenterPosition, and each axis is divided by its
                // maximum, (0.5, 0.5, 1).
                VirtualThumbsticks.NormaliseTiltInput(ref Tilt, new Vector3(0.5f, 0.5f, 1f));

                Initialized.SetValue(null, false);
                Assert.Throws<InvalidOperationException>(() => Accelerometer.GetState());
                Accelerometer.Initialize();
                AccelerometerState State = Accelerometer.GetState();
                // After Initialize, this run's state has zero acceleration and is not active.
                Assert.Equal(Vector3.Zero, State.Acceleration);
                Assert.False(State.IsActive);
            }
            finally
            {
                Settings.CenterPosition = StartingCenter;
                Initialized.SetValue(null, StartingInitialized);
            }
            // Less the center (1.9, -0.3, 0.5); axes swapped and negated (0.3, -1.9, -0.5); each over its maximum, capped at 1.
            Assert.Equal("0.6 -1 -0.5", Show(new Vector2(Tilt.X, Tilt.Y)) + " " + Tilt.Z.ToString("0.###"));
        }

        [Fact]
        public void OnScreenKeyboardShownByF1TypesAClickedKeyAndClosesOnEnter()
        {
            bool StartingEnabled = OnScreenKeyboard.MouseBoardEnabled;
            OnKeyTypePress StartingPress = OnScreenKeyboard.OnKeyPress;
            Action StartingClose = OnScreenKeyboard.OnClose;
            int Closed = 0;
            bool ShownBetween = false;
            bool ShownAfter;
            StartGame Game;
            // Counts every close, so a second close or a missing one fails the test.
            OnScreenKeyboard.OnClose = () => Closed++;
            try
            {
                Game = RunPlayback(40, 100, in_Data =>
                {
                    // F1 on frame 10 shows the keyboard; the mouse rests at (640, 100) when it
                    // isn't clicking.
                    KeysAt(in_Data, 10, 10, Keys.F1);
                    MouseAt(in_Data, 0, 100, 640, 100, ButtonState.Released);
                    // Q is the first key of the second row, (0, 450) to (107, 540) on 1280 by 720.
                    MouseAt(in_Data, 20, 21, 50, 495, ButtonState.Pressed);
                    // Space is drawn over two cells of the bottom row; this click is in the right one.
                    MouseAt(in_Data, 25, 26, 1010, 675, ButtonState.Pressed);
                    // Enter is the last two keys of the bottom row; a click is looked for in the left one.
                    MouseAt(in_Data, 30, 31, 1100, 675, ButtonState.Pressed);
                }, (in_Game, in_Frame) =>
                {
                    // Clicks are looked for in Draw: one Draw after each Update, so none is skipped
                    // when a slow frame makes the fixed step catch up.
                    in_Game.IsFixedTimeStep = false;
                    // Frame 25 is where the Space click starts, so the keyboard must still be
                    // shown after Q was typed.
                    if (in_Game.UpdateFrameCount == 25)
                        ShownBetween = OnScreenKeyboard.MouseBoardEnabled;
                });
                ShownAfter = OnScreenKeyboard.MouseBoardEnabled;
            }
            finally
            {
                OnScreenKeyboard.MouseBoardEnabled = StartingEnabled;
                OnScreenKeyboard.OnKeyPress = StartingPress;
                OnScreenKeyboard.OnClose = StartingClose;
            }

            // Q types a lowercase q and Space a space; Enter types nothing, hides the keyboard and
            // calls OnClose once.
            Assert.Equal("q ", Game.TypedLine);
            Assert.True(ShownBetween);
            Assert.False(ShownAfter);
            Assert.Equal(1, Closed);
        }
    }
}

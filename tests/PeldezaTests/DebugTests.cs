/*
 * Drives the debug console and the TimeRuler performance panel through a running game.
 * GameRunner.Run takes a frame count and a per-update callback that is given the game and the
 * frame number, plus an optional second callback for draws. Typist and TypeCommand feed a
 * keystroke script into the controller, so a command is typed as a player would type it. EchoLog
 * collects what the console echoes, and Histories and Samples read the ruler's private per-mark
 * histories by reflection. Console state is static, so the typing test closes the console in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Peldeza.Engine;
using Peldeza.Helpers;
using PeldezaStart;
using Xunit;

namespace PeldezaTests
{
    public class DebugTests
    {
        /// <summary>
        /// Keeps every line the console echoes, as "Type text".
        /// </summary>
        internal class EchoLog : IDebugEchoListner
        {
            public readonly List<string> Lines = new List<string>();

            public void Echo(DebugCommandMessage in_Type, string in_Text)
            {
                // An enum value concatenates as its name, so lines read like "Error Unknown
                // command : nosuch".
                Lines.Add(in_Type + " " + in_Text);
            }
        }

        /// <summary>
        /// Updates before the other components and puts one scripted keyboard state per frame in
        /// place of the one the controller has just read, as if those keys were pressed.
        /// </summary>
        private class Typist : GameComponent
        {
            private readonly List<Keys[]> Script;
            private int Frame;

            public Typist(Game in_Game, List<Keys[]> in_Script)
                : base(in_Game)
            {
                Script = in_Script;
                UpdateOrder = int.MinValue;
            }

            public override void Update(GameTime in_GameTime)
            {
                // Frame counts this component's own updates from the frame it was added. Once the
                // script runs out it writes an empty state, so no key stays held.
                g_Controller.GET.KeyboardStates[0] = new KeyboardState(Frame < Script.Count ? Script[Frame] : new Keys[0]);
                Frame++;
            }
        }

        /// <summary>
        /// The console key, a pause while it slides open, the command one key at a time, Enter.
        /// </summary>
        private static List<Keys[]> TypeCommand(string in_Command)
        {
            // One frame with the console key down, then 15 empty frames while the console opens.
            var Script = new List<Keys[]> { new[] { Keys.OemTilde } };
            for (int i = 0; i < 15; i++)
                Script.Add(new Keys[0]);
            foreach (char c in in_Command)
            {
                // An underscore takes two frames: Shift alone, then Shift with OemMinus.
                if (c == '_')
                {
                    Script.Add(new[] { Keys.LeftShift });
                    Script.Add(new[] { Keys.LeftShift, Keys.OemMinus });
                }
                else
                    Script.Add(new[] { (Keys)char.ToUpperInvariant(c) });
                // A frame with nothing held after each key turns equal letters in a row, such as
                // the two g's of toggle, into two separate presses.
                Script.Add(new Keys[0]);
            }
            Script.Add(new[] { Keys.Enter });
            return Script;
        }

        private static Dictionary<byte, History<float>> Histories()
        {
            // Data is a private instance field of the ruler. Its keys are MarkArea values cast to
            // byte, and Samples takes the Count of the History under one key.
            return (Dictionary<byte, History<float>>)typeof(TimeRuler).GetField("Data", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(TimeRuler.GET);
        }

        private static int Samples(MarkArea in_Area)
        {
            return Histories()[(byte)in_Area].Count;
        }

        [Fact]
        public void CommandTypedInTheOpenConsoleRunsOnEnterAndThenTheProgramsMarksRecord()
        {
            var Log = new EchoLog();
            // The script has 1 + 15 frames to open the console, two frames for each of the 25
            // letters, three for the one underscore and one for Enter: 70 frames in all. Last is
            // 10 frames later, frame 80, which leaves time for the command to run and for the
            // ruler to record some marks.
            List<Keys[]> Script = TypeCommand("perfhud_togglelogrecording");
            int Last = Script.Count + 10;
            bool Recording = false;
            int UpdateSamples = 0, DrawSamples = 0;
            State Console = State.Closed;
            StartGame Game;
            try
            {
                Game = GameRunner.Run(Last + 1, (g, f) =>
                {
                    DebugCommandUI UI = PeldezaGame.GameDebug.DebugCommandUI;
                    if (f == 0)
                    {
                        g.Components.Add(new Typist(g, Script));
                        UI.RegisterEchoListner(Log);
                        g.TypedLine = "typed";
                    }
                    if (f == Last)
                    {
                        // Read at frame 80, while the console is still open after the command ran.
                        Console = DebugCommandUI.state;
                        Recording = TimeRuler.GET.LogRecordingEnabled;
                        UpdateSamples = Samples(MarkArea.Update);
                        DrawSamples = Samples(MarkArea.Draw);
                        // These run after the readings above. The last one, perfhud_settimescale
                        // with no argument, fails, so its error is checked as the final line
                        // logged.
                        UI.ExecuteCommand("help", true);
                        UI.ExecuteCommand("nosuch 1", true);
                        UI.ExecuteCommand("perfhud_settimescale", true);
                    }
                });
            }
            finally
            {
                // The console state is static, so closing it here keeps later tests from starting
                // with it open, even when the run throws.
                DebugCommandUI.state = State.Closed;
            }

            Assert.Equal(State.Opened, Console);
            // The keys went to the console alone, the one that opened it included.
            Assert.Equal("typed", Game.TypedLine);
            Assert.Equal("Standard > perfhud_togglelogrecording", Log.Lines[0]);
            Assert.True(Recording);
            Assert.InRange(UpdateSamples, 5, 10);
            Assert.InRange(DrawSamples, 1, 10);
            Assert.Contains("Standard help - Lists the commands", Log.Lines);
            Assert.Contains("Standard perfhud_togglelogrendering - Toggles log rendering", Log.Lines);
            Assert.Contains("Error Unknown command : nosuch", Log.Lines);
            Assert.StartsWith("Error perfhud_settimescale failed : ", Log.Lines[Log.Lines.Count - 1]);
        }

        [Fact]
        public void AFailedFrameCountChangesNothingAndTheGraphKeepsDrawingUntilAGoodOneRebuildsIt()
        {
            var Log = new EchoLog();
            Dictionary<byte, History<float>> Ruler = null;
            int AfterFailure = -1, Length = -1;
            GameRunner.Run(40, (g, f) =>
            {
                DebugCommandUI UI = PeldezaGame.GameDebug.DebugCommandUI;
                if (f == 0)
                {
                    UI.RegisterEchoListner(Log);
                    UI.ExecuteCommand("perfhud_togglelogrendering", true);
                    // x is not a frame count, so the command fails. Its error is expected as the
                    // third line logged, and the ruler keeps its 22 histories.
                    UI.ExecuteCommand("perfhud_setframecount x", true);
                }
                if (f == 20)
                {
                    AfterFailure = Histories().Count;
                    UI.ExecuteCommand("perfhud_setframecount 200", true);
                    Ruler = Histories();
                    // After the good count the ruler still has 22 histories, and the private Items
                    // array under key 21 is rebuilt to 200 entries.
                    Length = ((Array)typeof(History<float>).GetField("Items", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Ruler[21])).Length;
                }
            });

            Assert.StartsWith("Error perfhud_setframecount failed : ", Log.Lines[2]);
            Assert.Equal(22, AfterFailure);
            Assert.Equal(22, Ruler.Count);
            Assert.Equal(200, Length);
        }

        [Fact]
        public void TimeRulerRecordsMarksOnlyWhileOnAndDrawsItsPanelWhileRenderingIsOn()
        {
            int Unrecorded = -1, Recorded = -1, AfterStrayEnd = -1;
            Exception Duplicate = null, Twice = null, Restarted = null;
            Color Off = Color.Transparent, On = Color.Transparent;
            GameRunner.Run(60, (g, f) =>
            {
                TimeRuler Ruler = TimeRuler.GET;
                if (f == 0)
                {
                    // Update is registered already, so a second registration throws and names the
                    // mark that holds it.
                    Duplicate = Record.Exception(() => Ruler.RegisterMarkArea(MarkArea.Update, Color.Red, "Again"));
                    // With recording off, a doubled BeginMark and an EndMark record nothing and
                    // throw nothing.
                    Ruler.BeginMark(MarkArea.PhysicsUpdate);
                    Ruler.BeginMark(MarkArea.PhysicsUpdate);
                    Ruler.EndMark(MarkArea.PhysicsUpdate);
                    Unrecorded = Samples(MarkArea.PhysicsUpdate);

                    Ruler.LogRecordingEnabled = true;
                    Ruler.BeginMark(MarkArea.PhysicsUpdate);
                    // With recording on, a second BeginMark before EndMark throws. The EndMark
                    // then records one sample, and the extra EndMark adds none.
                    Twice = Record.Exception(() => Ruler.BeginMark(MarkArea.PhysicsUpdate));
                    Ruler.EndMark(MarkArea.PhysicsUpdate);
                    Recorded = Samples(MarkArea.PhysicsUpdate);
                    Ruler.EndMark(MarkArea.PhysicsUpdate);
                    AfterStrayEnd = Samples(MarkArea.PhysicsUpdate);
                    // A mark left open while recording was off begins again once it is back on.
                    Ruler.BeginMark(MarkArea.PhysicsUpdate);
                    Ruler.LogRecordingEnabled = false;
                    Ruler.EndMark(MarkArea.PhysicsUpdate);
                    Ruler.LogRecordingEnabled = true;
                    Restarted = Record.Exception(() => Ruler.BeginMark(MarkArea.PhysicsUpdate));
                    Ruler.EndMark(MarkArea.PhysicsUpdate);
                    Ruler.LogRecordingEnabled = false;
                }
                // Turned on once a frame has been drawn with it off: a slow start can run many
                // updates before the first draws.
                if (f >= 30 && Off.A > 0 && !TimeRuler.GET.LogRenderingEnabled)
                    PeldezaGame.GameDebug.DebugCommandUI.ExecuteCommand("perfhud_togglelogrendering", false);
            }, (g, f) =>
            {
                // A point of the panel, clear of the text and the menu. The first frame's back
                // buffer reads back empty here, so it is skipped.
                var Pixel = new Color[1];
                g.GraphicsDevice.GetBackBufferData(new Rectangle(300, 200, 1, 1), Pixel, 0, 1);
                if (f == 0)
                    return;
                if (TimeRuler.GET.LogRenderingEnabled)
                    On = Pixel[0];
                else
                    Off = Pixel[0];
            });

            Assert.Equal("Marker already used by : Update", Duplicate.Message);
            Assert.Equal(0, Unrecorded);
            Assert.Equal("Marker already BeginMark", Twice.Message);
            Assert.Equal(1, Recorded);
            Assert.Equal(1, AfterStrayEnd);
            Assert.Null(Restarted);
            // The panel's translucent black darkens the sky colour the game clears to.
            Assert.True(Off.A > 0 && On.R + On.G + On.B < (Off.R + Off.G + Off.B) * 2 / 3, Off + " then " + On);
        }

        [Fact]
        public void TimeRulerGraphMovesWithThePanel()
        {
            int AtPanel = 0, AtOrigin = 0;
            GameRunner.Run(30, (g, f) =>
            {
                if (f != 0)
                    return;
                DebugCommandUI UI = PeldezaGame.GameDebug.DebugCommandUI;
                // Moves the panel to x 0, y 350 and shows it. UpdateAndDraw mode graphs the Draw
                // mark, which is filled below with 600 samples of 25 ms.
                UI.ExecuteCommand("perfhud_setrenderposition 0 350", false);
                UI.ExecuteCommand("perfhud_togglelogrendering", false);
                TimeRuler.GET.LogUpdateDrawEnabled = PerfViewMode.UpdateAndDraw;
                // 25 ms at 300 px per 50 ms: 150 px under the panel's top, y 500.
                for (int i = 0; i < 600; i++)
                    Histories()[(byte)MarkArea.Draw].Push(25f);
            }, (g, f) =>
            {
                var Column = new Color[11];
                // Eleven pixels in column 640 around y 500, where the graph line should be. The
                // second read takes the same rows 350 higher, around y 150, where the line would
                // fall if it ignored the panel position.
                g.GraphicsDevice.GetBackBufferData(new Rectangle(640, 495, 1, 11), Column, 0, 11);
                AtPanel = Array.FindAll(Column, c => c == Color.Orange).Length;
                g.GraphicsDevice.GetBackBufferData(new Rectangle(640, 145, 1, 11), Column, 0, 11);
                AtOrigin = Array.FindAll(Column, c => c == Color.Orange).Length;
            });

            Assert.True(AtPanel > 0 && AtOrigin == 0, AtPanel + " " + AtOrigin);
        }
    }
}

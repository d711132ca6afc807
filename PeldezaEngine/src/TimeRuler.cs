/*
 * Times named code regions each frame and draws them as stacked line graphs in a HUD panel.
 * Callers register a MarkArea with a color and name, then bracket work with BeginMark and EndMark.
 * Each pair pushes the elapsed milliseconds from one shared stopwatch into that area's History.
 * Initialize requires a DebugManager service and registers console commands that toggle recording
 * and rendering and change the scale, panel, history length and view mode. Draw filters areas by
 * key range for the current PerfViewMode.
 */
using Peldeza.Helpers;

namespace Peldeza.Engine
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    using Microsoft.Xna.Framework;

    /// <summary>
    /// Holds the color and display name for one registered area, used by both the graph lines and
    /// the legend.
    /// </summary>
    public class MarkAreaData
    {
        public MarkArea Area;
        public Color Col;
        public string Name;
    }

    public class TimeRuler : DrawableGameComponent
    {
        /// <summary>
        /// The constructor sets this, so a newer TimeRuler replaces an older one here.
        /// </summary>
        public static TimeRuler GET;

        /// <summary>
        /// ToggleUpdateDraw cycles this through values 0 to 3, and Draw uses it to pick which key
        /// ranges to show.
        /// </summary>
        public PerfViewMode LogUpdateDrawEnabled;

        /// <summary>
        /// Both are off at start. Recording gates BeginMark and EndMark, and rendering gates Draw.
        /// </summary>
        public bool LogRecordingEnabled = false;
        public bool LogRenderingEnabled = false;

        /// <summary>
        /// This is the graph panel in pixels, defaulting to 1280 by 300 at the origin.
        /// </summary>
        public Rectangle RenderArea;

        private DebugManager debugManager;

        /// <summary>
        /// An area has an entry here only between its BeginMark and EndMark.
        /// </summary>
        private Dictionary<byte, float> StartMarkTimes = new Dictionary<byte, float>();
        /// <summary>
        /// Keys 0 to 21 are created up front. An area whose byte value falls outside that range has
        /// no history, so its EndMark sample is dropped by the catch.
        /// </summary>
        private Dictionary<byte, History<float>> Data = new Dictionary<byte, History<float>>();
        private Dictionary<byte, MarkAreaData> MarkAreaDatas = new Dictionary<byte, MarkAreaData>();
        private readonly Stopwatch stopwatch = new Stopwatch();

        /// <summary>
        /// Sets how many milliseconds span the full panel height.
        /// </summary>
        private float Scale = 50;

        public TimeRuler(Game game)
            : base(game)
        {
            GET = this;
            RenderArea = new Rectangle(0, 0, 1280, 300);

            // Builds 22 histories, each with 600 as its argument. SetFrameCount later replaces
            // this count.
            for (var i = 0; i < (int)MarkArea.MAX_TYPES; i++)
                Data.Add((byte)i, new History<float>(600));
            // The stopwatch runs for the life of the component, and marks read its elapsed
            // milliseconds.
            stopwatch.Start();
        }

        public void RegisterMarkArea(MarkArea in_MarkerArea, Color in_Color, string in_Name)
        {
            // Registering the same area twice throws and names the earlier registration.
            if (MarkAreaDatas.ContainsKey((byte)in_MarkerArea))
                throw new Exception("Marker already used by : " + MarkAreaDatas[(byte)in_MarkerArea].Name);
            MarkAreaDatas.Add((byte)in_MarkerArea, new MarkAreaData {Area = in_MarkerArea, Col = in_Color, Name = in_Name});
        }

        public override void Initialize()
        {
            // Look up our dependent services.
            debugManager = Game.Services.GetService(typeof(DebugManager)) as DebugManager;
            // A missing DebugManager stops initialization, while the command host is optional.
            if (debugManager == null)
                throw new InvalidOperationException("DebugManager is not registered.");

            // Register the graph commands.
            var commandHost = Game.Services.GetService(typeof(IDebugCommandHost)) as IDebugCommandHost;
            if (commandHost != null)
            {
                commandHost.RegisterCommand("perfhud_togglelogrecording", "Toggles log recording", ToggleLogRecording);
                commandHost.RegisterCommand("perfhud_togglelogrendering", "Toggles log rendering", ToggleLogRendering);
                commandHost.RegisterCommand("perfhud_settimescale", "Sets the time scale", SetTimeScale);
                commandHost.RegisterCommand("perfhud_setrendersize", "Sets the render size", SetRenderSize);
                commandHost.RegisterCommand("perfhud_setrenderposition", "Sets the render position", SetRenderPosition);
                commandHost.RegisterCommand("perfhud_setframecount", "Sets the frame count", SetFrameCount);
                commandHost.RegisterCommand("perfhud_toggleupdatedraw", "Toggles between Update/Draw and other mode", ToggleUpdateDraw);

                // Visible becomes false only when a command host exists. The Game does not call
                // Draw on a component that is not Visible, so setting LogRenderingEnabled alone
                // does not show the graph.
                Visible = false;
            }

            base.Initialize();
        }

        private void ToggleLogRecording(IDebugCommandHost host, string command, IList<string> arguments)
        {
            LogRecordingEnabled = !LogRecordingEnabled;
        }

        private void ToggleLogRendering(IDebugCommandHost host, string command, IList<string> arguments)
        {
            LogRenderingEnabled = !LogRenderingEnabled;
        }

        private void ToggleUpdateDraw(IDebugCommandHost host, string command, IList<string> arguments)
        {
            // Wraps the mode, so value 3 becomes (3 + 1) % 4 = 0.
            LogUpdateDrawEnabled = (PerfViewMode)(((int)LogUpdateDrawEnabled + 1) % 4);
            host.EchoNote("Mode is now set to : " + LogUpdateDrawEnabled);
        }

        private void SetTimeScale(IDebugCommandHost host, string command, IList<string> arguments)
        {
            // The first argument must exist and parse as a float, or the exception leaves this
            // handler.
            Scale = float.Parse(arguments[0]);
        }

        private void SetRenderSize(IDebugCommandHost host, string command, IList<string> arguments)
        {
            // Keeps X and Y and takes width and height from two integer arguments.
            RenderArea = new Rectangle(RenderArea.X, RenderArea.Y, int.Parse(arguments[0]), int.Parse(arguments[1]));
        }

        private void SetRenderPosition(IDebugCommandHost host, string command, IList<string> arguments)
        {
            RenderArea = new Rectangle(int.Parse(arguments[0]), int.Parse(arguments[1]), RenderArea.Width, RenderArea.Height);
        }

        private void SetFrameCount(IDebugCommandHost host, string command, IList<string> arguments)
        {
            // Discards all recorded samples and rebuilds the 22 histories with the new count.
            var frameCount = int.Parse(arguments[0]);
            Data.Clear();
            for (var i = 0; i < (int)MarkArea.MAX_TYPES; i++)
                Data.Add((byte)i, new History<float>(frameCount));
        }


        public void BeginMark(MarkArea markerArea)
        {
            if (!LogRecordingEnabled)
                return;
            // Calling BeginMark twice for one area with no EndMark between them throws.
            lock (this)
                if (StartMarkTimes.ContainsKey((byte)markerArea))
                    throw new Exception("Marker already BeginMark");
                else
                    StartMarkTimes.Add((byte)markerArea, (float)stopwatch.Elapsed.TotalMilliseconds);
        }

        public void EndMark(MarkArea markerArea)
        {
            // A mark begun before recording was turned off is dropped, so that a later BeginMark
            // of the area can start again.
            if (!LogRecordingEnabled)
            {
                StartMarkTimes.Remove((byte)markerArea);
                return;
            }
            // A missing BeginMark or a missing history makes the lookup throw, and the empty catch
            // drops that sample without any error.
            try
            {
                var startTime = StartMarkTimes[(byte)markerArea];
                StartMarkTimes.Remove((byte)markerArea);
                var endTime = (float)stopwatch.Elapsed.TotalMilliseconds;
                // For example, a start of 1000.0 and an end of 1004.5 push 4.5.
                Data[(byte)markerArea].Push(endTime - startTime);
            }
            catch
            {
            }
        }


        public override void Draw(GameTime in_GameTime)
        {
            if (!LogRenderingEnabled)
                return;
            g_Camera2D.BeginHudRender();

            var rectToDraw = RenderArea;
            // The background is drawn 30 pixels taller than the graph, so it also covers the area
            // below the baseline.
            rectToDraw.Height += 30;
            g_Camera2D.RenderFilledRect(ref rectToDraw, new Color(0, 0, 0, 130));

            // The number of points comes from history 0. Other areas draw only where they hold
            // more than p samples.
            int MaxInList = Data[0].Count;

            // Each step draws a segment from sample p-1 to sample p, so p starts at 1.
            for (var p = 1; p < MaxInList; p++)
            {
                // These are reset for each point but not for each area, so each area's line sits
                // on top of the areas before it. At a scale of 6 px per ms, areas of 2 ms and 3 ms
                // plot at 288 and then 270 below the panel's top, which the lines are offset by.
                float posY1 = RenderArea.Height;
                float posY2 = RenderArea.Height;

                foreach (KeyValuePair<byte, History<float>> history in Data)
                {
                    //Little skip if it's not something that should be drawn
                    if (!MarkAreaDatas.ContainsKey(history.Key))
                        continue;
                    else
                        switch (LogUpdateDrawEnabled)
                        {
                            // Other shows keys 10 and up, UpdateAndDraw shows 0 to 9, Physics
                            // shows 20 and up, and All shows everything. Any other value throws.
                            case PerfViewMode.Other:
                                if (history.Key < 10)
                                    continue;
                                break;
                            case PerfViewMode.UpdateAndDraw:
                                if (history.Key > 9)
                                    continue;
                                break;
                            case PerfViewMode.Physics:
                                if (history.Key < 20)
                                    continue;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                            case PerfViewMode.All:
                                break;
                        }

                    var markAreaData = MarkAreaDatas[history.Key];
                    Color col = markAreaData.Col;
                    History<float> measures = history.Value;
                    // With the defaults, this gives 1280 / 600, about 2.13 px per sample, and 300
                    // / 50 = 6 px per ms.
                    float renderWidth = RenderArea.Width / (float)MaxInList;
                    float scale = RenderArea.Height / Scale;
                    if (measures.Count > p)
                    {
                        posY1 -= measures[p] * scale;
                        posY2 -= measures[p - 1] * scale;
                        Vector2 p1 = RenderArea.GetTopLeft().ToVector2() + new Vector2(p * renderWidth, posY1);
                        Vector2 p2 = RenderArea.GetTopLeft().ToVector2() + new Vector2((p * renderWidth) - renderWidth, posY2);
                        g_Camera2D.RenderLineCheap(p1, p2, 1.1f, col);
                    }
                }
            }
            // Render the scales
            g_Camera2D.RenderText(Scale + "ms", RenderArea.GetTopLeft().ToVector2() + new Vector2(RenderArea.Width * 0.95f, RenderArea.Height * 0.00f), 0.75f * RenderArea.Width / 1280, Color.White);
            // A label for Scale*k sits at (1-k) of the height, matching y = Height minus value
            // times scale. With Scale 50, the 12.5 ms label sits 75% of the way down.
            g_Camera2D.RenderText(Scale * 0.25f + "ms", RenderArea.GetTopLeft().ToVector2() + new Vector2(RenderArea.Width * 0.95f, RenderArea.Height * 0.75f), 0.75f * RenderArea.Width / 1280, Color.White);
            g_Camera2D.RenderText(Scale * 0.50f + "ms", RenderArea.GetTopLeft().ToVector2() + new Vector2(RenderArea.Width * 0.95f, RenderArea.Height * 0.50f), 0.75f * RenderArea.Width / 1280, Color.White);
            g_Camera2D.RenderText(Scale * 0.75f + "ms", RenderArea.GetTopLeft().ToVector2() + new Vector2(RenderArea.Width * 0.95f, RenderArea.Height * 0.25f), 0.75f * RenderArea.Width / 1280, Color.White);
            g_Camera2D.RenderText(Scale * 0 + "ms", RenderArea.GetTopLeft().ToVector2() + new Vector2(RenderArea.Width * 0.95f, RenderArea.Height * 1.00f), 0.75f * RenderArea.Width / 1280, Color.White);
            // Draws the baseline along the bottom of the panel, where 0 ms sits.
            g_Camera2D.RenderLineCheap(RenderArea.GetTopLeft().ToVector2() + new Vector2(0, RenderArea.Height * 1), RenderArea.GetTopLeft().ToVector2() + new Vector2(RenderArea.Width, RenderArea.Height * 1), 1f, Color.White);
            // Render the legend
            {
                // Legend entries step down by 10% of the height, starting at 10% and placed at 65%
                // of the width. The tenth visible entry lands on the baseline.
                float y = 0;
                foreach (KeyValuePair<byte, MarkAreaData> legend in MarkAreaDatas)
                {
                    // Applies the same filter as the graph, so the legend lists only the areas
                    // being drawn.
                    switch (LogUpdateDrawEnabled)
                    {
                        case PerfViewMode.Other:
                            if (legend.Key < 10)
                                continue;
                            break;
                        case PerfViewMode.UpdateAndDraw:
                            if (legend.Key > 9)
                                continue;
                            break;
                        case PerfViewMode.Physics:
                            if (legend.Key < 20)
                                continue;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                        case PerfViewMode.All:
                            break;
                    }
                    y += 0.1f;
                    g_Camera2D.RenderText(legend.Value.Name, RenderArea.GetTopLeft().ToVector2() + new Vector2(RenderArea.Width * 0.65f, RenderArea.Height * y), 0.75f * RenderArea.Width / 1280, legend.Value.Col);
                }
                // This closes the BeginHudRender started at the top of Draw.
                g_Camera2D.EndRender();
                base.Draw(in_GameTime);
            }
        }
    }

}

/*
 * Starts the debug tools: the DebugManager service, the DebugCommandUI console and the TimeRuler,
 * all added to the game's components. PeldezaGame calls Startup from LoadContent when
 * DebugSystemOn is set and keeps GET as GameDebug.
 */
using Microsoft.Xna.Framework;

namespace Peldeza.Engine
{
    public class DebugSystem
    {
        /// <summary>
        /// Set by Startup; null until the debug tools are started.
        /// </summary>
        public static DebugSystem GET;

        public DebugCommandUI DebugCommandUI;

        private DebugSystem()
        {
        }

        public static void Startup(Game in_Game)
        {
            GET = new DebugSystem();

            // The console registers itself as the IDebugCommandHost service, so it must exist
            // before the TimeRuler registers its perfhud_ commands on it.
            DebugManager debugManager = new DebugManager(in_Game);
            GET.DebugCommandUI = new DebugCommandUI(in_Game);
            TimeRuler timeRuler = new TimeRuler(in_Game);

            in_Game.Components.Add(debugManager);
            in_Game.Components.Add(GET.DebugCommandUI);
            in_Game.Components.Add(timeRuler);

            // Startup runs from LoadContent, inside Game.Initialize: the game has already
            // initialized the components it held and does not initialize those added now, so
            // they are initialized here.
            debugManager.Initialize();
            GET.DebugCommandUI.Initialize();
            timeRuler.Initialize();
        }
    }
}

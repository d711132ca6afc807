/*
 * The game service that marks the debug tools as started. DebugSystem creates it before the
 * console and the time ruler, and TimeRuler refuses to initialize when the game has none.
 */
using Microsoft.Xna.Framework;

namespace Peldeza.Engine
{
    public class DebugManager : GameComponent
    {
        public DebugManager(Game in_Game)
            : base(in_Game)
        {
            // Registered here so that components created after it find it in their Initialize.
            Game.Services.AddService(typeof(DebugManager), this);
        }
    }
}

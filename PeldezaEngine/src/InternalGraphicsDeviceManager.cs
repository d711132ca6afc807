/*
 * The engine's graphics device manager: MonoGame's GraphicsDeviceManager for the game it is made
 * with. PeldezaGame.StartupGraphics makes it and sets it up.
 */
using Microsoft.Xna.Framework;

namespace Peldeza.Engine
{
    public class InternalGraphicsDeviceManager : GraphicsDeviceManager
    {
        public InternalGraphicsDeviceManager(Game in_Game)
            : base(in_Game)
        {
        }
    }
}

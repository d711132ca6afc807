/*
 * The game component that owns controller vibration. PeldezaGame.Constructor adds it to the
 * game's components; nothing in the engine asks it to vibrate a controller yet, so it does nothing
 * each frame.
 */
using Microsoft.Xna.Framework;

namespace Peldeza.Engine
{
    public class VibrationManager : GameComponent
    {
        public VibrationManager(Game in_Game)
            : base(in_Game)
        {
        }
    }
}

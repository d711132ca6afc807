/*
 * Pairs a control ID with elapsed seconds; Update adds frame time and returns the changed struct
 * copy.
 */
using Peldeza.Helpers;

using Microsoft.Xna.Framework;

namespace Peldeza.UI
{
    public struct IDWITHTIME
    {
        public int ID;
        public float TIME;

        public IDWITHTIME Update(GameTime in_GameTime)
        {
            TIME += in_GameTime.GetElapsedSeconds();
            return this;
        }

    }
}

/*
 * Holds up to two optional touch locations and a TimeSpan for the latest touch data.
 */
using System;
using Microsoft.Xna.Framework.Input.Touch;

namespace Peldeza.Engine
{
    public class TouchData
    {
        public TouchLocation? First;
        public TouchLocation? Second;
        public TimeSpan TimeOfLastTouchData;
    }
}

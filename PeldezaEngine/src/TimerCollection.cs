/*
 * Hands out pooled timers and steps them each frame. Create takes a slot from the pool and resets
 * it with its length in seconds, whether it repeats, and the callback it calls on each tick.
 * Update advances every live timer, then cleans up the pool, which takes back the one-shot timers
 * that have ticked. Create and Update lock the same pool object.
 */
using System;
using Microsoft.Xna.Framework;

namespace Peldeza.Engine
{
    public sealed class TimerCollection
    {
        private readonly Pool<Timer> timers = new Pool<Timer>(10, t => t.IsValid);

        public Timer Create(float in_TickLength, bool in_Repeats, Action<Timer> in_Tick)
        {
            lock (this.timers)
            {
                Timer NewTimer = this.timers.New();
                NewTimer.Reset(in_TickLength, in_Repeats, in_Tick);
                return NewTimer;
            }
        }

        public void Update(GameTime in_GameTime)
        {
            lock (this.timers)
            {
                for (int i = 0; i < this.timers.ValidCount; ++i)
                {
                    this.timers[i].Update(in_GameTime);
                }

                this.timers.CleanUp();
            }
        }
    }
}

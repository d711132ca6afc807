/*
 * Calls its tick callback once a length of game time in seconds has passed. Each Update adds the
 * frame's elapsed time; when it reaches the length, a one-shot timer turns invalid and ticks (so
 * TimerCollection's pool takes it back on its next CleanUp), while a repeating timer ticks and
 * starts counting its next length from what was left over.
 */
using System;
using Microsoft.Xna.Framework;

namespace Peldeza.Engine
{
    public sealed class Timer
    {
        private float length;
        private float elapsed;
        private bool repeats;
        private Action<Timer> tick;

        private bool isValid;

        /// <summary>
        /// True from Reset until a one-shot timer has ticked; a repeating timer stays valid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return this.isValid;
            }
        }

        public void Reset(float in_Length, bool in_Repeats, Action<Timer> in_Tick)
        {
            this.length = in_Length;
            this.elapsed = 0f;
            this.repeats = in_Repeats;
            this.tick = in_Tick;
            this.isValid = true;
        }

        public void Update(GameTime in_GameTime)
        {
            if (!this.isValid)
            {
                return;
            }

            this.elapsed += (float)in_GameTime.ElapsedGameTime.TotalSeconds;

            if (this.elapsed < this.length)
            {
                return;
            }

            Action<Timer> Tick = this.tick;

            if (this.repeats)
            {
                this.elapsed -= this.length;
            }
            else
            {
                // Let go of the callback: the pool keeps this object after it is done.
                this.isValid = false;
                this.tick = null;
            }

            if (Tick != null)
            {
                Tick(this);
            }
        }
    }
}

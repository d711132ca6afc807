/*
 * Hands out pooled interpolators and steps them each frame. Create takes a slot from the pool,
 * resets it with the start and end values, length, scale and callbacks, and returns it. Update
 * advances every live entry, then cleans up the pool. ForceEndAll finishes every valid entry at
 * once. Create, Update and ForceEndAll lock the same pool object.
 */
namespace Peldeza.Engine
{
    using System;
    using Microsoft.Xna.Framework;

    public sealed class InterpolatorCollection
    {
        /// <summary>
        /// The predicate handed to the pool is each interpolator's IsValid.
        /// </summary>
        private readonly Pool<Interpolator> interpolators = new Pool<Interpolator>(10, i => i.IsValid);

        public Interpolator Create(
            float start, float end, Action<Interpolator> step, Action<Interpolator> completed)
        {
            // The defaults are a length of 1.0 and a linear scale.
            return this.Create(start, end, 1.0f, InterpolatorScales.Linear, step, completed);
        }

        public Interpolator Create(
            float start, float end, float length, Action<Interpolator> step, Action<Interpolator> completed)
        {
            return this.Create(start, end, length, InterpolatorScales.Linear, step, completed);
        }

        public Interpolator Create(
            float start, float end, float length, InterpolatorScaleDelegate scale,
            Action<Interpolator> step, Action<Interpolator> completed)
        {
            lock (this.interpolators)
            {
                var i = this.interpolators.New();
                i.Reset(start, end, length, scale, step, completed);
                return i;
            }
        }

        public void ForceEndAll()
        {
            lock (this.interpolators)
            {
                for (int i = 0; i < this.interpolators.ValidCount; ++i)
                {
                    if (this.interpolators[i] != null && this.interpolators[i].IsValid)
                    {
                        this.interpolators[i].ForceFinish();
                    }
                }
            }
        }

        public void Update(GameTime in_GameTime)
        {
            lock (this.interpolators)
            {
                // Every entry below ValidCount is stepped, and CleanUp runs only after the whole
                // loop, inside the same lock.
                for (int i = 0; i < this.interpolators.ValidCount; ++i)
                {
                    this.interpolators[i].Update(in_GameTime);
                }

                this.interpolators.CleanUp();
            }
        }
    }
}

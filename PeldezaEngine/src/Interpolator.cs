/*
 * Moves Value from a start value to an end value over a length of game time in seconds. Each
 * Update adds the frame's elapsed time, works out progress (elapsed / length, 0 to 1), passes it
 * through the scale delegate and sets Value = start + (end - start) * scale(progress), then calls
 * the step callback. When the length is reached (or on ForceFinish) Value is the end value, step
 * and then completed are called, and IsValid turns false, so InterpolatorCollection's pool takes it
 * back on its next CleanUp.
 */
using System;
using Microsoft.Xna.Framework;

namespace Peldeza.Engine
{
    public sealed class Interpolator
    {
        private float start;
        private float end;
        private float length;
        private float elapsed;
        private InterpolatorScaleDelegate scale;
        private Action<Interpolator> step;
        private Action<Interpolator> completed;

        private bool isValid;
        private float value;

        /// <summary>
        /// True from Reset until the interpolator has finished.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return this.isValid;
            }
        }

        /// <summary>
        /// The current value, between the start and end values.
        /// </summary>
        public float Value
        {
            get
            {
                return this.value;
            }
        }

        public void Reset(
            float in_Start, float in_End, float in_Length, InterpolatorScaleDelegate in_Scale,
            Action<Interpolator> in_Step, Action<Interpolator> in_Completed)
        {
            this.start = in_Start;
            this.end = in_End;
            this.length = in_Length;
            this.elapsed = 0f;
            this.scale = in_Scale;
            this.step = in_Step;
            this.completed = in_Completed;

            this.value = in_Start;
            this.isValid = true;
        }

        public void Update(GameTime in_GameTime)
        {
            if (!this.isValid)
            {
                return;
            }

            this.elapsed += (float)in_GameTime.ElapsedGameTime.TotalSeconds;

            if (this.elapsed >= this.length)
            {
                this.Finish();
                return;
            }

            float Progress = this.elapsed / this.length;
            this.value = this.start + (this.end - this.start) * this.scale(Progress);

            if (this.step != null)
            {
                this.step(this);
            }
        }

        /// <summary>
        /// Jumps straight to the end value and completes, as if the length had passed.
        /// </summary>
        public void ForceFinish()
        {
            if (this.isValid)
            {
                this.Finish();
            }
        }

        private void Finish()
        {
            this.value = this.end;

            if (this.step != null)
            {
                this.step(this);
            }

            this.isValid = false;

            Action<Interpolator> Completed = this.completed;

            // Let go of the callbacks: the pool keeps this object after it is done.
            this.scale = null;
            this.step = null;
            this.completed = null;

            if (Completed != null)
            {
                Completed(this);
            }
        }
    }
}

/*
 * Smooths a noisy Vector3 over time: each call mixes the new sample with the previous result,
 * weighting the sample by deltaTime / (deltaTime + TimeConstant).
 */
using Microsoft.Xna.Framework;

namespace Peldeza.Engine
{
    class LowPassFilter
    {
        private Vector3 _filteredValue;

        public LowPassFilter(Vector3 initialValue)
        {
            TimeConstant = 0.1f;
            _filteredValue = initialValue;
        }

        public float TimeConstant { get; set; }

        public Vector3 Filter(Vector3 value, float deltaTime)
        {
            float weightSum = deltaTime + TimeConstant;
            // With the default 0.1 and a 0.1 s step, the new sample and the old result get 0.5
            // each; the two weights always add to 1.
            float rat = deltaTime / weightSum;

            float inv_rat = TimeConstant / weightSum;

            _filteredValue = (value * rat) + (_filteredValue * inv_rat);

            return _filteredValue;
        }
    }
}

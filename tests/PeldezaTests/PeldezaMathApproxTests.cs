using System;
using Peldeza.Helpers;
using Xunit;

namespace PeldezaTests
{
    // The comments give the valid input range (one fold, so -3π..3π) and worked examples; the
    // tolerances are the known worst cases of each method: 0.056 for the bare parabola, 0.0011
    // once blended, 0.18% relative for one Newton step of the inverse square root.
    public class PeldezaMathApproxTests
    {
        const double ParabolaError = 0.057;
        const double BlendError = 0.0011;

        static void ForEachAngleInThreeTurns(Action<float> Check)
        {
            for (double X = -3 * Math.PI; X <= 3 * Math.PI; X += 0.005)
                Check((float)X);
            Check((float)(3 * Math.PI));
        }

        [Fact]
        public void LowSinAndLowCosStayWithinParabolaError()
        {
            Assert.Equal(1f, PeldezaMathApprox.LowSin((float)(Math.PI / 2)), 1e-4f); // the comment's worked example
            ForEachAngleInThreeTurns(X =>
            {
                Assert.InRange(PeldezaMathApprox.LowSin(X) - Math.Sin(X), -ParabolaError, ParabolaError);
                Assert.InRange(PeldezaMathApprox.LowCos(X) - Math.Cos(X), -ParabolaError, ParabolaError);
            });
        }

        [Fact]
        public void HighSinStaysWithinBlendError()
        {
            Assert.Equal(0.5f, PeldezaMathApprox.HighSin((float)(Math.PI / 6)), 1e-3f); // the comment's worked example
            ForEachAngleInThreeTurns(X => Assert.InRange(PeldezaMathApprox.HighSin(X) - Math.Sin(X), -BlendError, BlendError));
        }

        [Fact]
        public void HighCosAndHighCossStayWithinBlendError()
        {
            ForEachAngleInThreeTurns(X =>
            {
                Assert.InRange(PeldezaMathApprox.HighCos(X) - Math.Cos(X), -BlendError, BlendError);
                Assert.InRange(PeldezaMathApprox.HighCoss(X) - Math.Cos(X), -BlendError, BlendError);
            });
        }

        [Fact]
        public void SinAndCosReturnsCosineAndWritesSine()
        {
            ForEachAngleInThreeTurns(X =>
            {
                double Cos = PeldezaMathApprox.SinAndCos(X, out double Sin);
                Assert.InRange(Cos - Math.Cos(X), -BlendError, BlendError);
                Assert.InRange(Sin - Math.Sin(X), -BlendError, BlendError);
            });
        }

        [Fact]
        public void InvSqrtIsWithinOneNewtonStepOfExact()
        {
            Assert.Equal(0.5f, PeldezaMathApprox.InvSqrt(4f), 0.001f);
            for (double X = 1e-6; X < 1e6; X *= 1.01)
            {
                double Exact = 1 / Math.Sqrt((float)X);
                Assert.InRange(PeldezaMathApprox.InvSqrt((float)X) / Exact, 1 - 0.0018, 1 + 1e-6); // float rounding can land a hair above
            }
        }
    }
}

using Peldeza.MathHelpers;
using Xunit;

namespace PeldezaTests
{
    public class PeldezaMathTests
    {
        [Fact]
        public void ChanceTrueAfterSeededReInitIsRepeatable()
        {
            int OldSeed = PeldezaMath.RandomSeed;
            PeldezaMath.ReInit(4242);
            var First = new bool[32];
            for (int i = 0; i < First.Length; i++)
                First[i] = PeldezaMath.ChanceTrue(0.5);
            PeldezaMath.ReInit(4242);
            for (int i = 0; i < First.Length; i++)
                Assert.Equal(First[i], PeldezaMath.ChanceTrue(0.5));
            Assert.Contains(true, First);
            Assert.Contains(false, First);
            PeldezaMath.ReInit(OldSeed);
        }
    }
}

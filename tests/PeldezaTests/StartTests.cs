using Peldeza.Engine;
using PeldezaStart;
using Xunit;

namespace PeldezaTests
{
    public class StartTests
    {
        [Fact]
        public void GameStartedAsMainStartsItLoadsRunsFramesAndExits()
        {
            StartGame Game = GameRunner.Run(5);

            Assert.True(Game.UpdateFrameCount >= 5);
            Assert.NotNull(g_ContentLoader.GET.DefaultFont);
            Assert.NotNull(g_ContentLoader.GET.DefaultTextButton);
            Assert.NotNull(g_ContentLoader.GET.HugePlaneModel);
        }
    }
}

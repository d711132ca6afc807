using Microsoft.Xna.Framework;
using Peldeza.Engine;
using PeldezaStart;
using Xunit;

namespace PeldezaTests
{
    public class StartTests
    {
        /// <summary>
        /// Ends the game after a number of updates, as a player pressing Escape would.
        /// </summary>
        private class ExitAfterFrames : GameComponent
        {
            private int FramesLeft;

            public ExitAfterFrames(Game in_Game, int in_Frames)
                : base(in_Game)
            {
                FramesLeft = in_Frames;
            }

            public override void Update(GameTime in_GameTime)
            {
                if (--FramesLeft == 0)
                    Game.Exit();
            }
        }

        [Fact]
        public void GameStartedAsMainStartsItLoadsRunsFramesAndExits()
        {
            using (StartGame Game = new StartGame())
            {
                PeldezaGame.StartupGraphics(Game, e_InputMode.Normal, string.Empty, true);
                Game.Constructor(true, true, true, 1280, 720, false, 60);
                Game.Components.Add(new ExitAfterFrames(Game, 5));
                Game.Run();

                Assert.True(Game.UpdateFrameCount >= 5);
                Assert.NotNull(g_ContentLoader.GET.DefaultFont);
                Assert.NotNull(g_ContentLoader.GET.DefaultTextButton);
                Assert.NotNull(g_ContentLoader.GET.HugePlaneModel);
            }
        }
    }
}

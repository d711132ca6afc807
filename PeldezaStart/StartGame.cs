/*
 * The main game: the engine's PeldezaGame with the calls the engine leaves to a game (its own
 * content, the controller and content loader each frame, drawing, quitting on Escape), with the
 * debug console and time ruler on and the trial state and promotions started.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Peldeza.Engine;

namespace PeldezaStart
{
    public class StartGame : PeldezaGame
    {
        protected override void LoadContent()
        {
            DebugSystemOn = true;

            base.LoadContent();

            GSs.BuildForLanguage(Languages.English);
            g_EngineSettings.Load();
            g_EngineSettings.SetTrialMode(Guide.IsTrialMode);
            g_PromotionManager.Startup(GameNames2p0.Avatar_Miner_Paintball);

            g_ContentLoader.GET.DefaultFont = Content.Load<SpriteFont>(@"Fonts\DefaultFont");
            g_ContentLoader.GET.LoadContent();

            TimeRuler.GET.RegisterMarkArea(MarkArea.Update, Color.Yellow, "Update");
            TimeRuler.GET.RegisterMarkArea(MarkArea.Draw, Color.Orange, "Draw");
        }

        protected override void Update(GameTime in_GameTime)
        {
            TimeRuler.GET.BeginMark(MarkArea.Update);

            UpdateFrameCount++;
            g_Controller.GET.Update(in_GameTime, false, UpdateFrameCount, IsActive);
            g_ContentLoader.GET.Update(in_GameTime);

            if (g_Controller.GET.IsKeyDown(Keys.Escape))
            {
                Exit();
            }

            base.Update(in_GameTime);

            TimeRuler.GET.EndMark(MarkArea.Update);
        }

        protected override void Draw(GameTime in_GameTime)
        {
            TimeRuler.GET.BeginMark(MarkArea.Draw);

            GraphicsDevice.Clear(Color.CornflowerBlue);

            g_Camera2D.BeginHudRender();
            g_Camera2D.RenderText(GameName, new Vector2(40, 40), 1f, Color.White);
            g_Camera2D.EndRender();

            // The time ruler is not a visible component: its graph is drawn here, under the console.
            TimeRuler.GET.Draw(in_GameTime);

            base.Draw(in_GameTime);

            TimeRuler.GET.EndMark(MarkArea.Draw);
        }
    }
}

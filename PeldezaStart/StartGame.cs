/*
 * The main game: the engine's PeldezaGame with the calls the engine leaves to a game (its own
 * content, the strings and settings, the controller and content loader each frame, the main menu,
 * drawing, quitting on Escape and saving changed settings on the way out).
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Peldeza.Engine;

namespace PeldezaStart
{
    public class StartGame : PeldezaGame
    {
        private MainMenu Menu;

        protected override void LoadContent()
        {
            base.LoadContent();

            GSs.BuildForLanguage();
            g_EngineSettings.Load();

            g_ContentLoader.GET.DefaultFont = Content.Load<SpriteFont>(@"Fonts\DefaultFont");
            g_ContentLoader.GET.LoadContent();

            Menu = new MainMenu(this);
        }

        protected override void Update(GameTime in_GameTime)
        {
            UpdateFrameCount++;
            g_Controller.GET.Update(in_GameTime, false, UpdateFrameCount, IsActive);
            g_ContentLoader.GET.Update(in_GameTime);
            Menu.Update(in_GameTime);

            if (g_Controller.GET.IsKeyDown(Keys.Escape))
            {
                Exit();
            }

            base.Update(in_GameTime);
        }

        protected override void OnExiting(object in_Sender, EventArgs in_Args)
        {
            g_EngineSettings.GET.Save();
            base.OnExiting(in_Sender, in_Args);
        }

        protected override void Draw(GameTime in_GameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);

            g_Camera2D.BeginHudRender();
            g_Camera2D.RenderText(GameName, new Vector2(40, 40), 1f, Color.White);
            g_Camera2D.EndRender();

            Menu.Draw(in_GameTime);

            base.Draw(in_GameTime);
        }
    }
}

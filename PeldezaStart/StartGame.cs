/*
 * The main game: the engine's PeldezaGame with the calls the engine leaves to a game (its own
 * content, the controller and content loader each frame, drawing, quitting on Escape). F1 shows
 * the on-screen keyboard; keys typed on the keyboard or clicked on it go into one drawn text line.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Peldeza.Engine;

namespace PeldezaStart
{
    public class StartGame : PeldezaGame
    {
        public string TypedLine = string.Empty;

        protected override void LoadContent()
        {
            base.LoadContent();

            GSs.BuildForLanguage(Languages.English);
            g_EngineSettings.Load();

            g_ContentLoader.GET.DefaultFont = Content.Load<SpriteFont>(@"Fonts\DefaultFont");
            g_ContentLoader.GET.LoadContent();
        }

        protected override void Update(GameTime in_GameTime)
        {
            UpdateFrameCount++;
            g_Controller.GET.Update(in_GameTime, false, UpdateFrameCount, IsActive);
            g_ContentLoader.GET.Update(in_GameTime);

            if (g_Controller.GET.IsKeyDown(Keys.Escape))
            {
                Exit();
            }

            if (g_Controller.GET.IsKeyDown(Keys.F1))
            {
                OnScreenKeyboard.ShowMouseKeyBoard();
                OnScreenKeyboard.OnKeyPress = TypeOnScreenKey;
            }
            // While the on-screen keyboard is shown it hands on the physical keys as well.
            if (!OnScreenKeyboard.MouseBoardEnabled)
            {
                g_Controller.GET.GetKeyboardTyping(ref TypedLine);
            }

            base.Update(in_GameTime);
        }

        protected override void Draw(GameTime in_GameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);

            g_Camera2D.BeginHudRender();
            g_Camera2D.RenderText(GameName, new Vector2(40, 40), 1f, Color.White);
            g_Camera2D.RenderText("> " + TypedLine, new Vector2(40, 100), 1f, Color.White);
            g_Camera2D.EndRender();

            base.Draw(in_GameTime);
        }

        /// <summary>
        /// The on-screen keyboard's keys: characters go into the typed line, Back removes the last
        /// one and Enter closes the keyboard.
        /// </summary>
        private void TypeOnScreenKey(Keys in_Key, bool in_Shift)
        {
            char Typed;
            if (KeyboardUtils.KeyToString(in_Key, in_Shift, out Typed))
            {
                TypedLine += Typed;
            }
            else if (in_Key == Keys.Back && TypedLine.Length > 0)
            {
                TypedLine = TypedLine.Substring(0, TypedLine.Length - 1);
            }
            else if (in_Key == Keys.Enter)
            {
                OnScreenKeyboard.HideShowMouseKeyBoard();
            }
        }
    }
}

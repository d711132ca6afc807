/*
 * The main game: the engine's PeldezaGame with the calls the engine leaves to a game (its own
 * content, its sounds and songs with music on, the strings and settings, the controller and content
 * loader each frame, the main menu, drawing, quitting on Escape and saving changed settings on the
 * way out). Its screen is cleared with the sky dome's colour of the time of day, with a debug box
 * and ball in 3D behind the menu. F1 shows the on-screen keyboard; keys typed on the keyboard or
 * clicked on it go into one drawn text line. The debug console and time ruler are on, and the
 * trial state and promotions are started; keys typed into the open console stay out of the line.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Peldeza.Engine;

namespace PeldezaStart
{
    public class StartGame : PeldezaGame
    {
        private MainMenu Menu;
        private SkyDome Sky;
        public string TypedLine = string.Empty;

        public StartGame()
        {
            Camera3D = true;
        }

        protected override void LoadContent()
        {
            DebugSystemOn = true;

            base.LoadContent();

            GSs.BuildForLanguage();
            g_EngineSettings.Load();
            g_EngineSettings.SetTrialMode(Guide.IsTrialMode);
            g_PromotionManager.Startup(GameNames2p0.Avatar_Miner_Paintball);

            g_ContentLoader.GET.DefaultFont = Content.Load<SpriteFont>(@"Fonts\DefaultFont");
            g_ContentLoader.GET.LoadContent();

            TimeRuler.GET.RegisterMarkArea(MarkArea.Update, Color.Yellow, "Update");
            TimeRuler.GET.RegisterMarkArea(MarkArea.Draw, Color.Orange, "Draw");

            for (Sounds Sound = 0; Sound < Sounds.MaxSoundEffects; Sound++)
            {
                GameAudioManager.LoadSound(Sound.ToString(), @"Sounds\");
            }
            for (Songs Song = 0; Song < Songs.MaxSongs; Song++)
            {
                GameAudioManager.LoadSong(Song.ToString(), Song.ToString());
            }
            GameAudioManager.MusicEnabled = true;

            Menu = new MainMenu(this);

            Sky = new SkyDome(this);
            Sky.Startup(0.8f, DayNightCycleState.Cycle);

            BallManager.GET.LoadContent();
            if (!BallManager.GET.MoveDebugBall(1, new Vector3(6, 3, 0)))
            {
                BallManager.GET.AddDebugBall(new Vector3(6, 3, 0), Vector3.One, Vector3.One, 1);
            }
        }

        protected override void Update(GameTime in_GameTime)
        {
            TimeRuler.GET.BeginMark(MarkArea.Update);

            UpdateFrameCount++;
            g_Controller.GET.Update(in_GameTime, false, UpdateFrameCount, IsActive);
            g_ContentLoader.GET.Update(in_GameTime);
            Menu.Update(in_GameTime);

            if (g_Controller.GET.IsKeyDown(Keys.Escape))
            {
                Exit();
            }

            if (g_Controller.GET.IsKeyDown(Keys.F1))
            {
                OnScreenKeyboard.ShowMouseKeyBoard();
                OnScreenKeyboard.OnKeyPress = TypeOnScreenKey;
            }

            base.Update(in_GameTime);

            // While the on-screen keyboard is shown it hands on the physical keys as well. Keys go to
            // the debug console while it is open, and the console has already seen the key that
            // opens it this frame.
            if (!OnScreenKeyboard.MouseBoardEnabled && DebugCommandUI.state == State.Closed)
            {
                g_Controller.GET.GetKeyboardTyping(ref TypedLine);
            }

            Sky.Update(in_GameTime);

            TimeRuler.GET.EndMark(MarkArea.Update);
        }

        protected override void OnExiting(object in_Sender, EventArgs in_Args)
        {
            g_EngineSettings.GET.Save();
            base.OnExiting(in_Sender, in_Args);
        }

        protected override void Draw(GameTime in_GameTime)
        {
            TimeRuler.GET.BeginMark(MarkArea.Draw);

            GraphicsDevice.Clear(new Color(Sky.GetSkyDomeColor()));

            Matrix World = Matrix.Identity;
            g_LineManager.AddBox(new Vector3(-6, 3, 0), new Vector3(2), Color.Red);
            g_LineManager.GET.Render(ref GameCamera.ViewMatrix, ref GameCamera.ProjectionMatrix, ref World, true, (float)in_GameTime.ElapsedGameTime.TotalSeconds);
            BallManager.GET.Render();

            g_Camera2D.BeginHudRender();
            g_Camera2D.RenderText(GameName, new Vector2(40, 40), 1f, Color.White);
            g_Camera2D.RenderText("> " + TypedLine, new Vector2(40, 100), 1f, Color.White);
            g_Camera2D.EndRender();

            Menu.Draw(in_GameTime);

            // The time ruler is not a visible component: its graph is drawn here, under the console.
            TimeRuler.GET.Draw(in_GameTime);

            base.Draw(in_GameTime);

            TimeRuler.GET.EndMark(MarkArea.Draw);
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

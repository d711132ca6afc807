/*
 * The main menu: one window in the middle of the screen with a column of buttons, each labelled
 * from a GSs string (read again every frame, so the labels follow the language) and drawn with the
 * default text button and font; Quit exits the game, the language button chooses the next language,
 * Buy shows the trial's buy message. A button is one AddButton line; releasing any button plays the
 * menu select sound. Update and Draw run the menu manager for the game each frame.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Peldeza.Engine;
using Peldeza.UI;

namespace PeldezaStart
{
    public class MainMenu
    {
        private const float LabelScale = 0.6f;
        private const int ButtonGap = 4;
        private static readonly Color WindowColor = new Color(0, 0, 0, 96);

        private readonly MenuWindow Window;
        private readonly List<KeyValuePair<Func<string>, OnClick>> Buttons = new List<KeyValuePair<Func<string>, OnClick>>();

        public MainMenu(Game in_Game)
        {
            AddButton(() => GSs.Quit, in_Game.Exit);
            AddButton(() => g_EngineSettings.GET.ChosenLanguage.ToString(), NextLanguage);
            AddButton(() => GSs.Buy, g_PromotionManager.ShowBuyMeDialog);

            Window = new MenuWindow(PeldezaGame.GameName, MenuWindowPosition.Center, 1, Buttons.Count, WindowFocusType.PauseGame, MenuManager.ButtonSize_Large, null);
            for (int Y = 0; Y < Buttons.Count; Y++)
            {
                Window.ButtonArray[0, Y].OnMouseLeftRelease = Buttons[Y].Value;
                Window.ButtonArray[0, Y].OnMouseLeftRelease += () => PeldezaGame.GameAudioManager.PlaySound(Sounds.Juicy_MenuSelect);
            }
            Window.AttatchRendering(RenderWindow, RenderButton, RenderingLayer.Middleground);

            MenuManager.GET.GameWindows.Add(Window);
            MenuManager.GET.RecalculateMenuScales(false, true);
            Window.OpenControl();
        }

        private void AddButton(Func<string> in_Label, OnClick in_OnRelease)
        {
            Buttons.Add(new KeyValuePair<Func<string>, OnClick>(in_Label, in_OnRelease));
        }

        /// <summary>
        /// English, French and German in turn; the changed settings are saved when the game exits.
        /// </summary>
        private static void NextLanguage()
        {
            g_EngineSettings.GET.ChosenLanguage = (Languages)(((int)g_EngineSettings.GET.ChosenLanguage + 1) % 3);
            g_EngineSettings.GET.Dirty = true;
        }

        /// <summary>
        /// A control that took a click keeps every other control from taking one (Control.CanUseControl)
        /// while its entry is in Control.RecentlyInteractedIDs: entries are aged here and dropped after
        /// the double click time.
        /// </summary>
        public void Update(GameTime in_GameTime)
        {
            for (int i = Control.RecentlyInteractedIDs.Count - 1; i >= 0; i--)
            {
                IDWITHTIME Interaction = Control.RecentlyInteractedIDs[i].Update(in_GameTime);
                if (Interaction.TIME > Control.MaxDoubleClickTime)
                {
                    Control.RecentlyInteractedIDs.RemoveAt(i);
                }
                else
                {
                    Control.RecentlyInteractedIDs[i] = Interaction;
                }
            }

            for (int Y = 0; Y < Buttons.Count; Y++)
            {
                Window.ButtonArray[0, Y].Title = Buttons[Y].Key();
            }

            MenuManager.GET.HandleInput(in_GameTime);
            MenuManager.GET.Update(in_GameTime);
        }

        public void Draw(GameTime in_GameTime)
        {
            MenuManager.GET.RenderBackground(in_GameTime);
            MenuManager.GET.RenderMiddleground(in_GameTime);
            MenuManager.GET.RenderForeground(in_GameTime);
            MenuManager.GET.RenderPost(in_GameTime);

            // The windows leave the scissor rectangle on the last one drawn; on DesktopGL the next
            // frame's drawing was clipped to it.
            PeldezaGame.GET.GraphicsDevice.ScissorRectangle = g_EngineSettings.GET.BB_FullScreenRect;
        }

        private void RenderWindow(string in_Title, Rectangle in_Bounds, bool in_IsOpen, float in_OpenTime, GameTime in_GameTime)
        {
            g_Camera2D.RenderFilledRect(ref in_Bounds, WindowColor);
        }

        private void RenderButton(string in_Label, Rectangle in_Bounds, bool in_IsOpen, float in_OpenTime, GameTime in_GameTime)
        {
            in_Bounds.Inflate(-ButtonGap, -ButtonGap);
            g_Camera2D.RenderSpriteRect(g_ContentLoader.GET.DefaultTextButton, in_Bounds, Color.White, 0);
            g_Camera2D.RenderTextCentered(in_Label, in_Bounds.Center.ToVector2(), LabelScale, Color.Black);
        }
    }
}

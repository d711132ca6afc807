/*
 * Turns clicks on a 4-by-12 grid of drawn keys, and keys held on the physical keyboard, into calls
 * to the static OnKeyPress handler, with held physical keys auto-repeating. LoadContent lays out
 * the grid in the lower half of the viewport and must run before Draw reads it. Physical keys are
 * polled in Update through ProcessKeyInputs. Mouse clicks are found in Draw, queued, and handed on
 * by ProcessKeyInputs in the next Update, so a click reaches the handler one frame later. All of
 * this runs only while the static MouseBoardEnabled flag is set, and ShowMouseKeyBoard and
 * HideShowMouseKeyBoard switch that flag.
 */
using System;
using System.Collections.Generic;

using Peldeza.Helpers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Peldeza.Engine
{
    public class OnScreenKeyboard : DrawableGameComponent
    {
        /// <summary>
        /// Static, so every instance shares it; it gates both Update and Draw.
        /// </summary>
        public static bool MouseBoardEnabled = false;
        /// <summary>
        /// Receives each typed key with its shift flag. ShowMouseKeyBoard and HideShowMouseKeyBoard
        /// both clear it, so a listener must attach after the keyboard is shown.
        /// </summary>
        public static OnKeyTypePress OnKeyPress;
        public static Action OnClose;

        /// <summary>
        /// Keys and shift flags are queued in step by HandleKeyPress, and ProcessKeyInputs dequeues
        /// one from each per event, so the two queues must always be added to and removed from
        /// together.
        /// </summary>
        private readonly Queue<bool> HandleKeyPressQueueBools = new Queue<bool>();
        private readonly Queue<Keys> HandleKeyPressQueueKeys = new Queue<Keys>();
        private readonly List<KeyLocation> MouseKeys = new List<KeyLocation>();
        /// <summary>
        /// The first value is the number of seconds between repeats once repeating has begun; the
        /// next is the delay before the first repeat. keyRepeatTimer counts down from them.
        /// </summary>
        private float keyRepeatDuration = 0.025f;
        private float keyRepeatStartDuration = 0.3f;
        private float keyRepeatTimer;
        /// <summary>
        /// Only the most recently pressed key repeats, because the timer is shared rather than kept
        /// per key.
        /// </summary>
        private Keys pressedKey;


        /// <summary>
        /// The lower half of the viewport. It is set in LoadContent and used for both the key
        /// rectangles and the panel drawn behind them.
        /// </summary>
        private Rectangle RenderLo;

        public OnScreenKeyboard(Game game)
            : base(game)
        {
        }

        protected override void LoadContent()
        {
            // The highest draw order makes the keyboard draw after other drawable components.
            DrawOrder = Int32.MaxValue;

            // Entries are listed row by row, 12 per row, in the order the loop below assigns
            // cells. The list must hold exactly 48 entries or the loop indexes past its end. Two
            // equal keys next to each other (Space, Enter) are drawn by Draw as one wide key.
            List<KeyLocation> KeyLocations = new List<KeyLocation>();


            KeyLocations.Add(new KeyLocation(Keys.D1, "1"));
            KeyLocations.Add(new KeyLocation(Keys.D2, "2"));
            KeyLocations.Add(new KeyLocation(Keys.D3, "3"));
            KeyLocations.Add(new KeyLocation(Keys.D4, "4"));
            KeyLocations.Add(new KeyLocation(Keys.D5, "5"));
            KeyLocations.Add(new KeyLocation(Keys.D6, "6"));
            KeyLocations.Add(new KeyLocation(Keys.D7, "7"));
            KeyLocations.Add(new KeyLocation(Keys.D8, "8"));
            KeyLocations.Add(new KeyLocation(Keys.D9, "9"));
            KeyLocations.Add(new KeyLocation(Keys.D0, "0"));
            KeyLocations.Add(new KeyLocation(Keys.OemMinus, "-"));
            KeyLocations.Add(new KeyLocation(Keys.Up, "up"));

            KeyLocations.Add(new KeyLocation(Keys.Q, "Q"));
            KeyLocations.Add(new KeyLocation(Keys.W, "W"));
            KeyLocations.Add(new KeyLocation(Keys.E, "E"));
            KeyLocations.Add(new KeyLocation(Keys.R, "R"));
            KeyLocations.Add(new KeyLocation(Keys.T, "T"));
            KeyLocations.Add(new KeyLocation(Keys.Y, "Y"));
            KeyLocations.Add(new KeyLocation(Keys.U, "U"));
            KeyLocations.Add(new KeyLocation(Keys.I, "I"));
            KeyLocations.Add(new KeyLocation(Keys.O, "O"));
            KeyLocations.Add(new KeyLocation(Keys.P, "P"));
            KeyLocations.Add(new KeyLocation(Keys.Left, "<"));
            KeyLocations.Add(new KeyLocation(Keys.Right, ">"));

            KeyLocations.Add(new KeyLocation(Keys.A, "A"));
            KeyLocations.Add(new KeyLocation(Keys.S, "S"));
            KeyLocations.Add(new KeyLocation(Keys.D, "D"));
            KeyLocations.Add(new KeyLocation(Keys.F, "F"));
            KeyLocations.Add(new KeyLocation(Keys.G, "G"));
            KeyLocations.Add(new KeyLocation(Keys.H, "H"));
            KeyLocations.Add(new KeyLocation(Keys.J, "J"));
            KeyLocations.Add(new KeyLocation(Keys.K, "K"));
            KeyLocations.Add(new KeyLocation(Keys.L, "L"));
            KeyLocations.Add(new KeyLocation(Keys.OemPlus, "="));
            // The "_" cell uses Keys.Multiply as a marker; Draw turns a click on it into OemMinus
            // with shift set.
            KeyLocations.Add(new KeyLocation(Keys.Multiply, "_"));
            KeyLocations.Add(new KeyLocation(Keys.Back, "<---"));

            KeyLocations.Add(new KeyLocation(Keys.Z, "Z"));
            KeyLocations.Add(new KeyLocation(Keys.X, "X"));
            KeyLocations.Add(new KeyLocation(Keys.C, "C"));
            KeyLocations.Add(new KeyLocation(Keys.V, "V"));
            KeyLocations.Add(new KeyLocation(Keys.B, "B"));
            KeyLocations.Add(new KeyLocation(Keys.N, "N"));
            KeyLocations.Add(new KeyLocation(Keys.M, "M"));
            KeyLocations.Add(new KeyLocation(Keys.OemPeriod, "."));
            KeyLocations.Add(new KeyLocation(Keys.Space, "_"));
            KeyLocations.Add(new KeyLocation(Keys.Space, "_"));
            KeyLocations.Add(new KeyLocation(Keys.Enter, "enter ->"));
            KeyLocations.Add(new KeyLocation(Keys.Enter, "enter ->"));


            Rectangle ScreenBounds = Game.GraphicsDevice.Viewport.ToRectangle();

            RenderLo =
                new Rectangle(0, ScreenBounds.Height / 2, ScreenBounds.Width, ScreenBounds.Height / 2);

            Point RenderLoTopLeft = RenderLo.GetTopLeft();
            // The +1 widens each key so that twelve of them reach the right edge despite integer
            // division. On a 1280 by 720 viewport, RenderLo is (0, 360, 1280, 360) and each key is
            // 107 by 90.
            Point KeyUnitDimension = new Point(RenderLo.Width / 12 + 1, RenderLo.Height / 4);

            int KeyPosition = 0;
            for (int iRow = 0; iRow < 4; iRow++)
            {
                for (int iCol = 0; iCol < 12; iCol++)
                {
                    KeyLocation key = KeyLocations[KeyPosition];
                    // The 0.997 factor pulls columns slightly left so the last key ends at the
                    // edge: column 11 starts at (int)(107*11*0.997) = 1173, and 1173 + 107 = 1280.
                    key.RenderLoc = new Rectangle(
                        (int) ((KeyUnitDimension.X*iCol)*0.997f) + RenderLoTopLeft.X,
                        (KeyUnitDimension.Y*iRow) + RenderLoTopLeft.Y,
                        KeyUnitDimension.X,
                        KeyUnitDimension.Y);
                    MouseKeys.Add(key);

                    KeyPosition++;
                }
            }


            base.LoadContent();
        }

        public void ProcessKeyInputs(float dt)
        {
            // Index 0 is the state acted on now; IsKeyPressed compares against index 1.
            KeyboardState currentKeyboardState = g_Controller.GET.KeyboardStates[0];
            Keys[] pressedKeys = currentKeyboardState.GetPressedKeys();

            // Shift is read once per call and passed with every key. The shift keys themselves are
            // also in pressedKeys, so they are forwarded too.
            bool isShift = currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift);

            foreach (Keys key in pressedKeys)
            {
                if (IsKeyPressed(key, dt))
                {
                    // Ctrl+V is not forwarded as a V key, but the other pressed keys, including
                    // Ctrl itself, still are.
                    if (key == Keys.V && g_Controller.GET.IsKeyHeld(Keys.LeftControl))
                    {
                        continue;
                    }
                    if (OnKeyPress != null)
                    {
                        OnKeyPress(key,isShift);
                    }
                }
            }


            // Delivers clicks queued by Draw since the last Update, oldest first and after the
            // physical keys. The queues are drained even when OnKeyPress is null, so clicks made
            // while no listener is set are dropped.
            while (HandleKeyPressQueueKeys.Count > 0)
            {
                Keys key = HandleKeyPressQueueKeys.Dequeue();
                bool shift = HandleKeyPressQueueBools.Dequeue();
                if (OnKeyPress != null)
                {
                    OnKeyPress(key,shift);
                }
            }
        }

        /// <summary>
        /// Returns true on the frame a key goes down, then again on auto-repeat. A key that is up
        /// in the state at index 1 counts as a new press and takes over the repeat. At 60 frames
        /// per second (dt about 0.0167), a held key fires once, fires again after about 18 frames
        /// (0.3 s), and then fires every one or two frames at the 0.025 s interval. A held key that
        /// is not the latest new press returns false.
        /// </summary>
        private bool IsKeyPressed(Keys key, float dt)
        {
            KeyboardState lastKeyboardState = g_Controller.GET.KeyboardStates[1];
            if (lastKeyboardState.IsKeyUp(key))
            {
                keyRepeatTimer = keyRepeatStartDuration; // countdown until first repetition
                pressedKey = key;
                return true;
            }

            if (key == pressedKey)
            {
                keyRepeatTimer -= dt;

                if (keyRepeatTimer <= 0)
                {
                    // Adding rather than resetting carries the leftover time forward, so the
                    // repeat rate does not drift with frame length.
                    keyRepeatTimer += keyRepeatDuration; // repeting
                    return true;
                }
            }
            return false; // no key pressed
        }


        /// <summary>
        /// Turns the keyboard off, drops the listener, then calls OnClose; OnClose itself stays
        /// set.
        /// </summary>
        public static void HideShowMouseKeyBoard()
        {
            MouseBoardEnabled = false;
            OnKeyPress = null;
            if (OnClose != null)
            {
                OnClose();
            }
        }

        /// <summary>
        /// Clears any previous listener, so the caller sets OnKeyPress afterwards.
        /// </summary>
        public static void ShowMouseKeyBoard()
        {
            OnKeyPress = null;
            MouseBoardEnabled = true;
        }


        public override void Update(GameTime gameTime)
        {
            // While the keyboard is disabled, neither physical keys nor queued clicks are
            // processed, and base.Update is not called.
            if (MouseBoardEnabled)
            {
                ProcessKeyInputs(gameTime.GetElapsedSeconds());
                base.Update(gameTime);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            if (MouseBoardEnabled)
            {
                Rectangle ScreenRect = GraphicsDevice.Viewport.Bounds;


                float ratio = 1.0f;
                // With ratio 1 the translation is zero, so keys are drawn at their screen
                // positions and match the mouse hit tests.
                Matrix view = Matrix.CreateTranslation(new Vector3(0f, -ScreenRect.Height*(1f - ratio), 0f));

                SpriteBatch spriteBatch = g_Camera2D.SpriteBatch;

                g_Camera2D.SpritebatchEnabled = true;

                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null, null, view);

                //Draw Background
                spriteBatch.Draw(g_ContentLoader.GET.WhiteTexture, ScreenRect, new Color(0, 0, 0, 0.7f));


                if (MouseBoardEnabled)
                {
                    g_Camera2D.RenderSpriteRect(g_ContentLoader.GET.WhiteTexture, RenderLo, new Color(0, 0, 0, 100), 0f);

                    for (int iKeyPos = 0; iKeyPos < MouseKeys.Count; iKeyPos++)
                    {
                        KeyLocation keyLoc = MouseKeys[iKeyPos];
                        Rectangle renderLoc = keyLoc.RenderLoc;

                        //Select the key
                        // A paired key is also clicked through its second cell, which the
                        // iKeyPos++ below skips.
                        if (g_Controller.GET.IsLeftMouseDown && (renderLoc.Contains(g_Controller.GET.MousePositionOnScreen)
                            || (iKeyPos + 1 < MouseKeys.Count && keyLoc.Key == MouseKeys[iKeyPos + 1].Key && MouseKeys[iKeyPos + 1].RenderLoc.Contains(g_Controller.GET.MousePositionOnScreen))))
                        {
                            // A click on a key only queues it, and the batch is ended and
                            // restarted with the same settings around that call. The "_" cell
                            // becomes OemMinus with shift set; every other key goes out unshifted.
                            spriteBatch.End();
                            g_Camera2D.SpritebatchEnabled = false;
                            if (keyLoc.Key == Keys.Multiply)
                            {
                                HandleKeyPress(Keys.OemMinus, true);
                            }
                            else
                            {
                                HandleKeyPress(keyLoc.Key, false);
                            }
                            g_Camera2D.SpritebatchEnabled = true;
                            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null, null, view);
                        }

                        //highlight the key
                        if (g_Controller.GET.IsLeftMouseHeld)
                        {
                            // While the button is held, a key paired with the next one is
                            // highlighted as the union of both cells, so the whole wide key lights
                            // up.
                            if (iKeyPos + 1 < MouseKeys.Count && keyLoc.Key == MouseKeys[iKeyPos + 1].Key)
                            {
                                Rectangle combinedkey = Rectangle.Union(renderLoc, MouseKeys[iKeyPos + 1].RenderLoc);
                                if (combinedkey.Contains(g_Controller.GET.MousePositionOnScreen))
                                {
                                    g_Camera2D.RenderSpriteRect(g_ContentLoader.GET.WhiteTexture, combinedkey, new Color(255, 255, 255, 100), 0f);
                                }
                            }
                            else
                            {
                                if (renderLoc.Contains(g_Controller.GET.MousePositionOnScreen))
                                {
                                    g_Camera2D.RenderSpriteRect(g_ContentLoader.GET.WhiteTexture, renderLoc, new Color(255, 255, 255, 100), 0f);
                                }
                            }
                        }
                        // Paired keys are drawn as one box made from the union of the two cells.
                        // The iKeyPos++ below skips the second entry of the pair.
                        if (iKeyPos + 1 < MouseKeys.Count && keyLoc.Key == MouseKeys[iKeyPos + 1].Key)
                        {
                            //If there are two of the same keys in a row, then the render them as one box
                            Rectangle combinedkey = Rectangle.Union(renderLoc, MouseKeys[iKeyPos + 1].RenderLoc);

                            g_Camera2D.RenderBox(ref combinedkey, Color.White, new Vector2(-0.5f, -0.5f), 2);

                            if (keyLoc.Key == Keys.Space)
                            {
                                // Space shows its "_" label stretched wide at a scale of 8 by 1.4,
                                // with the word "space" drawn at the same centre.
                                g_Camera2D.RenderTextCentered(keyLoc.CHA, combinedkey.Center.ToVector2(), new Vector2(8f, 1.4f), Color.White);

                                g_Camera2D.RenderTextCentered("space", combinedkey.Center.ToVector2(), new Vector2(1.4f, 1.4f), Color.White);
                                
                            }
                            else
                            {
                                g_Camera2D.RenderTextCentered(keyLoc.CHA, combinedkey.Center.ToVector2(), 1.4f,Color.White);    
                            }
                            iKeyPos++;
                        }
                        else
                        {
                            g_Camera2D.RenderBox(ref renderLoc, Color.White, new Vector2(-0.5f, -0.5f), 2);
                            g_Camera2D.RenderTextCentered(keyLoc.CHA, renderLoc.Center.ToVector2(), 1.2f, Color.White);

                        }
                    }
                }

                //Close the spritebatch
                spriteBatch.End();
                g_Camera2D.SpritebatchEnabled = false;
                base.Draw(gameTime);
            }
        }

        /// <summary>
        /// This only queues the key; the event reaches OnKeyPress from ProcessKeyInputs during the
        /// next Update.
        /// </summary>
        private void HandleKeyPress(Keys k, bool shift)
        {
            HandleKeyPressQueueKeys.Enqueue(k);
            HandleKeyPressQueueBools.Enqueue(shift);
        }
    }
}

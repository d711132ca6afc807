/*
 * Keeps a per-frame history of keyboard states and answers key queries by comparing the newest
 * state, index 0, with the previous one, index 1. For each frame it chooses between the live
 * keyboard and a recording keyed by update frame number. In Record mode, live states with any key
 * down are stored into the recording. In Playback mode, recorded frames replace live input until
 * the recording runs out, after which InputMode returns to Normal. GetKeyboardTyping turns newly
 * pressed keys into text edits, and the key queries return false while the XNA Guide overlay is
 * visible.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Peldeza.Helpers;
using System.Collections.Generic;



namespace Peldeza.Engine
{
    public partial class g_Controller
    {
        public History<KeyboardState> KeyboardStates;

        void StartupKeyboard()
        {
            KeyboardStates = new History<KeyboardState>(30);
        }

        bool LoadContentKeyboard()
        {
            if (HasStarted == true)
                return false;



            return true;
        }



        void UpdateKeyboard(GameTime in_GameTime, RecordableData in_RecordableDataToUse, long in_CurrentUpdateFrame)
        {
            // On the first update the history is empty, so a state for the previous frame number
            // is added first; this makes index 1 readable by the queries from the start.
            if (KeyboardStates.Count<1)
            {
                AddOneKBState(in_RecordableDataToUse, in_CurrentUpdateFrame - 1);
            }


            AddOneKBState(in_RecordableDataToUse, in_CurrentUpdateFrame);
        }

        /// <summary>
        /// Pushes exactly one state per call, chosen by InputMode; it may also write to the
        /// recording or switch InputMode back to Normal.
        /// </summary>
        void AddOneKBState(RecordableData in_RecordedKeyboardDataToUseOrSave, long in_CurrentUpdateFrame)
        {
            if (InputMode == e_InputMode.Record)
            {
                var k = Keyboard.GetState(g_EngineSettings.ControllingPlayer);


                var pressedKeys = k.GetPressedKeys();

                // Only frames with at least one key down are written to the recording. During
                // Playback, a frame with no entry is filled from the live keyboard.
                if (pressedKeys.Length > 0)
                {
                    in_RecordedKeyboardDataToUseOrSave.GetKeyBoardData().Add(in_CurrentUpdateFrame, k);
                }

                KeyboardStates.Push(k);
            }
            else if (InputMode == e_InputMode.Playback)
            {
                if (in_RecordedKeyboardDataToUseOrSave != null)
                {
                    if (in_RecordedKeyboardDataToUseOrSave.GetKeyBoardData().ContainsKey(in_CurrentUpdateFrame))
                    {
                        // A recorded frame replaces live input entirely.
                        KeyboardStates.Push(in_RecordedKeyboardDataToUseOrSave.GetKeyBoardData()[in_CurrentUpdateFrame]);
                    }
                    //Last saved ended before this input playback, go back to normal inputmode from now on.
                    else if (in_CurrentUpdateFrame > RecordableDataToUse.LengthOfRecordedFrames)
                    {
                        InputMode = e_InputMode.Normal;
                        KeyboardStates.Push(Keyboard.GetState(g_EngineSettings.ControllingPlayer));
                    }

                    else
                    {
                        KeyboardStates.Push(Keyboard.GetState(g_EngineSettings.ControllingPlayer));
                    }
                }
                else
                {
                    // Playback with no data switches permanently to Normal.
                    InputMode = e_InputMode.Normal;
                    KeyboardStates.Push(Keyboard.GetState(g_EngineSettings.ControllingPlayer));
                }
            }
            else
            {
                KeyboardStates.Push(Keyboard.GetState(g_EngineSettings.ControllingPlayer));
            }
        }

        public List<int> ReservedTouchPoints = new List<int>(4);

        /// <summary>
        /// Applies this frame's newly pressed keys to in_StringToTypeInto: printable keys are
        /// appended, and Back or Delete removes the last character. With "ab" and Back newly
        /// pressed, the result is "a". Holding Back does not repeat, because only keys absent from
        /// the previous state count.
        /// </summary>
        public void GetKeyboardTyping(ref string in_StringToTypeInto)
        {
            Keys[] pressedKeys = KeyboardStates[0].GetPressedKeys();

            if (pressedKeys == null || pressedKeys.Length == 0)
            {
                return;
            }

            List<char> charReturned = new List<char>();

            foreach (var item in in_StringToTypeInto)
            {
                charReturned.Add(item);
            }

            // Shift uses IsKeyHeld, so it must already be down in the previous frame. A shift and
            // a letter pressed on the same frame are converted with shiftDown false.
            bool shiftDown = IsKeyHeld(Keys.LeftShift) || IsKeyHeld(Keys.RightShift);

            var pressedLastFrame = new List<Keys>();

            //Store all keys pressedlast frame in a list of Keys
            foreach (var item in KeyboardStates[1].GetPressedKeys())
            {
                pressedLastFrame.Add(item);
            }

            //if key pressed this frame wasn't pressed in the last frame, add it to the string to return then clear the key if its backspace
            foreach (var item in pressedKeys)
            {
                if (!pressedLastFrame.Contains(item))
                {
                    char result = '\0';

                    //Handle adding character input to the keyboard
                    if (KeyboardUtils.KeyToString(item, shiftDown, out result))
                    {
                        charReturned.Add(result);
                    }
                    //Key was not a character input, check if its backspace.
                    else if (charReturned.Count > 0)
                    {
                        switch (item)
                        {
                            //If its backspace, remove the last character
                            case Keys.Back:
                            case Keys.Delete:
                                charReturned.RemoveAt(charReturned.Count - 1);
                                break;

                            default:
                                break;
                        }
                    }
                }
            }

            in_StringToTypeInto = new string(charReturned.ToArray());
        }

        void RenderKeyboard()
        {

        }

		public void UpdateGamePadStateKeyboard(ref GamePadState in_GamePadState)
		{
				
		}

        public bool IsKeyDownDebug(Keys in_Key)
        {
            return false;
        }

        /// <summary>
        /// True only on the frame a key goes from up to down, and only when the history holds at
        /// least two states.
        /// </summary>
        public bool IsKeyDown(Keys in_Key)
        {
            if (Guide.IsVisible)
                return false;

            if (KeyboardStates.Count > 1)
            {
                if (KeyboardStates[0].IsKeyDown(in_Key))
                {
                    if (KeyboardStates[1].IsKeyUp(in_Key))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reads only the previous state, index 1.
        /// </summary>
        public bool IsKeyHeldLastFrame(Keys in_Key)
        {
            if (Guide.IsVisible)
                return false;

            if (KeyboardStates.Count > 1)
            {
                if (KeyboardStates[1].IsKeyDown(in_Key))
                    return true;
            }

            return false;
        }

        public bool IsKeyHeldDebug(Keys in_Key)
        {
            return false;
        }

        /// <summary>
        /// The key must be down in both the current and the previous state.
        /// </summary>
        public bool IsKeyHeld(Keys in_Key)
        {
            if (Guide.IsVisible)
                return false;


            if (KeyboardStates.Count > 1)
            {
                if (KeyboardStates[0].IsKeyDown(in_Key))
                {
                    if (KeyboardStates[1].IsKeyDown(in_Key))
                    {
                        return true;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
            return false;
        }

        /// <summary>
        /// True when the key was down in the previous state and is up now. Unlike the other
        /// queries, it has no Count check and reads index 1 directly.
        /// </summary>
        public bool IsKeyReleased(Keys in_Key)
        {
            if (Guide.IsVisible)
                return false;


            if (KeyboardStates[0].IsKeyDown(in_Key))
            {

            }
            else
            {
                if (KeyboardStates[1].IsKeyDown(in_Key))
                {
                    return true;
                }
            }

            return false;
        }

    }
}

/*
 * Holds the static input mode with a change callback, and three per-frame histories of mouse
 * states filled from the live mouse or from a recording keyed by update frame. Button queries
 * compare the newest state, index 0, with the previous one, index 1. Most of them return false
 * when the current cursor lies outside the back buffer, which is how a state at (-1, -1) switches
 * mouse input off. Update rewrites MouseStates[0] after UpdateMouse through the gamepad
 * simulation, so with a pad connected these queries see the virtual cursor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Peldeza.Helpers;

namespace Peldeza.Engine
{
	public partial class g_Controller
	{
		/// <summary>
		/// Gets and sets the g_Controller input mode
		/// </summary>
		public static ControllerTypes ControllerMode
		{
			get
			{
				return _ControllerMode;
			}
			// The callback runs on every assignment, even when the value does not change.
			set
			{
				_ControllerMode = value;
                if(DoOnControllerChange != null)
                {
                    DoOnControllerChange();
                }
			}
		}
        public delegate void OnControllerChange();

        /// <summary>
        /// Null means no listener; the ControllerMode setter checks this before invoking it.
        /// </summary>
        public static OnControllerChange DoOnControllerChange;
				public Vector2 MouseDiffLastFrame;

		public History<MouseState> MouseStates;
		public History<MouseState> MouseStatesFull;
		public History<MouseState> MouseStatesMenus;
		
		/// <summary>
		/// Movement between the last two states: (100, 50) now and (90, 55) before give (10, -5).
		/// </summary>
		public Vector2 MouseDiff
		{
			get
			{
				Vector2 previous = new Vector2(MouseStates[1].X, MouseStates[1].Y);
				Vector2 current = new Vector2(MouseStates[0].X, MouseStates[0].Y);

				return current - previous;
			}
		}




		/// <summary>
		/// Movement over five frames, from index 5 to index 0, which evens out per-frame jitter
		/// compared with MouseDiff.
		/// </summary>
		public Vector2 MouseDiffSmooth
		{
			get
			{
				Vector2 previous = new Vector2(MouseStates[5].X, MouseStates[5].Y);
				Vector2 current = new Vector2(MouseStates[0].X, MouseStates[0].Y);

				return current - previous;
			}
		}

		public RecordableData RecordableDataToUse { get; set; }

		public e_InputMode InputMode { get; set; }

		void StartupMouse()
		{
			// Each history starts with one empty state, so index 0 can be read before the first
			// update.
			MouseStates = new History<MouseState>(30);
			MouseStates.Push(new MouseState());

			MouseStatesFull = new History<MouseState>(30);
			MouseStatesFull.Push(new MouseState());

			MouseStatesMenus = new History<MouseState>(30);
			MouseStatesMenus.Push(new MouseState());
		}

		bool LoadContentMouse()
		{
			if (HasStarted == true)
				return false;

			return true;
		}

		public bool IsLeftMouseDown;
		public bool IsLeftMouseHeld;
		public bool IsLeftMouseReleased;

		public bool IsRightMouseDown;
		public bool IsRightMouseHeld;
		public bool IsRightMouseReleased;

		void UpdateMouse(GameTime in_GameTime, RecordableData in_RecordableDataToUse, long CurrentUpdateFrame, bool InGameplay)
		{
			// Both states start at (-1, -1) with nothing pressed. The negative X makes the bounds
			// checks in the button queries return false, so in TOUCH mode the mouse is ignored.
			MouseState outputState = new MouseState(-1, -1, 0, ButtonState.Released, ButtonState.Released,
				ButtonState.Released, ButtonState.Released, ButtonState.Released);
			MouseState outputState_Menus = new MouseState(-1, -1, 0, ButtonState.Released, ButtonState.Released,
				ButtonState.Released, ButtonState.Released, ButtonState.Released);


			if (ControllerMode != ControllerTypes.TOUCH)
			{
				outputState = GetNewStateFromDataOrLive(in_RecordableDataToUse, CurrentUpdateFrame);
			}

			// MouseStates and MouseStatesFull receive the same state here, but Update later
			// overwrites only MouseStates[0] through the gamepad simulation and the unfocused
			// reset.
			MouseStates.Push(outputState);
			MouseStatesFull.Push(outputState);
			// MouseStatesMenus always receives the (-1, -1) state built above, whatever the mode.
			MouseStatesMenus.Push(outputState_Menus);
		}

		MouseState GetNewStateFromDataOrLive(RecordableData in_RecordableDataToUse, long CurrentUpdateFrame)
		{
			// The live state is read in every mode, so Normal mode and playback frames without an
			// entry fall back to it.
			MouseState newMouseState = Mouse.GetState();

			switch (InputMode)
			{
				case e_InputMode.Record:
					// Only the first state recorded for a frame number is kept.
					if (in_RecordableDataToUse.GetMouseData().ContainsKey(CurrentUpdateFrame) == false)
						in_RecordableDataToUse.GetMouseData().Add(CurrentUpdateFrame, newMouseState);
					break;
				case e_InputMode.Playback:
					// Playback uses the recording only for frames below LengthOfRecordedFrames
					// that have an entry; other frames use the live mouse. Unlike the keyboard
					// path, InputMode is not changed here.
					if (CurrentUpdateFrame < RecordableDataToUse.LengthOfRecordedFrames
							&& in_RecordableDataToUse.GetMouseData().ContainsKey(CurrentUpdateFrame))
					{
						newMouseState = in_RecordableDataToUse.GetMouseData()[CurrentUpdateFrame];
					}
					break;
			}


			return newMouseState;
		}


		void RenderMouse()
		{

		}

		public void UpdateGamePadStateMouse(ref GamePadState in_GamePadState)
		{

		}

		/// <summary>
		/// Fresh press: pressed now and released in the previous state. Returns false when the
		/// current cursor lies outside 0 through BB_Width and 0 through BB_Height, or when the game
		/// window is not active.
		/// </summary>
		public bool IsButtonDown(MouseButton in_Button)
		{
			if (MouseStates[0].X < 0)
				return false;

			if (g_Controller.GET.MouseStates[0].X > g_EngineSettings.GET.BB_Width)
				return false;

			if (MouseStates[0].Y < 0)
				return false;

			if (MouseStates[0].Y > g_EngineSettings.GET.BB_Height)
				return false;

			if (PeldezaGame.GET.IsActive == false)
			{
				return false;
			}

			switch (in_Button)
			{
				case MouseButton.LEFTMOUSE:
					if (MouseStates[0].LeftButton == ButtonState.Pressed
							&& MouseStates[1].LeftButton == ButtonState.Released)
						return true;
					break;
				case MouseButton.MIDDLEMOUSE:
					if (MouseStates[0].MiddleButton == ButtonState.Pressed
							&& MouseStates[1].MiddleButton == ButtonState.Released)
						return true;
					break;
				case MouseButton.RIGHTMOUSE:
					if (MouseStates[0].RightButton == ButtonState.Pressed
							&& MouseStates[1].RightButton == ButtonState.Released)
						return true;
					break;
				case MouseButton.XBUTON1:
					if (MouseStates[0].XButton1 == ButtonState.Pressed
							&& MouseStates[1].XButton1 == ButtonState.Released)
						return true;
					break;
				case MouseButton.XBUTTON2:
					if (MouseStates[0].XButton2 == ButtonState.Pressed
							&& MouseStates[1].XButton2 == ButtonState.Released)
						return true;
					break;
				default: break;
			}

			return false;
		}

		/// <summary>
		/// Checks only the previous state, with no bounds or window checks.
		/// </summary>
		public bool IsButtonHeldLastFrame(MouseButton in_Button)
		{
			switch (in_Button)
			{
				case MouseButton.LEFTMOUSE:
					if (MouseStates[1].LeftButton == ButtonState.Pressed)
						return true;
					break;
				case MouseButton.MIDDLEMOUSE:
					if (MouseStates[1].MiddleButton == ButtonState.Pressed)
						return true;
					break;
				case MouseButton.RIGHTMOUSE:
					if (MouseStates[1].RightButton == ButtonState.Pressed)
						return true;
					break;
				case MouseButton.XBUTON1:
					if (MouseStates[1].XButton1 == ButtonState.Pressed)
						return true;
					break;
				case MouseButton.XBUTTON2:
					if (MouseStates[1].XButton2 == ButtonState.Pressed)
						return true;
					break;
				default: break;
			}

			return false;
		}

		/// <summary>
		/// The button must be pressed in both states and the cursor must be inside the back buffer;
		/// no window-active check is made here.
		/// </summary>
		public bool IsButtonHeld(MouseButton in_Button)
		{
			if (MouseStates[0].X < 0)
				return false;

			if (g_Controller.GET.MouseStates[0].X > g_EngineSettings.GET.BB_Width)
				return false;

			if (MouseStates[0].Y < 0)
				return false;

			if (MouseStates[0].Y > g_EngineSettings.GET.BB_Height)
				return false;

			switch (in_Button)
			{
				case MouseButton.LEFTMOUSE:
					if (MouseStates[0].LeftButton == ButtonState.Pressed
							&& MouseStates[1].LeftButton == ButtonState.Pressed)
						return true;
					break;
				case MouseButton.MIDDLEMOUSE:
					if (MouseStates[0].MiddleButton == ButtonState.Pressed
							&& MouseStates[1].MiddleButton == ButtonState.Pressed)
						return true;
					break;
				case MouseButton.RIGHTMOUSE:
					if (MouseStates[0].RightButton == ButtonState.Pressed
							&& MouseStates[1].RightButton == ButtonState.Pressed)
						return true;
					break;
				case MouseButton.XBUTON1:
					if (MouseStates[0].XButton1 == ButtonState.Pressed
							&& MouseStates[1].XButton1 == ButtonState.Pressed)
						return true;
					break;
				case MouseButton.XBUTTON2:
					if (MouseStates[0].XButton2 == ButtonState.Pressed
							&& MouseStates[1].XButton2 == ButtonState.Pressed)
						return true;
					break;
				default: break;
			}

			return false;
		}

		/// <summary>
		/// The button must be pressed in each of the newest in_Frames states, so in_Frames 3 checks
		/// indexes 0, 1 and 2. Returns false when the history holds fewer states than requested.
		/// With in_Frames 0 the loops do nothing, and any in-bounds position returns true.
		/// </summary>
		public bool IsButtonHeld(MouseButton in_Button, int in_Frames)
		{
			if (MouseStates.Count < in_Frames)
			{
				return false;
			}

			if (MouseStates[0].X < 0)
				return false;

			if (g_Controller.GET.MouseStates[0].X > g_EngineSettings.GET.BB_Width)
				return false;

			if (MouseStates[0].Y < 0)
				return false;

			if (MouseStates[0].Y > g_EngineSettings.GET.BB_Height)
				return false;

			switch (in_Button)
			{
				case MouseButton.LEFTMOUSE:
					for (int i = 0; i < in_Frames; i++)
					{
						if (MouseStates[i].LeftButton != ButtonState.Pressed)
							return false;
					}
					return true;
				case MouseButton.MIDDLEMOUSE:
					for (int i = 0; i < in_Frames; i++)
					{
						if (MouseStates[i].MiddleButton != ButtonState.Pressed)
							return false;
					}
					return true;
				case MouseButton.RIGHTMOUSE:
					for (int i = 0; i < in_Frames; i++)
					{
						if (MouseStates[i].RightButton != ButtonState.Pressed)
							return false;
					}
					return true;
				case MouseButton.XBUTON1:
					for (int i = 0; i < in_Frames; i++)
					{
						if (MouseStates[i].XButton1 != ButtonState.Pressed)
							return false;
					}
					return true;
				case MouseButton.XBUTTON2:
					for (int i = 0; i < in_Frames; i++)
					{
						if (MouseStates[i].XButton2 != ButtonState.Pressed)
							return false;
					}
					return true;
				default: break;
			}

			return false;
		}

		public bool IsButtonHeldOrDown(MouseButton in_Button)
		{
			return IsButtonDown(in_Button) || IsButtonHeld(in_Button);
		}
		/// <summary>
		/// Used by the virtual mouse mapping; true on every frame the pad control is pressed,
		/// including the first.
		/// </summary>
		public bool IsButtonHeldOrDown(Button in_Button)
		{
			return IsButtonDown(in_Button) || IsButtonHeld(in_Button);
		}



		/// <summary>
		/// Pressed in the previous state and released now, with the same bounds check on the
		/// current position.
		/// </summary>
		public bool IsButtonReleased(MouseButton in_Button)
		{
			if (MouseStates[0].X < 0)
				return false;

			if (g_Controller.GET.MouseStates[0].X > g_EngineSettings.GET.BB_Width)
				return false;

			if (MouseStates[0].Y < 0)
				return false;

			if (MouseStates[0].Y > g_EngineSettings.GET.BB_Height)
				return false;

			switch (in_Button)
			{
				case MouseButton.LEFTMOUSE:
					if (MouseStates[0].LeftButton == ButtonState.Released
							&& MouseStates[1].LeftButton == ButtonState.Pressed)
						return true;
					break;
				case MouseButton.MIDDLEMOUSE:
					if (MouseStates[0].MiddleButton == ButtonState.Released
							&& MouseStates[1].MiddleButton == ButtonState.Pressed)
						return true;
					break;
				case MouseButton.RIGHTMOUSE:
					if (MouseStates[0].RightButton == ButtonState.Released
							&& MouseStates[1].RightButton == ButtonState.Pressed)
						return true;
					break;
				case MouseButton.XBUTON1:
					if (MouseStates[0].XButton1 == ButtonState.Released
							&& MouseStates[1].XButton1 == ButtonState.Pressed)
						return true;
					break;
				case MouseButton.XBUTTON2:
					if (MouseStates[0].XButton2 == ButtonState.Released
							&& MouseStates[1].XButton2 == ButtonState.Pressed)
						return true;
					break;
				default: break;
			}

			return false;
		}

	}
}

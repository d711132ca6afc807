/*
 * Central input object: a single static instance, GET, whose Update runs once per frame. Update
 * fills the pad, keyboard and mouse histories in a fixed order, picks the input mode, lets a
 * connected pad drive the mouse, and clears input while the game is unfocused. The mouse
 * simulation reads GamePadStates, so the pad is updated before the mouse. Cached mouse flags and
 * queued input events are evaluated only after every history holds this frame's state. The
 * game-level methods map each GameInputType to an OR of pad buttons, keys and mouse buttons, in
 * pressed, previous-frame and held forms.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Peldeza.Parallels;
using Peldeza.Helpers;

namespace Peldeza.Engine
{
	public partial class g_Controller
	{
		/// <summary>
		/// Singleton reached by the static RTS and LTS helpers and by the gamepad code through GET.
		/// </summary>
		public static readonly g_Controller GET = new g_Controller();

		/// <summary>
		/// Backing field for ControllerMode; it starts as MOUSE, but Update moves it to GAMEPAD on
		/// the first frame.
		/// </summary>
		static ControllerTypes _ControllerMode = ControllerTypes.MOUSE;

		/// <summary>
		/// Update sets it to true on a fresh left click and never clears it.
		/// </summary>
		public static bool HasLeftMouseBeenDown = false;

		/// <summary>
		/// One-shot flag: the next Update adds a Back press to the current pad state and clears the
		/// flag.
		/// </summary>
		public bool BackOnNextFrame;

		bool HasStarted;

		/// <summary>
		/// Pairs of a test and an action, run by TryInputEvents each Update; every access goes
		/// through spinLock.
		/// </summary>
		List<TryDoInputPair> KeyEvents;
		/// <summary>
		/// Reused each frame as the snapshot of KeyEvents, so no new list is allocated per frame.
		/// </summary>
		readonly List<TryDoInputPair> InputTempList = new List<TryDoInputPair>();
		readonly SpinLock spinLock = new SpinLock();

		Rectangle CursorRect;
		Rectangle CursorSourceRect;
		Texture2D MouseCursor;
		Texture2D ThumbstickLeftSprite;
		Texture2D ThumbstickRightSprite;
		Texture2D ThumbstickTopSprite;
        const float ControllerCheckTime = 3f;
		float TimeSinceControllerCheck = ControllerCheckTime;

		/// <summary>
		/// Virtual cursor position, moved by the sticks or copied from the real mouse; Startup sets
		/// both axes to -999.
		/// </summary>
		public Vector2 MousePositionOnScreen;
		public Vector2 MousePositionOnScreenFromSecondTouchPoint;


		float multi = 80f;
		/// <summary>
		/// Cursor speed in pixels per second for a fully squared stick deflection in
		/// UpdateMouseStateGamePad; the left stick gets half this speed.
		/// </summary>
		float VirtualMouseMulti = 700;

		Texture2D thumbstickArrow;


        void StartupMenu()
		{

		}

		bool LoadContentMenu()
		{
			if (HasStarted == true)
				return false;


			return true;
		}

		void UpdateMenu(GameTime in_GameTime)
		{

		}

		void RenderMenu()
		{

		}

		/// <summary>
		/// The pair stays registered, and is tested every Update, until ClearInputEvents removes
		/// all pairs.
		/// </summary>
		public void AddInputEvent(OnTryInput in_InputEvent, OnDoIfInput in_DoOnEvent)
		{
			try
			{
				TryDoInputPair pair = new TryDoInputPair(in_InputEvent, in_DoOnEvent);
				spinLock.Enter();
				KeyEvents.Add(pair);
			}
			finally
			{
				spinLock.Exit();
			}
		}

		public void ClearInputEvents()
		{
			try
			{
				spinLock.Enter();
				KeyEvents.Clear();
			}
			finally
			{
				spinLock.Exit();
			}
		}

		/// <summary>
		/// Copies the list under the lock, then runs the tests and actions on the copy after
		/// releasing it. An action that adds or clears events therefore changes KeyEvents without
		/// affecting this frame's pass.
		/// </summary>
		void TryInputEvents()
		{
			InputTempList.Clear();
			try
			{
				spinLock.Enter();
				for (int i = 0; i < KeyEvents.Count; i++)
				{
					InputTempList.Add(KeyEvents[i]);
				}
			}
			finally
			{
				spinLock.Exit();
			}

			for (int i = 0; i < InputTempList.Count; i++)
			{
				if (InputTempList[i].TRY())
				{
					InputTempList[i].DO();
				}
			}
		}

		/// <summary>
		/// Must run before Update and AddInputEvent, because it creates every history and
		/// KeyEvents, which those methods read without null checks.
		/// </summary>
		public void Startup(e_InputMode in_InputMode, RecordableData in_RecordableDataToUse)
		{
			InputMode = in_InputMode;
			RecordableDataToUse = in_RecordableDataToUse;
			MousePositionOnScreen = new Vector2(-999f);

			StartupGamePad();
			StartupKeyboard();
			StartupMenu();
			StartupMouse();

			KeyEvents = new List<TryDoInputPair>();
		}

		/// <summary>
		/// Each part's LoadContent returns false once HasStarted is set, and their results are
		/// ignored; only the first call to this method returns true.
		/// </summary>
		public bool LoadContent()
		{
			LoadContentGamePad();
			LoadContentKeyboard();
			LoadContentMenu();
			LoadContentMouse();

			if (HasStarted == true)
				return false;

			HasStarted = true;
			return true;
		}

		/// <summary>
		/// These checks return fixed values, except the keyboard check, which reads the live
		/// keyboard and is not used by Update's mode switch.
		/// </summary>
		public bool CheckIsUsingTouch()
		{
			return false;
		}

		public bool CheckIsUsingGamepad()
		{
			return true;
		}

		public bool CheckIsUsingKeyboard()
		{
			return Keyboard.GetState().GetPressedKeys().Length > 0;
		}

		public bool CheckIsUsingMouse()
		{
			return false;
		}

		public void Update(GameTime in_GameTime, bool InGamePlay, long CurrentUpdateFrame, bool GameFocused)
		{
			UpdateGamePad(in_GameTime);
			UpdateKeyboard(in_GameTime, RecordableDataToUse, CurrentUpdateFrame);

			// With the touch and mouse checks false and the gamepad check true, MOUSE and TOUCH
			// both switch to GAMEPAD and GAMEPAD stays as it is, so after the first Update the
			// mode is GAMEPAD.
			switch (ControllerMode)
			{
				case ControllerTypes.MOUSE:
					// The pad type is reset to None before MOUSE mode switches away.
					ConnectedGamepadType = GamePadType.None;
					if (CheckIsUsingTouch())
						ControllerMode = ControllerTypes.TOUCH;
					else if (CheckIsUsingGamepad())
						ControllerMode = ControllerTypes.GAMEPAD;
					break;

				case ControllerTypes.GAMEPAD:
					if (CheckIsUsingTouch())
						ControllerMode = ControllerTypes.TOUCH;
					else if (CheckIsUsingMouse())
						ControllerMode = ControllerTypes.MOUSE;
					break;

				case ControllerTypes.TOUCH:
					if (CheckIsUsingGamepad())
						ControllerMode = ControllerTypes.GAMEPAD;
					else if (CheckIsUsingMouse())
						ControllerMode = ControllerTypes.MOUSE;
					break;
			}

			// The mouse is read after the pad and keyboard, so SimulateMouseState can replace
			// MouseStates[0] with the pad-driven cursor.
			UpdateMouse(in_GameTime, RecordableDataToUse, CurrentUpdateFrame, InGamePlay);
			UpdateMenu(in_GameTime);

			SimulateMouseState(InGamePlay, in_GameTime);
			SimulateGamePadState();

			// When the window lacks focus, the current states become empty, so held buttons report
			// released this frame. Playback is exempt, so recorded input keeps applying while
			// unfocused.
			if (!GameFocused && InputMode != e_InputMode.Playback)
			{
				MouseStates[0] = new MouseState(0, 0, 0, ButtonState.Released, ButtonState.Released,
					ButtonState.Released, ButtonState.Released, ButtonState.Released);
				GamePadStates[0] = new GamePadState(Vector2.Zero, Vector2.Zero, 0f, 0f, null);
				KeyboardStates[0] = new KeyboardState(null);
			}

			// The cached flags are computed after the pad simulation and the unfocused reset, so
			// they reflect the frame's final mouse state.
			IsLeftMouseDown = IsButtonDown(MouseButton.LEFTMOUSE);
			if (IsLeftMouseDown)
			{
				HasLeftMouseBeenDown = true;
			}
			IsLeftMouseHeld = IsButtonHeld(MouseButton.LEFTMOUSE);
			IsLeftMouseReleased = IsButtonReleased(MouseButton.LEFTMOUSE);

			IsRightMouseDown = IsButtonDown(MouseButton.RIGHTMOUSE);
			IsRightMouseHeld = IsButtonHeld(MouseButton.RIGHTMOUSE);
			IsRightMouseReleased = IsButtonReleased(MouseButton.RIGHTMOUSE);

			if (BackOnNextFrame)
			{
				BackOnNextFrame = false;
				// The buttons held now, with Back added as a press.
				Buttons pressed = Buttons.Back;
				foreach (Buttons b in Enum.GetValues(typeof(Buttons)))
					if (GamePadStates[0].IsButtonDown(b)) pressed |= b;
				GamePadButtons buttons = new GamePadButtons(pressed);
				// Thumbsticks, triggers and D-pad are kept from the current state; only the
				// buttons change.
				GamePadStates[0] = new GamePadState(GamePadStates[0].ThumbSticks, GamePadStates[0].Triggers, buttons, GamePadStates[0].DPad);
			}

			// Events run last, so their tests see the complete frame, including the injected Back.
			TryInputEvents();
		}

		void SimulateGamePadState()
		{
			// Outside GAMEPAD mode, the state passes through UpdateGamePadStateKeyboard, whose
			// body is empty, and the stick caches are recomputed from the history.
			if (ControllerMode != ControllerTypes.GAMEPAD)
			{
				GamePadState state = GamePadStates[0];
				UpdateGamePadStateKeyboard(ref state);
				GamePadStates[0] = state;

				RightThumbStickVal = RightThumbStick();
				LeftThumbStickVal = LeftThumbStick();
			}
		}

		public void SimulateMouseState(bool in_Gameplay, GameTime in_GameTime)
		{
			MouseState state = MouseStates[0];

			// While the debug command UI is open or opening, the pad does not move the cursor, and
			// the real mouse state stands.
			if (DebugCommandUI.state != State.Opened && DebugCommandUI.state != State.Opening)
			{
				UpdateMouseStateGamePad(ref state, in_Gameplay, in_GameTime);
			}

			MouseStates[0] = state;
		}

		public void Render()
		{
			g_Camera2D.BeginHudRender(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp);

			RenderGamePad();
			RenderKeyboard();
			RenderMenu();

			// RenderMouse runs only in MOUSE mode, between the HUD begin and end calls.
			if (ControllerMode == ControllerTypes.MOUSE)
			{
				RenderMouse();
			}

			g_Camera2D.EndRender();
		}

		public Vector2 GetCursorPosition()
		{
			return MouseStates[0].GetPosition();
		}

		/// <summary>
		/// Fresh-press test for a game action: the OR of the down checks of its mapped controls.
		/// Unknown values throw.
		/// </summary>
		public bool IsGameInputPressed(GameInputType in_GameInput)
		{
			switch (in_GameInput)
			{
				case GameInputType.MenuUp:
					if (IsButtonDown(Button.DUP) || IsButtonDown(Button.LTUP) || IsButtonDown(Button.RTUP) || IsKeyDown(Keys.Up))
						return true;
					break;

				case GameInputType.MenuDown:
					if (IsButtonDown(Button.DDOWN) || IsButtonDown(Button.LTDOWN) || IsButtonDown(Button.RTDOWN) || IsKeyDown(Keys.Down))
						return true;
					break;

				case GameInputType.MenuLeft:
					if (IsButtonDown(Button.DLEFT) || IsButtonDown(Button.LTLEFT) || IsButtonDown(Button.RTLEFT) || IsKeyDown(Keys.Left))
						return true;
					break;

				case GameInputType.MenuRight:
					if (IsButtonDown(Button.DRIGHT) || IsButtonDown(Button.LTRIGHT) || IsButtonDown(Button.RTRIGHT) || IsKeyDown(Keys.Right))
						return true;
					break;

				case GameInputType.Accept:
					if (IsButtonDown(Button.A) || IsKeyDown(Keys.Enter) || IsKeyDown(Keys.Space))
						return true;
					break;

				case GameInputType.Cancel:
					if (IsButtonDown(Button.B) || IsKeyDown(Keys.Escape) || IsKeyDown(Keys.Back))
						return true;
					break;
				case GameInputType.Back:
                    if (IsKeyDown(Keys.Back) || IsButtonDown(Button.BACK) || IsButtonDown(Button.B))
					    return true;
					break;
				case GameInputType.Pause:
					// Pause accepts Escape and F10 here. IsGameInputPressedLastFrame accepts
					// Escape but not F10, and IsGameInputHeld accepts neither.
					if (IsButtonDown(Button.START) || IsKeyDown(Keys.P) || IsKeyDown(Keys.Pause) || IsKeyDown(Keys.Escape) || IsKeyDown(Keys.F10))
						return true;
					break;
				case GameInputType.Primary:
					if (IsButtonDown(Button.RT) || IsButtonDown(MouseButton.LEFTMOUSE))
						return true;
					break;

				case GameInputType.Secondary:
					if (IsButtonDown(Button.LT) || IsButtonDown(MouseButton.RIGHTMOUSE))
						return true;
					break;

				case GameInputType.Modifier:
					if (IsButtonDown(Button.LT) || IsKeyDown(Keys.LeftShift) || IsKeyDown(Keys.RightShift))
						return true;
					break;
				case GameInputType.Screenshot:
					if (IsKeyDown(Keys.F12))
						return true;
					break;
				case GameInputType.Melee:
						return IsButtonDown(Button.RTCLICK) || IsKeyDown(Keys.Q);
				case GameInputType.Reload:
						return IsButtonDown(Button.X) || IsKeyDown(Keys.R);
				case GameInputType.Fire:
						// Fire uses the flag cached in Update rather than calling IsButtonDown
						// again.
						return IsLeftMouseDown || IsButtonDown(Button.RT);
				case GameInputType.AimDownSight:
						return IsRightMouseDown || IsButtonDown(Button.LT);
				case GameInputType.PickupItem:
						return IsButtonDown(Button.X) || IsKeyDown(Keys.E);

				default: throw new Exception(in_GameInput + " is unknown menu input");
			}

			return false;
		}

		/// <summary>
		/// Reports whether any control mapped to the action was pressed in the previous state,
		/// using the held-last-frame checks.
		/// </summary>
		public bool IsGameInputPressedLastFrame(GameInputType in_GameInput)
		{
			switch (in_GameInput)
			{
				case GameInputType.MenuUp:
					if (IsButtonHeldLastFrame(Button.DUP) || IsButtonHeldLastFrame(Button.LTUP) || IsButtonHeldLastFrame(Button.RTUP) || IsKeyHeldLastFrame(Keys.Up))
						return true;
					break;

				case GameInputType.MenuDown:
					if (IsButtonHeldLastFrame(Button.DDOWN) || IsButtonHeldLastFrame(Button.LTDOWN) || IsButtonHeldLastFrame(Button.RTDOWN) || IsKeyHeldLastFrame(Keys.Down))
						return true;
					break;

				case GameInputType.MenuLeft:
					if (IsButtonHeldLastFrame(Button.DLEFT) || IsButtonHeldLastFrame(Button.LTLEFT) || IsButtonHeldLastFrame(Button.RTLEFT) || IsKeyHeldLastFrame(Keys.Left))
						return true;
					break;

				case GameInputType.MenuRight:
					if (IsButtonHeldLastFrame(Button.DRIGHT) || IsButtonHeldLastFrame(Button.LTRIGHT) || IsButtonHeldLastFrame(Button.RTRIGHT) || IsKeyHeldLastFrame(Keys.Right))
						return true;
					break;

				case GameInputType.Accept:
					if (IsButtonHeldLastFrame(Button.A) || IsKeyHeldLastFrame(Keys.Enter) || IsKeyHeldLastFrame(Keys.Space))
						return true;
					break;

				case GameInputType.Cancel:
					if (IsButtonHeldLastFrame(Button.B) || IsKeyHeldLastFrame(Keys.Escape) || IsKeyHeldLastFrame(Keys.Back))
						return true;
					break;
				case GameInputType.Back:
					// Back here checks the keyboard key and the pad Back button, but not B.
					if (IsKeyHeldLastFrame(Keys.Back) || IsButtonHeldLastFrame(Button.BACK))
						return true;
					break;
				case GameInputType.Pause:
					if (IsButtonHeldLastFrame(Button.START) || IsKeyHeldLastFrame(Keys.P) || IsKeyHeldLastFrame(Keys.Pause) || IsKeyHeldLastFrame(Keys.Escape))
						return true;
					break;
				case GameInputType.Primary:
					if (IsButtonHeldLastFrame(Button.RT) || IsButtonHeldLastFrame(MouseButton.LEFTMOUSE))
						return true;
					break;

				case GameInputType.Secondary:
					if (IsButtonHeldLastFrame(Button.LT) || IsButtonHeldLastFrame(MouseButton.RIGHTMOUSE))
						return true;
					break;
				case GameInputType.Modifier:
					if (IsButtonHeldLastFrame(Button.LT) || IsKeyHeldLastFrame(Keys.LeftShift) || IsKeyHeldLastFrame(Keys.RightShift))
						return true;
					break;
				case GameInputType.Screenshot:
					if (IsKeyHeldLastFrame(Keys.F12))
						return true;
					break;
				case GameInputType.Melee:
						return IsButtonHeldLastFrame(Button.RTCLICK) || IsKeyHeldLastFrame(Keys.Q);
				case GameInputType.Reload:
						return IsButtonHeldLastFrame(Button.X) || IsKeyHeldLastFrame(Keys.R);
				case GameInputType.Fire:
						return IsButtonHeldLastFrame(MouseButton.LEFTMOUSE) || IsButtonHeldLastFrame(Button.RT);
				case GameInputType.AimDownSight:
						return IsButtonHeldLastFrame(MouseButton.RIGHTMOUSE) || IsButtonHeldLastFrame(Button.LT);
				case GameInputType.PickupItem:
						return IsButtonHeldLastFrame(Button.X) || IsKeyHeldLastFrame(Keys.E);

				default: throw new Exception(in_GameInput + " is unknown menu input");
			}

			return false;
		}

		/// <summary>
		/// Held form: a mapped control must be pressed in both this and the previous state.
		/// </summary>
		public bool IsGameInputHeld(GameInputType in_GameInput)
		{
			switch (in_GameInput)
			{
				case GameInputType.MenuUp:
					if (IsButtonHeld(Button.DUP) || IsButtonHeld(Button.LTUP) || IsButtonHeld(Button.RTUP) || IsKeyHeld(Keys.Up))
						return true;
					break;

				case GameInputType.MenuDown:
					if (IsButtonHeld(Button.DDOWN) || IsButtonHeld(Button.LTDOWN) || IsButtonHeld(Button.RTDOWN) || IsKeyHeld(Keys.Down))
						return true;
					break;

				case GameInputType.MenuLeft:
					if (IsButtonHeld(Button.DLEFT) || IsButtonHeld(Button.LTLEFT) || IsButtonHeld(Button.RTLEFT) || IsKeyHeld(Keys.Left))
						return true;
					break;

				case GameInputType.MenuRight:
					if (IsButtonHeld(Button.DRIGHT) || IsButtonHeld(Button.LTRIGHT) || IsButtonHeld(Button.RTRIGHT) || IsKeyHeld(Keys.Right))
						return true;
					break;

				case GameInputType.Accept:
					if (IsButtonHeld(Button.A) || IsKeyHeld(Keys.Enter) || IsKeyHeld(Keys.Space))
						return true;
					break;

				case GameInputType.Cancel:
					if (IsButtonHeld(Button.B) || IsKeyHeld(Keys.Escape) || IsKeyHeld(Keys.Back))
						return true;
					break;
				case GameInputType.Back:
					if (IsKeyHeld(Keys.Back) || IsButtonHeld(Button.BACK) || IsButtonHeld(Button.B))
						return true;
					break;
				case GameInputType.Pause:
					if (IsButtonHeld(Button.START) || IsKeyHeld(Keys.P) || IsKeyHeld(Keys.Pause))
						return true;
					break;

				case GameInputType.Primary:
					if (IsButtonHeld(Button.RT) || IsButtonHeld(MouseButton.LEFTMOUSE))
						return true;
					break;

				case GameInputType.Secondary:
					if (IsButtonHeld(Button.LT) || IsButtonHeld(MouseButton.RIGHTMOUSE))
						return true;
					break;
				case GameInputType.Modifier:
					if (IsButtonHeld(Button.LT) || IsKeyHeld(Keys.LeftShift) || IsKeyHeld(Keys.RightShift))
						return true;
					break;
				case GameInputType.Screenshot:
					if (IsKeyHeld(Keys.F12))
						return true;
					break;
				case GameInputType.Melee:
						return IsButtonHeld(Button.RTCLICK) || IsKeyHeld(Keys.Q);
				case GameInputType.Reload:
						return IsButtonHeld(Button.X) || IsKeyHeld(Keys.R);
				case GameInputType.Fire:
						return IsLeftMouseHeld || IsButtonHeld(Button.RT);
				case GameInputType.AimDownSight:
						return IsRightMouseHeld || IsButtonHeld(Button.LT);
				case GameInputType.PickupItem:
						return IsButtonHeld(Button.X) || IsKeyHeld(Keys.E);

				default: throw new Exception(in_GameInput + " is unknown menu input");
			}

			return false;
		}

	    /// <summary>
	    /// True when either Shift key is held, or the left trigger stays past 0.15 across two
	    /// frames.
	    /// </summary>
	    public bool IsShiftDown()
	    {
	        return IsButtonHeld(Button.LT) || IsKeyHeld(Keys.LeftShift) || IsKeyHeld(Keys.RightShift);
	    }
	}
}

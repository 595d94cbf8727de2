// Stand-in of the Unity engine: input (keys, buttons, axes, mouse, touches) reading a state that the host sets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		RightCommand = 309, LeftCommand = 310,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	// A pressed state with the frames in which it last went down and up, for the *Down/*Up queries.
	internal sealed class PressState
	{
		public bool held;
		public int downFrame = -1, upFrame = -1;

		public void Set(bool on)
		{
			if (on == held) return;
			held = on;
			if (on) downFrame = Input.frame; else upFrame = Input.frame;
		}

		public bool down => downFrame == Input.frame;
		public bool up => upFrame == Input.frame;
	}

	// Host side: Set… calls change the state; EndFrame (called by the player loop after each frame) ends the one-frame Down/Up flags.
	public static class Input
	{
		internal static int frame;
		static readonly Dictionary<KeyCode, PressState> keys = new Dictionary<KeyCode, PressState>();
		static readonly Dictionary<string, PressState> buttons = new Dictionary<string, PressState>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static string[] joystickNames = new string[0];
		static Touch[] touchList = new Touch[0];
		static Vector3 mouse;

		public static void SetKey(KeyCode key, bool down) => State(keys, key).Set(down);
		public static void SetButton(string buttonName, bool down) => State(buttons, buttonName).Set(down);
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;
		public static void SetJoystickNames(params string[] names) => joystickNames = names ?? new string[0];
		public static void SetTouches(params Touch[] touches) => touchList = touches ?? new Touch[0];
		public static void SetMouse(Vector3 position) => mouse = position;
		public static void SetMouse(Vector3 position, int button, bool down) { mouse = position; SetKey(KeyCode.Mouse0 + button, down); }
		public static void EndFrame() => frame++;

		// Clears every key, button, axis, touch, the mouse and the current gamepad (for hosts and tests starting afresh).
		public static void Reset()
		{
			keys.Clear(); buttons.Clear(); axes.Clear();
			joystickNames = new string[0]; touchList = new Touch[0]; mouse = Vector3.zero;
			UnityEngine.InputSystem.Gamepad.current = null;
		}

		public static bool GetKey(KeyCode key) => Peek(keys, key)?.held ?? false;
		public static bool GetKeyDown(KeyCode key) => Peek(keys, key)?.down ?? false;
		public static bool GetKeyUp(KeyCode key) => Peek(keys, key)?.up ?? false;
		public static bool GetKey(string name) => GetKey(KeyFromName(name));
		public static bool GetKeyDown(string name) => GetKeyDown(KeyFromName(name));
		public static bool GetKeyUp(string name) => GetKeyUp(KeyFromName(name));

		/// <summary>
		/// A button name that was never set reads as not held here, while Unity throws for a button
		/// that is not set up. The same holds for GetButtonDown and GetButtonUp.
		/// </summary>
		public static bool GetButton(string buttonName) => Peek(buttons, buttonName)?.held ?? false;
		public static bool GetButtonDown(string buttonName) => Peek(buttons, buttonName)?.down ?? false;
		public static bool GetButtonUp(string buttonName) => Peek(buttons, buttonName)?.up ?? false;

		/// <summary>
		/// An axis name that was never set reads as 0 here, while Unity throws an ArgumentException
		/// for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
		/// <summary>
		/// This gives the same value as GetAxis, because GetAxis here applies no sensitivity or
		/// gravity smoothing of the kind Unity applies to key-driven axes.
		/// </summary>
		public static float GetAxisRaw(string axisName) => GetAxis(axisName);

		public static bool anyKey => Any(s => s.held);
		public static bool anyKeyDown => Any(s => s.down);

		public static Vector3 mousePosition => mouse;
		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

		public static int touchCount => touchList.Length;
		public static Touch[] touches => (Touch[])touchList.Clone();
		public static Touch GetTouch(int index) => touchList[index];

		public static string[] GetJoystickNames() => (string[])joystickNames.Clone();

		static bool Any(Func<PressState, bool> test)
		{
			foreach (PressState s in keys.Values) if (test(s)) return true;
			foreach (PressState s in buttons.Values) if (test(s)) return true;
			return false;
		}

		static PressState State<T>(Dictionary<T, PressState> map, T id)
		{
			if (!map.TryGetValue(id, out PressState s)) map[id] = s = new PressState();
			return s;
		}

		static PressState Peek<T>(Dictionary<T, PressState> map, T id) => id != null && map.TryGetValue(id, out PressState s) ? s : null;

		// Unity's key names ("a", "left", "space", "left cmd", "mouse 0"...); an unknown name throws, as in Unity.
		static KeyCode KeyFromName(string name)
		{
			string n = (name ?? "").ToLowerInvariant();
			if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z') return KeyCode.A + (n[0] - 'a');
			if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
			switch (n)
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "space": return KeyCode.Space;
				case "return": return KeyCode.Return;
				case "escape": return KeyCode.Escape;
				case "backspace": return KeyCode.Backspace;
				case "tab": return KeyCode.Tab;
				case "delete": return KeyCode.Delete;
				case "left shift": return KeyCode.LeftShift;
				case "right shift": return KeyCode.RightShift;
				case "left ctrl": return KeyCode.LeftControl;
				case "right ctrl": return KeyCode.RightControl;
				case "left alt": return KeyCode.LeftAlt;
				case "right alt": return KeyCode.RightAlt;
				case "left cmd": return KeyCode.LeftCommand;
				case "right cmd": return KeyCode.RightCommand;
				case "mouse 0": return KeyCode.Mouse0;
				case "mouse 1": return KeyCode.Mouse1;
				case "mouse 2": return KeyCode.Mouse2;
			}
			// Names outside this set, such as "f1" or "enter", throw here even though Unity
			// accepts them.
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}
	}
}

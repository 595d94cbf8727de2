// Stand-in of the Unity Input System package: gamepads, devices and actions reading a state that the host sets.
using System;

namespace UnityEngine.InputSystem
{
	public enum InputDeviceChange { Added, Removed, Disconnected, Reconnected, Enabled, Disabled, UsageChanged, ConfigurationChanged }

	public class InputDevice
	{
		public string name { get; set; }
	}

	public static class InputSystem
	{
		public static event Action<InputDevice, InputDeviceChange> onDeviceChange;

		// Host side: a gamepad added becomes Gamepad.current; listeners hear of it.
		public static void AddDevice(InputDevice device)
		{
			if (device is Gamepad pad) Gamepad.current = pad;
			onDeviceChange?.Invoke(device, InputDeviceChange.Added);
		}

		public static void RemoveDevice(InputDevice device)
		{
			if (Gamepad.current == device) Gamepad.current = null;
			onDeviceChange?.Invoke(device, InputDeviceChange.Removed);
		}
	}
}

namespace UnityEngine.InputSystem.Controls
{
	// A button or trigger: value 0..1, pressed from 0.5; the host sets it with Set or Press.
	public class ButtonControl
	{
		float value;
		int downFrame = -1, upFrame = -1;

		public bool isPressed => value >= 0.5f;
		public bool wasPressedThisFrame => downFrame == UnityEngine.Input.frame;
		public bool wasReleasedThisFrame => upFrame == UnityEngine.Input.frame;
		public float ReadValue() => value;

		public void Set(float value)
		{
			bool was = isPressed;
			this.value = value;
			if (isPressed && !was) downFrame = UnityEngine.Input.frame;
			if (!isPressed && was) upFrame = UnityEngine.Input.frame;
		}

		public void Press(bool pressed) => Set(pressed ? 1f : 0f);
	}

	public class StickControl
	{
		Vector2 value;
		/// <summary>
		/// The value comes back exactly as Set stored it, while Unity's gamepad sticks pass it
		/// through a dead-zone processor first.
		/// </summary>
		public Vector2 ReadValue() => value;
		public void Set(Vector2 value) => this.value = value;
	}

	public class DpadControl
	{
		public ButtonControl up { get; } = new ButtonControl();
		public ButtonControl down { get; } = new ButtonControl();
		public ButtonControl left { get; } = new ButtonControl();
		public ButtonControl right { get; } = new ButtonControl();
	}
}

namespace UnityEngine.InputSystem
{
	using UnityEngine.InputSystem.Controls;

	public class Gamepad : InputDevice
	{
		public static Gamepad current { get; set; }

		public DpadControl dpad { get; } = new DpadControl();
		public ButtonControl buttonSouth { get; } = new ButtonControl();
		public ButtonControl buttonEast { get; } = new ButtonControl();
		public ButtonControl buttonWest { get; } = new ButtonControl();
		public ButtonControl buttonNorth { get; } = new ButtonControl();
		public ButtonControl leftShoulder { get; } = new ButtonControl();
		public ButtonControl rightShoulder { get; } = new ButtonControl();
		public ButtonControl leftTrigger { get; } = new ButtonControl();
		public ButtonControl rightTrigger { get; } = new ButtonControl();
		public ButtonControl startButton { get; } = new ButtonControl();
		public ButtonControl selectButton { get; } = new ButtonControl();
		public StickControl leftStick { get; } = new StickControl();
		public StickControl rightStick { get; } = new StickControl();
	}

	// An action's value is set by the host (Press / SetValue); while disabled it reads as default.
	public class InputAction
	{
		object value;
		int downFrame = -1;

		public InputAction(string name = null) { this.name = name; }

		public string name { get; }
		public bool enabled { get; private set; }
		public void Enable() => enabled = true;
		public void Disable() => enabled = false;

		public bool triggered => enabled && downFrame == UnityEngine.Input.frame;
		public bool IsPressed() => enabled && Magnitude() >= 0.5f;
		public bool WasPressedThisFrame() => triggered;

		/// <summary>
		/// A stored value of another type reads as default(T) here, while the Input System throws
		/// an InvalidOperationException when the requested type does not match.
		/// </summary>
		public T ReadValue<T>() where T : struct => enabled && value is T v ? v : default(T);

		public void SetValue<T>(T newValue) where T : struct
		{
			bool was = Magnitude() >= 0.5f;
			value = newValue;
			if (!was && Magnitude() >= 0.5f) downFrame = UnityEngine.Input.frame;
		}

		public void Press(bool pressed) => SetValue(pressed ? 1f : 0f);

		float Magnitude()
		{
			switch (value)
			{
				case float f: return Math.Abs(f);
				case bool b: return b ? 1f : 0f;
				case Vector2 v2: return v2.magnitude;
				case Vector3 v3: return v3.magnitude;
				default: return 0f;
			}
		}
	}

	public class InputActionReference : ScriptableObject
	{
		public InputAction action { get; private set; }
		public void Set(InputAction action) => this.action = action;

		public static InputActionReference Create(InputAction action)
		{
			InputActionReference reference = CreateInstance<InputActionReference>();
			reference.Set(action);
			return reference;
		}
	}
}

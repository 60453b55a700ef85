// Stand-in for the InControl asset's InputManager and InputDevice: one gamepad, the active device,
// with the controls the scripts read. The host sets their values (see OneAxisInputControl).
using System.Reflection;
using UnityEngine;

namespace InControl
{
	public class InputDevice
	{
		public readonly OneAxisInputControl LeftStickX = new OneAxisInputControl();
		public readonly OneAxisInputControl LeftStickY = new OneAxisInputControl();
		public readonly InputControl RightStickButton = new InputControl();
		public readonly InputControl DPadUp = new InputControl();
		public readonly InputControl DPadDown = new InputControl();
		public readonly InputControl DPadLeft = new InputControl();
		public readonly InputControl DPadRight = new InputControl();
		public readonly InputControl Action1 = new InputControl();
		public readonly InputControl Action2 = new InputControl();
		public readonly InputControl Action3 = new InputControl();
		public readonly InputControl Action4 = new InputControl();
		public readonly InputControl LeftBumper = new InputControl();
		public readonly InputControl RightTrigger = new InputControl();
		public readonly InputControl Command = new InputControl();

		public bool CommandWasPressed
		{
			get { return Command.WasPressed; }
		}

		// How hard the gamepad's motors run (0 still, 1 full), as the game last set it.
		public float VibrationIntensity { get; private set; }

		public void Vibrate(float intensity)
		{
			VibrationIntensity = intensity;
		}

		// Back to rest: every control at 0 with no history.
		internal void Clear()
		{
			VibrationIntensity = 0f;
			foreach (FieldInfo f in typeof(InputDevice).GetFields())
				((OneAxisInputControl)f.GetValue(this)).Clear();
		}
	}

	public static class InputManager
	{
		static readonly InputDevice device = new InputDevice();

		static InputManager()
		{
			EngineHost.AddResetHook(device.Clear);
		}

		public static InputDevice ActiveDevice
		{
			get { return device; }
		}
	}
}

// Stand-in for the Oculus SDK's OVRInput: the Touch controllers' buttons, touches, triggers,
// thumbsticks, poses and vibration. Nothing is read from a device: the host sets the raw state and
// the scripts read it. A button set between frames shows from the next frame on; GetDown/GetUp are
// true only in the frame the change shows (computed on read from the frame counter, so frames in
// which nobody reads cost nothing). Triggers, sticks and poses read back as soon as they are set.
// The host's part: SetConnectedControllers, SetButton, SetTouch, SetAxis1D, SetAxis2D,
// SetControllerPose, GetVibrationAmplitude. For example
//   OVRInput.SetConnectedControllers(OVRInput.Controller.Touch);
//   OVRInput.SetButton(OVRInput.RawButton.Start, true);   // next frame: GetDown(Button.Start)
//   OVRInput.SetAxis2D(OVRInput.RawAxis2D.RThumbstick, new Vector2(0.5f, 0f));
using System.Collections.Generic;
using UnityEngine;

public static class OVRInput
{
	// Active stands for every connected controller.
	[System.Flags]
	public enum Controller
	{
		None = 0,
		LTouch = 1,
		RTouch = 2,
		Touch = LTouch | RTouch,
		Active = 0x40000000
	}

	// Virtual buttons, each read from the raw button of the same name.
	public enum Button
	{
		Start,
		DpadLeft,
		DpadRight
	}

	public enum RawButton
	{
		A,
		B,
		X,
		Y,
		Start,
		DpadLeft,
		DpadRight
	}

	public enum RawTouch
	{
		A,
		B,
		X,
		Y,
		LIndexTrigger,
		LThumbRest,
		LThumbstick,
		LTouchpad,
		RIndexTrigger,
		RThumbRest,
		RThumbstick,
		RTouchpad
	}

	// With both Touch controllers read together the primary stick is the left one and the secondary
	// the right; a single controller has only a primary stick.
	public enum Axis2D
	{
		PrimaryThumbstick,
		SecondaryThumbstick
	}

	public enum RawAxis1D
	{
		LIndexTrigger,
		LHandTrigger,
		RIndexTrigger,
		RHandTrigger
	}

	public enum RawAxis2D
	{
		LThumbstick,
		RThumbstick
	}

	sealed class Held
	{
		internal bool value;
		internal bool before;
		internal int since;

		internal bool At(int frame)
		{
			return frame >= since ? value : before;
		}
	}

	static readonly Dictionary<string, Held> held = new Dictionary<string, Held>();
	static readonly Dictionary<string, float> axes1D = new Dictionary<string, float>();
	static readonly Dictionary<string, Vector2> axes2D = new Dictionary<string, Vector2>();
	static readonly Dictionary<Controller, Vector3> positions = new Dictionary<Controller, Vector3>();
	static readonly Dictionary<Controller, Quaternion> rotations = new Dictionary<Controller, Quaternion>();
	static readonly Dictionary<Controller, float> vibration = new Dictionary<Controller, float>();
	static Controller connected;

	static OVRInput()
	{
		EngineHost.AddResetHook(() =>
		{
			held.Clear();
			axes1D.Clear();
			axes2D.Clear();
			positions.Clear();
			rotations.Clear();
			vibration.Clear();
			connected = Controller.None;
		});
	}

	// ------------------------------------------------------------------
	// The host's part

	// Which controllers are connected (none until the host says so); Active reads all of them.
	public static void SetConnectedControllers(Controller controllers)
	{
		connected = controllers & Controller.Touch;
	}

	public static void SetButton(RawButton button, bool down)
	{
		SetHeld("b:" + button, down);
	}

	public static void SetTouch(RawTouch touch, bool touching)
	{
		SetHeld("t:" + touch, touching);
	}

	public static void SetAxis1D(RawAxis1D axis, float value)
	{
		axes1D[axis.ToString()] = value;
	}

	public static void SetAxis2D(RawAxis2D axis, Vector2 value)
	{
		axes2D[axis.ToString()] = value;
	}

	// The controller's pose in the tracking space (LTouch or RTouch).
	public static void SetControllerPose(Controller controller, Vector3 localPosition, Quaternion localRotation)
	{
		positions[controller] = localPosition;
		rotations[controller] = localRotation;
	}

	// The amplitude of the last SetControllerVibration on the controller (0 when none).
	public static float GetVibrationAmplitude(Controller controller)
	{
		float amplitude;
		return vibration.TryGetValue(controller, out amplitude) ? amplitude : 0f;
	}

	static void SetHeld(string id, bool value)
	{
		Held h;
		if (!held.TryGetValue(id, out h))
			held[id] = h = new Held { since = int.MinValue };
		h.before = h.At(Time.frameCount);
		h.value = value;
		h.since = Time.frameCount + 1;
	}

	// ------------------------------------------------------------------
	// What the scripts call

	public static bool Get(Button button, Controller controller = Controller.Active)
	{
		return Read("b:" + button, button.ToString(), controller, 0);
	}

	public static bool GetDown(Button button, Controller controller = Controller.Active)
	{
		return Read("b:" + button, button.ToString(), controller, 1);
	}

	public static bool GetUp(Button button, Controller controller = Controller.Active)
	{
		return Read("b:" + button, button.ToString(), controller, -1);
	}

	public static bool GetDown(RawButton button, Controller controller = Controller.Active)
	{
		return Read("b:" + button, button.ToString(), controller, 1);
	}

	public static bool Get(RawTouch touch, Controller controller = Controller.Active)
	{
		return Read("t:" + touch, touch.ToString(), controller, 0);
	}

	public static float Get(RawAxis1D axis, Controller controller = Controller.Active)
	{
		float value;
		return Reaches(axis.ToString(), controller) && axes1D.TryGetValue(axis.ToString(), out value) ? value : 0f;
	}

	public static Vector2 Get(RawAxis2D axis, Controller controller = Controller.Active)
	{
		Vector2 value;
		return Reaches(axis.ToString(), controller) && axes2D.TryGetValue(axis.ToString(), out value) ? value : Vector2.zero;
	}

	public static Vector2 Get(Axis2D axis, Controller controller = Controller.Active)
	{
		Controller c = Resolve(controller);
		if (axis == Axis2D.SecondaryThumbstick)
			return c == Controller.Touch ? Get(RawAxis2D.RThumbstick, c) : Vector2.zero;
		return Get((c & Controller.LTouch) != 0 ? RawAxis2D.LThumbstick : RawAxis2D.RThumbstick, c);
	}

	public static Vector3 GetLocalControllerPosition(Controller controller)
	{
		Vector3 p;
		return positions.TryGetValue(controller, out p) ? p : Vector3.zero;
	}

	public static Quaternion GetLocalControllerRotation(Controller controller)
	{
		Quaternion q;
		return rotations.TryGetValue(controller, out q) ? q : Quaternion.identity;
	}

	// The vibration runs until changed; an amplitude of 0 stops it.
	public static void SetControllerVibration(float frequency, float amplitude, Controller controller)
	{
		foreach (Controller c in new[] { Controller.LTouch, Controller.RTouch })
			if ((Resolve(controller) & c) != 0)
				vibration[c] = amplitude;
	}

	// edge: 0 held now, 1 pressed this frame, -1 released this frame.
	static bool Read(string id, string rawName, Controller controller, int edge)
	{
		Held h;
		if (!Reaches(rawName, controller) || !held.TryGetValue(id, out h))
			return false;
		int frame = Time.frameCount;
		bool now = h.At(frame);
		if (edge == 0)
			return now;
		bool last = h.At(frame - 1);
		return edge > 0 ? now && !last : !now && last;
	}

	static Controller Resolve(Controller controller)
	{
		return (controller == Controller.Active ? connected : controller) & connected;
	}

	// Whether the controller that carries a raw input (by its name) is among those read. The d-pad
	// belongs to whichever controller is read.
	static bool Reaches(string rawName, Controller controller)
	{
		Controller hand = Controller.Touch;
		if (rawName == "A" || rawName == "B" || rawName[0] == 'R')
			hand = Controller.RTouch;
		else if (rawName == "X" || rawName == "Y" || rawName == "Start" || rawName[0] == 'L')
			hand = Controller.LTouch;
		return (hand & Resolve(controller)) != 0;
	}
}

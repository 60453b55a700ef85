using InControl;
using UnityEngine;

/// <summary>
/// The left stick stirred back and forth at a head: IsWiggling while the stick keeps swinging
/// from one side to the other, and X and Y follow the stick (-1..1) while it does, so the head
/// wobbles with it (GnogFacing) while the cursor holds still (CursorControls). Ordinary steering,
/// with swings further apart than swingWindow, is no wiggle.
/// </summary>
public class GnogJoystickWiggle : MonoBehaviour
{
	[SerializeField]
	private bool allowWiggle = true;
	[SerializeField]
	private float swingThreshold = 0.5f;	// the stick past this on a side counts as being there
	[SerializeField]
	private int swingsToWiggle = 2;			// swings, each to the side opposite the last, that start a wiggle
	[SerializeField]
	private float swingWindow = 0.5f;		// most seconds between swings; a wiggle ends this long after its last

	private int lastSideX;
	private int lastSideY;
	private int swings;
	private float lastSwingTime;

	public float X { get; private set; }
	public float Y { get; private set; }
	public bool IsWiggling { get; private set; }

	public bool AllowWiggle
	{
		get { return allowWiggle; }
		set { allowWiggle = value; }
	}

	// true when the stick reached a side other than the last side it reached
	private bool Swung(float value, ref int lastSide)
	{
		int side = (swingThreshold < value) ? 1 : ((-swingThreshold > value) ? -1 : 0);
		if (0 == side || side == lastSide)
		{
			return false;
		}
		bool swung = 0 != lastSide;
		lastSide = side;
		return swung;
	}

	void Update()
	{
		float x = InputManager.ActiveDevice.LeftStickX.Value;
		float y = InputManager.ActiveDevice.LeftStickY.Value;

		bool swung = Swung(x, ref lastSideX) | Swung(y, ref lastSideY);
		if (Time.time - lastSwingTime > swingWindow)
		{
			swings = 0;
		}
		if (swung)
		{
			swings++;
			lastSwingTime = Time.time;
		}

		IsWiggling = allowWiggle && swings >= swingsToWiggle;
		X = IsWiggling ? x : 0f;
		Y = IsWiggling ? y : 0f;
	}
}

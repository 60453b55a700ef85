// Stand-in for the TouchKit asset: gesture recognisers (tap, long press, swipe) fed once a frame
// with the engine's touches, or with the left mouse button as one touch when there are none. A
// hidden GameObject "TouchKit", made on the first addGestureRecognizer and kept across scene loads,
// drives them from its Update. The host moves fingers with EngineHost.SetTouches (a Began touch,
// then Moved or Stationary ones, then an Ended one) or with SetMouse and SetMouseButton(0, ...).
using System.Collections.Generic;
using UnityEngine;

public class TouchKit : MonoBehaviour
{
	static readonly List<TKAbstractGestureRecognizer> recognizers = new List<TKAbstractGestureRecognizer>();
	static TouchKit instance;
	// The finger id given to the mouse when it stands in for a touch.
	const int MouseFinger = -1;

	static TouchKit()
	{
		EngineHost.AddResetHook(() => { recognizers.Clear(); instance = null; });
	}

	public static void addGestureRecognizer(TKAbstractGestureRecognizer recognizer)
	{
		if (instance == null)
		{
			GameObject go = new GameObject("TouchKit");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<TouchKit>();
		}
		if (!recognizers.Contains(recognizer))
			recognizers.Add(recognizer);
	}

	public static void removeGestureRecognizer(TKAbstractGestureRecognizer recognizer)
	{
		recognizers.Remove(recognizer);
		recognizer.Forget();
	}

	void Update()
	{
		List<Touch> touches = new List<Touch>();
		for (int i = 0; i < Input.touchCount; i++)
			touches.Add(Input.GetTouch(i));
		if (touches.Count == 0 && (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)))
		{
			Touch t = new Touch();
			t.fingerId = MouseFinger;
			t.position = Input.mousePosition;
			t.phase = Input.GetMouseButtonDown(0) ? TouchPhase.Began : Input.GetMouseButtonUp(0) ? TouchPhase.Ended : TouchPhase.Moved;
			touches.Add(t);
		}
		foreach (TKAbstractGestureRecognizer r in recognizers.ToArray())
			r.Process(touches);
	}
}

// What every recogniser shares: it follows one finger from when it comes down until it lifts or
// the gesture fails. Distances are in pixels, times in unscaled seconds.
public abstract class TKAbstractGestureRecognizer
{
	int finger;
	bool tracking;
	protected Vector2 startPosition;
	protected Vector2 position;
	protected float startTime;

	// About a fingertip: the movement a tap or a long press allows, a twentieth of the screen.
	protected static float SmallMove
	{
		get { return Screen.height / 20f; }
	}

	protected float Elapsed
	{
		get { return Time.unscaledTime - startTime; }
	}

	// Where the followed finger is, or was when the gesture was recognised.
	public Vector2 touchLocation()
	{
		return position;
	}

	internal void Forget()
	{
		tracking = false;
	}

	internal void Process(List<Touch> touches)
	{
		foreach (Touch t in touches)
		{
			if (!tracking)
			{
				if (t.phase != TouchPhase.Began)
					continue;
				tracking = true;
				finger = t.fingerId;
				startPosition = position = t.position;
				startTime = Time.unscaledTime;
				return;
			}
			if (t.fingerId != finger)
				continue;
			position = t.position;
			if (t.phase == TouchPhase.Ended)
				Lifted();
			tracking = t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled && Held();
			return;
		}
		// The followed finger is gone without lifting: the gesture is dropped.
		tracking = false;
	}

	// While the finger is down: whether to keep following it.
	protected abstract bool Held();

	// When the finger lifts.
	protected virtual void Lifted()
	{
	}
}

// A finger put down and lifted again quickly, without moving far.
public class TKTapRecognizer : TKAbstractGestureRecognizer
{
	const float MaxDuration = 0.5f;

	public event System.Action<TKTapRecognizer> gestureRecognizedEvent;

	protected override bool Held()
	{
		return Elapsed <= MaxDuration && (position - startPosition).magnitude <= SmallMove;
	}

	protected override void Lifted()
	{
		if (Held() && gestureRecognizedEvent != null)
			gestureRecognizedEvent(this);
	}
}

// A finger held still for at least minimumPressDuration; recognised once while still down.
public class TKLongPressRecognizer : TKAbstractGestureRecognizer
{
	public float minimumPressDuration = 0.5f;

	public event System.Action<TKLongPressRecognizer> gestureRecognizedEvent;

	protected override bool Held()
	{
		if ((position - startPosition).magnitude > SmallMove)
			return false;
		if (Elapsed < minimumPressDuration)
			return true;
		if (gestureRecognizedEvent != null)
			gestureRecognizedEvent(this);
		return false;
	}
}

[System.Flags]
public enum TKSwipeDirection
{
	Left = 1,
	Right = 2,
	Up = 4,
	Down = 8,
	Horizontal = Left | Right,
	Vertical = Up | Down,
	All = Horizontal | Vertical
}

// A finger moved a tenth of the screen's height within half a second; the direction is the main
// axis of the movement, and only the directions asked for count.
public class TKSwipeRecognizer : TKAbstractGestureRecognizer
{
	const float MaxDuration = 0.5f;
	readonly TKSwipeDirection allowed;

	public TKSwipeRecognizer(TKSwipeDirection direction)
	{
		allowed = direction;
	}

	public TKSwipeDirection completedSwipeDirection { get; private set; }

	public event System.Action<TKSwipeRecognizer> gestureRecognizedEvent;

	// A movement finished by the lift itself still counts.
	protected override void Lifted()
	{
		Held();
	}

	protected override bool Held()
	{
		if (Elapsed > MaxDuration)
			return false;
		Vector2 move = position - startPosition;
		if (move.magnitude < Screen.height / 10f)
			return true;
		TKSwipeDirection dir = Mathf.Abs(move.x) >= Mathf.Abs(move.y) ? (move.x < 0f ? TKSwipeDirection.Left : TKSwipeDirection.Right) : (move.y < 0f ? TKSwipeDirection.Down : TKSwipeDirection.Up);
		if ((dir & allowed) != 0)
		{
			completedSwipeDirection = dir;
			if (gestureRecognizedEvent != null)
				gestureRecognizedEvent(this);
		}
		return false;
	}
}

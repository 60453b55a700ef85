// Stand-in for the iTween asset: each tween is an iTween component added to its target that runs
// over frames with Time.deltaTime (delay, easing, islocal), then calls "oncomplete" by name and
// removes itself. Hash keys it does not know are ignored. Shakes and punches follow their own
// decay, not the ease.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce,
		easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic,
		easeInOutElastic, punch
	}

	enum Kind { MoveTo, MoveBy, ScaleTo, RotateBy, PunchScale, ShakePosition, ValueTo }

	Kind kind;
	Hashtable args;
	EaseType easeType = EaseType.easeOutExpo;
	float time = 1f, delay, elapsed, prevEase;
	bool isLocal, running;
	// The start value and the end (To) or the amount (By, punch, shake).
	Vector3 start, end;

	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0)
			Debug.LogError("iTween.Hash needs key and value pairs.");
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.MoveTo, args); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, Kind.MoveBy, args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.ScaleTo, args); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, Kind.RotateBy, args); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, Kind.PunchScale, args); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, Kind.ShakePosition, args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.ValueTo, args); }

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		if (args.Contains("time"))
			t.time = t.Number("time");
		if (args.Contains("delay"))
			t.delay = t.Number("delay");
		if (args.Contains("islocal"))
			t.isLocal = (bool)args["islocal"];
		object e = args["easetype"];
		if (e is string)
			t.easeType = (EaseType)System.Enum.Parse(typeof(EaseType), (string)e, true);
		else if (e != null)
			t.easeType = (EaseType)e;
	}

	float Number(string key)
	{
		return System.Convert.ToSingle(args[key]);
	}

	// The vector under key, else v with any of "x", "y", "z" given put in its place.
	Vector3 Vec(string key, Vector3 v)
	{
		if (args.Contains(key))
			return (Vector3)args[key];
		if (args.Contains("x"))
			v.x = Number("x");
		if (args.Contains("y"))
			v.y = Number("y");
		if (args.Contains("z"))
			v.z = Number("z");
		return v;
	}

	Vector3 Position
	{
		get { return isLocal ? transform.localPosition : transform.position; }
		set
		{
			if (isLocal)
				transform.localPosition = value;
			else
				transform.position = value;
		}
	}

	void Begin()
	{
		switch (kind)
		{
			case Kind.MoveTo: start = Position; end = Vec("position", start); break;
			case Kind.MoveBy: end = Vec("amount", Vector3.zero); break;
			case Kind.ScaleTo: start = transform.localScale; end = Vec("scale", start); break;
			case Kind.RotateBy: end = Vec("amount", Vector3.zero) * 360f; break;
			case Kind.PunchScale: start = transform.localScale; end = Vec("amount", Vector3.zero); break;
			case Kind.ShakePosition: start = Position; end = Vec("amount", Vector3.zero); break;
		}
	}

	void Update()
	{
		// A copy made by Instantiate carries no tween.
		if (args == null)
		{
			Destroy(this);
			return;
		}
		elapsed += Time.deltaTime;
		if (elapsed < delay)
			return;
		if (!running)
		{
			running = true;
			Begin();
		}
		float p = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
		float e = p >= 1f ? 1f : Ease(easeType, p);
		object value = null;
		switch (kind)
		{
			case Kind.MoveTo: Position = start + (end - start) * e; break;
			// By-tweens add this frame's share, in the object's own space.
			case Kind.MoveBy: transform.Translate(end * (e - prevEase)); break;
			case Kind.RotateBy: transform.Rotate(end * (e - prevEase)); break;
			case Kind.ScaleTo: transform.localScale = start + (end - start) * e; break;
			case Kind.PunchScale: transform.localScale = start + end * Ease(EaseType.punch, p); break;
			case Kind.ShakePosition:
				Vector3 r = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
				Position = start + Vector3.Scale(end, r) * (1f - p);
				break;
			case Kind.ValueTo: value = Value(e); break;
		}
		prevEase = e;
		Callback("onupdate", value);
		if (p < 1f)
			return;
		Callback("oncomplete", null);
		Destroy(this);
	}

	// ValueTo's value at ease e: floats (ints are cast to floats, as the asset does), Vector3 or Color.
	object Value(float e)
	{
		object from = args["from"], to = args["to"];
		if (from is Vector3)
			return (Vector3)from + ((Vector3)to - (Vector3)from) * e;
		if (from is Color)
			return (Color)from + ((Color)to - (Color)from) * e;
		return Number("from") + (Number("to") - Number("from")) * e;
	}

	void Callback(string key, object value)
	{
		if (!args.Contains(key))
			return;
		GameObject target = args.Contains(key + "target") ? (GameObject)args[key + "target"] : gameObject;
		target.SendMessage((string)args[key], value, SendMessageOptions.DontRequireReceiver);
	}

	// The ease curves: each family's "in" curve f; out is 1 - f(1 - t), in-out joins the two halves.
	static float Ease(EaseType type, float t)
	{
		if (type == EaseType.linear)
			return t;
		if (type == EaseType.spring)
			return 1f - System.MathF.Cos(t * Mathf.PI * 4.5f) * (1f - t) * (1f - t);
		if (type == EaseType.punch)
			return (1f - t) * System.MathF.Sin(t * Mathf.PI * 6f);
		string name = type.ToString();
		bool inOut = name.StartsWith("easeInOut");
		string family = name.Substring(inOut ? 9 : name.StartsWith("easeIn") ? 6 : 7);
		if (inOut)
			return t < 0.5f ? In(family, 2f * t) / 2f : 1f - In(family, 2f - 2f * t) / 2f;
		return name.StartsWith("easeIn") ? In(family, t) : 1f - In(family, 1f - t);
	}

	static float In(string family, float t)
	{
		switch (family)
		{
			case "Quad": return t * t;
			case "Cubic": return t * t * t;
			case "Quart": return t * t * t * t;
			case "Quint": return t * t * t * t * t;
			case "Sine": return 1f - System.MathF.Cos(t * Mathf.PI / 2f);
			case "Expo": return t <= 0f ? 0f : System.MathF.Pow(2f, 10f * (t - 1f));
			case "Circ": return 1f - Mathf.Sqrt(1f - t * t);
			case "Back": return t * t * (2.70158f * t - 1.70158f);
			case "Elastic": return t <= 0f ? 0f : -System.MathF.Pow(2f, 10f * (t - 1f)) * System.MathF.Sin((t - 1.075f) * 2f * Mathf.PI / 0.3f);
			default: return 1f - Bounce(1f - t);
		}
	}

	// The bounce that lands at 1: falling, then three shrinking hops.
	static float Bounce(float t)
	{
		if (t < 1f / 2.75f)
			return 7.5625f * t * t;
		if (t < 2f / 2.75f)
			return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
		if (t < 2.5f / 2.75f)
			return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
		return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
	}
}

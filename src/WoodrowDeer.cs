/*
 * Alternates the deer between idle and prancing at random intervals, mirroring the state into the
 * animator's idle bool. Each prance start tilts it up to pranceDelta degrees about forward, and
 * prancing turns it about up at deerSpeed degrees per second.
 */
using UnityEngine;

public class WoodrowDeer : MonoBehaviour {
	public Animator deerAnimator;
	public float deerSpeed = 1;

	bool idle = true;
	public float pranceDelta = 45;
	public float pranceMinTime = 2;
	public float pranceMaxTime = 10;
	public float idleMinTime = 3;
	public float idleMaxTime = 8;

	private float nextStateSwitchTime;

	void EvtGnahStopSnapping() { nextStateSwitchTime = Time.time - 1; }

	void ToggleState() {
		idle = !idle;

		if (!idle) {
			transform.Rotate(Random.Range(-pranceDelta, pranceDelta) * Vector3.forward);
		}

		deerAnimator.SetBool("idle", idle);

		if (idle) {
			nextStateSwitchTime = Time.time + Random.Range(idleMinTime, idleMaxTime);
		}
		else {
			nextStateSwitchTime = Time.time + Random.Range(pranceMinTime, pranceMaxTime);
		}
	}

	// Use this for initialization
	void Start () {
		idle = true;
		deerAnimator.SetBool("idle", idle);
		// Pushes the first switch about a billion seconds out, so the deer stays idle until the
		// stop-snapping event sets the switch time into the past.
		nextStateSwitchTime = Time.time + 1000000000;
	}
	
	// Update is called once per frame
	void Update () {
		// check state switch
		if (Time.time > nextStateSwitchTime) {
			ToggleState();
		}

		// move if prancing
		if (!idle) {
			transform.Rotate(deerSpeed * Time.deltaTime * Vector3.up);
		}
	}
}

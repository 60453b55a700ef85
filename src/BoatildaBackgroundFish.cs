/*
 * Plays a leaping-fish effect. OnEnable hides each fish and wraps it in a "Fish parent" object
 * under this component. Each MsgDoFish message or F key press starts DoFish, which picks a big or
 * little fish, places its wrapper at pivot plus startOffset, swings it half a turn around the
 * pivot, then hides the fish. DoFish moves fish.transform.parent, so it depends on the wrapping
 * that ReparentFish does first.
 */
using UnityEngine;
using System.Collections;

public class BoatildaBackgroundFish : MonoBehaviour
{
	public GameObject[] bigFish;
	public GameObject[] littleFish;

	public AudioClip sndBigFish;

	public Vector3 pivot = new Vector3(0,-20,20);
	public Vector3 startOffset = 20*Vector3.right;
	public float fishLeapTime = 2;
	// timeToRotate = degreesToRotate / speed
	float fishLeapSpeed;

	void MsgDoFish () {
		StartCoroutine(DoFish());
	}

	void ReparentFish (GameObject f) {
		// A fish wrapped on an earlier enable keeps its parent.
		if (null != f.transform.parent && "Fish parent" == f.transform.parent.name) return;
		GameObject p = new GameObject("Fish parent");
		p.transform.position = f.transform.position;
		f.transform.parent = p.transform;
		p.transform.parent = transform;
	}

	IEnumerator DoFish () {
		Vector3 startPos = pivot + startOffset;
		// Big and little fish each have about even odds, and the integer Random.Range excludes its
		// upper bound, so every index is in range.
		GameObject fish = (0.5 > Random.value) ? bigFish[Random.Range(0,bigFish.Length)] : littleFish[Random.Range(0,littleFish.Length)];
		Transform mainXfm = fish.transform.parent;

		mainXfm.position = startPos;
		// Facing world back with right as up gives each leap the same starting orientation.
		mainXfm.LookAt(mainXfm.position+Vector3.back,Vector3.right);

		fish.SetActive(true);

		// With the default fishLeapTime of 2, this is 90 degrees per second.
		fishLeapSpeed = 180 / fishLeapTime;
		float startTime = Time.time;
		// The start (20,-20,20), turned 180 degrees about z around (0,-20,20), ends near
		// (-20,-20,20). Because the loop ends on elapsed time, the final angle depends on frame
		// timing.
		while (Time.time-startTime < fishLeapTime) {
			mainXfm.RotateAround(pivot,Vector3.forward,fishLeapSpeed*Time.deltaTime);
			yield return null;
		}

		fish.SetActive(false);
	}

	void OnEnable () {
		foreach (GameObject f in bigFish) {
			f.SetActive(false);
			ReparentFish(f);
		}
		foreach (GameObject f in littleFish) {
			f.SetActive(false);
			ReparentFish(f);
		}
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.F)) {
			StartCoroutine(DoFish());
		}
	}
}

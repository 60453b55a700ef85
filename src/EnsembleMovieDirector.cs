/*
 * After Space is pressed once, plays four shots in order, each on its own object and camera. Shots
 * 0 and 2 are legacy Animation clips that advance when the clip stops playing. Shots 1 and 3 use
 * Animators and advance when the first layer's state reaches normalizedTime 1. Awake hides all
 * four objects and disables obj1's Animator so it cannot start early.
 */
using UnityEngine;
using System.Collections;

public class EnsembleMovieDirector : MonoBehaviour
{
	[SerializeField]
	GameObject obj0;
	[SerializeField]
	Animation anim0;
	[SerializeField]
	Camera cam0;

	[SerializeField]
	GameObject obj1;
	[SerializeField]
	Animator anim1;
	[SerializeField]
	Camera cam1;

	[SerializeField]
	GameObject obj2;
	[SerializeField]
	Animation anim2;
	[SerializeField]
	Camera cam2;

	[SerializeField]
	GameObject obj3;
	[SerializeField]
	Animator anim3;
	[SerializeField]
	Camera cam3;

	bool started;

	IEnumerator RunMovie () {
		Cursor.lockState = CursorLockMode.Locked;

		started = true;

		// Prepare anim1
		obj1.SetActive(true);
		// Active but with its Animator off, so obj1 is ready without advancing during shot 0.
		obj1.GetComponent<Animator>().enabled = false;
		cam0.gameObject.SetActive(true);

		// Start anim0
		obj0.SetActive(true);
		anim0.Play();

		// wait for anim0
		while (anim0.isPlaying) yield return null;
		print("Done anim0 at " + Time.time);

		// Start anim1
		obj0.SetActive(false);
		obj1.SetActive(true);
		cam1.gameObject.SetActive(true);

		obj1.GetComponent<Animator>().enabled = true;

		// wait for anim1
		while (1 > anim1.GetCurrentAnimatorStateInfo(0).normalizedTime) yield return null;
		print("Done anim1 at " + Time.time);

		// Disables only the camera component; its object stays active.
		cam1.enabled = false;
		obj2.SetActive(true);
		cam2.gameObject.SetActive(true);
		anim2.Play();

		while (anim2.isPlaying) yield return null;
		print("Done anim2 at " + Time.time);

		obj2.SetActive(false);
		obj3.SetActive(true);
		cam3.gameObject.SetActive(true);

		while (1 > anim3.GetCurrentAnimatorStateInfo(0).normalizedTime) yield return null;
		print("Done anim3 at " + Time.time);

		obj3.SetActive(false);
	}

	void Awake () {
		obj0.SetActive(false);
		obj1.SetActive(false);
		obj2.SetActive(false);
		obj3.SetActive(false);

		obj1.GetComponent<Animator>().enabled = false;
	}

	void Update () {
		// started is set in the coroutine's first step, which runs inside StartCoroutine, so a
		// second Space press is ignored.
		if (started) return ;
		if (Input.GetKeyDown(KeyCode.Space))
			StartCoroutine(RunMovie());
	}
}

using UnityEngine;
using System.Collections;

public class BedroomNose : MonoBehaviour 
{
	public Camera gnahCam;
	public float noseScale = 1.5f;
	public float returnTime = 0.75f;
	public LayerMask noseClickMask;

	public AudioClip sndGnahSniffIn;
	public AudioClip sndGnahSniffOut;

	/// <summary>
	/// Enlarges the nose and holds input for as long as the button stays down with the cursor still
	/// over the nose, then springs back.
	/// </summary>
	IEnumerator DoSniffleAnimation()
	{
		// Input is blocked for the whole sniff and released only after the scale-back tween has
		// been started.
		InputMutex.Any = false;
		
		transform.localScale *= noseScale;
		GetComponent<AudioSource>().PlayOneShot(sndGnahSniffIn);
		
		bool onNose = true;
		// The ray is cast again every frame, so sliding off the nose ends the sniff even while the
		// button is still down.
		while (Input.GetMouseButton(0) && onNose)
		{
			Ray ray = gnahCam.ScreenPointToRay(Input.mousePosition);							// Generate a ray from the mouse cursor
			RaycastHit hit;																		// Raycast output
 
			if (Physics.Raycast (ray, out hit, 1000.0F, noseClickMask.value)) 	// See if we hit something
				onNose = (this.gameObject == hit.transform.gameObject);
			else
				onNose = false;

			yield return null;
		}
		
		GetComponent<AudioSource>().PlayOneShot(sndGnahSniffOut);
		// Scales back to one, not to the scale from before the sniff, so the nose is assumed to
		// start at unit scale.
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", returnTime,
			"easetype", iTween.EaseType.easeOutElastic));

		
		InputMutex.Any = true;
	}

	void Start()
	{
	}

	void Update()
	{
		if(Input.GetMouseButtonDown(0))										// See if we pressed the cursor
		{
			Ray ray = gnahCam.ScreenPointToRay(Input.mousePosition);		// Generate a ray from the mouse cursor
			RaycastHit hit;													// Raycast output
 
 			if (Physics.Raycast (ray, out hit, 1000.0F, noseClickMask.value) &&
				(this.gameObject == hit.transform.gameObject)) 				// See if we hit something
			{
				StartCoroutine(DoSniffleAnimation());

			}
		}
	}

}

/*
 * keeps the trapdoor locked until the bed opens, by swapping the trap collider's tag between
 * Decorative and Interactive as the bed interpolator moves. Start ties the trap's widget to the
 * bed interpolator and bedAnim, then locks the trap. After that, Update checks the bed and trap
 * values every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using Gnog;

/// <summary>
/// bed and trapdoor
/// </summary>
public class BedroomBedAndTrap : MonoBehaviour
{
	// bed
	[SerializeField]
	Interpolator bedInterpolator;
	public AnimationClip bedAnim;
	public GenericFacingControls bedHead;

	// bug
	public GenericFacingControls bugHead;

	// carousel
	CarouselControlsAdvanced carousel;

	// trap door
	[SerializeField]
	Collider trapCollider;
	[SerializeField]
	Interpolator trapInterpolator;
	[SerializeField]
	float trapOpenTrehshold = 0.85f;

	// bug
	[SerializeField]
	GenericFacingControls bugFacingControls;

	/// <summary>
	/// groups the camera and bug animation references so they show as one block in the inspector.
	/// </summary>
	[System.Serializable]
	public class CameraAnim
	{
		public Animation cameraAnimObj;
		public AnimationClip cameraToBugClip;
		public Transform xfmCameraAtBug;
		public AudioClip sndBugFadeIn;
		public Animation bugAnimObj;
		public AnimationClip bugArriveClip;
		public AudioClip sndCameraAnim;

		public float sndCameraAnimVol = 0.5f;

		public GameObject fogObject;
	}

	[SerializeField]
	CameraAnim cameraAnimation;

	[SerializeField]
	VibrationType vibRumbleType;

	// bed close sounds
	[SerializeField]
	PlayOneSoundRandomBucket bedCloseSound;
	[SerializeField]
	AudioClip sndNewBedClose;

	bool runningAnimation = false;

	void CheckTrapDoor()
	{
		// bed above 0.1 counts as open; at 0.1 or below, e.g. 0.05, it locks again.
		if(0.1f < bedInterpolator.Value)
		{
			// the tag doubles as the lock state, so unlock and lock only run once on each
			// crossing, not every frame.
			if("Decorative" == trapCollider.tag)
			{
				UnlockTrap();
			}
		}
		else
		{
			if("Interactive" == trapCollider.tag)
			{
				LockTrap();
			}
		}

		// runningAnimation only flips when the trap value crosses trapOpenTrehshold (0.85 by
		// default) back the other way, so it records which side of the threshold the trap was last
		// on.
		if(runningAnimation)
		{
			if(trapOpenTrehshold > trapInterpolator.Value)
			{
				runningAnimation = false;
			}
		}
		else
		{
			if(trapOpenTrehshold < trapInterpolator.Value)
			{
				runningAnimation = true;
			}
		}
	}

	void LockTrap()
	{
		trapCollider.tag = "Decorative";
	}

	void UnlockTrap()
	{
		trapCollider.tag = "Interactive";

		// bed close sound change
		var closeSounds = new List<AudioClip>();
		// the bed's close sound bucket is replaced with just the one new clip.
		closeSounds.Add(sndNewBedClose);
		bedCloseSound.SubstituteSounds(closeSounds);
	}

	void Start()
	{
		carousel = FindObjectOfType(typeof(CarouselControlsAdvanced)) as CarouselControlsAdvanced;

		// connect trap to bed
		var trapWidget = trapInterpolator.gameObject.GetComponent<Widget>();
		Gnog.Utility.ConnectWidgetToIca(trapWidget, bedInterpolator, bedAnim);

		LockTrap();
	}

	void Update()
	{
		CheckTrapDoor();
	}
}

using UnityEngine;

/// <summary>
/// Tracks two gyro-active interpolators against the 0.1 threshold, using the previous frame's
/// values. When a gyro drops below 0.1, the nose interpolator's value is saved for it and both
/// picture movements are detached. When it rises above 0.1 again, the nose eases back to the saved
/// value, a sound message is sent, and the pictures reconnect on the next grab of the nose widget.
/// The spinning gyros restart whenever the cotton object becomes active.
/// </summary>
public class CandyGyroscopes : MonoBehaviour
{
	[SerializeField] private GameObject cottonObj;
	[SerializeField] private Interpolator noseInterpolator;
	[SerializeField] private Interpolator gyroActive1;
	[SerializeField] private Interpolator gyroActive2;

	[SerializeField] private ConnectAnimationToInterpolator pictureMovement1;
	[SerializeField] private ConnectAnimationToInterpolator pictureMovement2;
	[SerializeField] private ConnectAnimationSpeedToInterpolator spinningGyro1;
	[SerializeField] private ConnectAnimationSpeedToInterpolator spinningGyro2;
	
	[SerializeField] private float noseSwitchLerp = 0.1f;
	[SerializeField] private string restoreSfxString = string.Empty;
	
	float interpLastVal1;
	float interpLastVal2;
	
	float gyroLastVal1;
	float gyroLastVal2;
	
	bool cottonWasActive = false;

	GameObject colliderObj;
	bool waitingToReconnectNosePictures;
	
	void MsgGrabbedWidget(GameObject obj)
	{
		// The nose collider is looked up on the first grab message, from the Widget next to the
		// nose interpolator.
		if (null == colliderObj)
			colliderObj = noseInterpolator.GetComponent<Widget>().colliderObject;
		
		if (obj == colliderObj && waitingToReconnectNosePictures)
		{
			pictureMovement1.enabled = true;
			pictureMovement2.enabled = true;
			waitingToReconnectNosePictures = false;
		}
	}
	
	void StoreGyro(Interpolator i)
	{
		// For example, if gyro 1 falls from 0.5 to 0.05 while the nose reads 0.7, gyroLastVal1
		// becomes 0.7. When gyro 1 later rises past 0.1, the nose eases back to 0.7.
		if (i == gyroActive1)
			gyroLastVal1 = noseInterpolator.Value;
		else if (i == gyroActive2)
			gyroLastVal2 = noseInterpolator.Value;
		
		// Detatch pictures from value
		pictureMovement1.enabled = false;
		pictureMovement2.enabled = false;
	}
	
	void RestoreGyro(Interpolator i)
	{
		if (i == gyroActive1)
			noseInterpolator.GoTo(new SmoothingData(gyroLastVal1, noseSwitchLerp, 0),  Smoothing.LowPass);
		else if (i == gyroActive2)
			noseInterpolator.GoTo(new SmoothingData(gyroLastVal2, noseSwitchLerp, 0), Smoothing.LowPass);
		
		waitingToReconnectNosePictures = true;
			
		// DontRequireReceiver means no error is logged if nothing handles the sound message.
		gameObject.SendMessage("MsgPlayOneSound", restoreSfxString, SendMessageOptions.DontRequireReceiver);
	}

	void Start ()
	{
		// This adds the SendMessage hook that delivers the grab messages MsgGrabbedWidget handles.
		Gnog.Utility.AddSendMessageComponent(gameObject, Events.EvtGrabbedWidget);
	}

	// Update is called once per frame
	void Update ()
	{
		// Each chain handles at most one gyro per frame, checking gyro 1 first. Since the last
		// values start at 0, a gyro already above 0.1 on the first frame counts as a restore.
		if (0.1f < interpLastVal1 && 0.1f > gyroActive1.Value)		// Wasn't swapped before, is now
			StoreGyro(gyroActive1);
		else if (0.1f < interpLastVal2 && 0.1f > gyroActive2.Value)	// Wasn't swapped before, is now
			StoreGyro(gyroActive2);
			
		if (0.1f > interpLastVal1 && 0.1f < gyroActive1.Value)		// Was swapped before, isn't now
			RestoreGyro(gyroActive1);
		else if (0.1f > interpLastVal2 && 0.1f < gyroActive2.Value)	// Was swapped before, isn't now
			RestoreGyro(gyroActive2);
			
		bool cottonIsActive = cottonObj.activeInHierarchy;

		// The restart happens only on the inactive-to-active change, not every frame while active.
		if (!cottonWasActive && cottonIsActive)
		{
			spinningGyro1.RestartThing();
			spinningGyro2.RestartThing();
		}

		// The values are saved after the comparisons, so the next frame compares against this one.
		interpLastVal1 = gyroActive1.Value;
		interpLastVal2 = gyroActive2.Value;
		cottonWasActive = cottonIsActive;
	}
}

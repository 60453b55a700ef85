/*
 * Fades the main camera's view to fadeColour while the camera's collider overlaps a trigger on
 * this object. Trigger enter and exit drive an interpolator toward full or zero alpha, and Update
 * copies its value into a CameraFadeFromScript that Awake adds to the main camera. Start removes
 * the component unless the camera has a collider and an object named by cubeName with a collider
 * exists.
 */
using UnityEngine;

public class VrCameraInsideHeads : MonoBehaviour
{

	public Shader fadeShader;
	public Color fadeColour = Color.black;
	[SerializeField] float fadeOutLerp = 0.1f;
	[SerializeField] float fadeInLerp = 0.1f;

	public Interpolator fadeInterpolator;
	private Material fadeMaterial = null;

	// if(we) entered= VR view is obstructed, use fade
	private Camera mainCam = null;
	private Collider camCollider = null;
	private CameraFadeFromScript vrCamFade;

	private Collider sightCollider;
	private string cubeName = "GnogSightCube";

	private bool hidden = false;

	private void HideView()
	{
		hidden = true;

		// Low-pass toward alpha 1 at rate fadeOutLerp, while ShowView heads toward 0 at
		// fadeInLerp.
		fadeInterpolator.GoTo(new SmoothingData( 1, fadeOutLerp, 0 ), Smoothing.LowPass);
	}

	private void ShowView()
	{
		hidden = false;

		fadeInterpolator.GoTo(new SmoothingData( 0, fadeInLerp, 0 ), Smoothing.LowPass);
	}

	void Awake()
	{
		fadeMaterial = new Material(Shader.Find("Oculus/Unlit Transparent Color"));
		fadeMaterial.color = Color.black;

		if (fadeInterpolator == null)
		{
			fadeInterpolator = gameObject.AddComponent<Interpolator>();
			fadeInterpolator.description = "Fade when VR head goes in head";
		}

		vrCamFade = Camera.main.gameObject.AddComponent<CameraFadeFromScript>();
	}

	void Start()
	{
		mainCam = Camera.main;
		camCollider = mainCam.GetComponent<Collider>();

		vrCamFade.SetShader( fadeShader );
			
		GameObject sightTrigger = GameObject.Find( cubeName );
		if( sightTrigger )
		{
			sightCollider = sightTrigger.GetComponent<Collider>();
		}

		// Without these, the trigger checks against camCollider could never match, so the
		// component logs and removes itself.
		if( null == sightTrigger || null == camCollider || null == sightCollider )
		{
			Debug.LogError( "Could not find GNOG sight cube OR a necessary collider!" );
			Destroy( this );
			return;
		}
	}

	void Update()
	{
		// Only the alpha comes from the interpolator; the colour channels stay as set.
		fadeColour.a = fadeInterpolator.Value;
		vrCamFade.colour = fadeColour;
	}
	
	void OnTriggerEnter( Collider other )
	{
		if( other == camCollider )
			HideView();
	}

	void OnTriggerExit( Collider other )
	{
		if( other == camCollider )
			ShowView();
	}
}

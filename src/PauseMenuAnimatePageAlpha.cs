using UnityEngine;

/// <summary>
/// Animates a set of text meshes based on the parent PauseMenuPage's alpha value
/// </summary>
public class PauseMenuAnimatePageAlpha : MonoBehaviour {
	// text meshes to animate
	[SerializeField]
	private TextMesh[] textToAnimate;

	// animating value
	[Range(0.0f, 1.0f)]
	public float alpha;

	void Awake() {
		// get
		if( 0 == textToAnimate.Length ) {
			textToAnimate = GetComponentsInChildren<TextMesh>(true);
			if( 0 == textToAnimate.Length ) {
				Destroy( this );
				return;
			}
		}
	}

	// Update is called once per frame
	void Update () {
		for( int i = 0; i < textToAnimate.Length; i++ ) {
			Color temp = textToAnimate[i].color;
			// Only alpha is overwritten; text colour is kept.
			temp.a = alpha;
			textToAnimate[i].color = temp;
		}
	}
}

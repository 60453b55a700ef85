using UnityEngine;

public class Fg01EyeComputer : MonoBehaviour
{
	public GameObject screen;

	public float xSpeed = 1;

	float xOffset;

	// The avatar switches the power, as the P key does.
	void AvatarInteracts () {
		Powered = !_powered;
	}

	bool _powered;
	public bool Powered {
		get { return _powered; }
		// Setting the property refreshes the screen; toggling _powered directly must call
		// SetMaterialState too.
		set { _powered = value; SetMaterialState(); }
	}

	void SetMaterialState () {
		print("Setting " + Time.time);
		if (_powered) {
			xOffset = 0;
			// Powered shows the other half of the texture, which Update keeps as it scrolls.
			screen.GetComponent<Renderer>().material.SetTextureOffset("_MainTex",new Vector2(0,0.5f));
		}
		else {
			screen.GetComponent<Renderer>().material.SetTextureOffset("_MainTex",new Vector2(0,0));
		}
	}

	void Start () {
		SetMaterialState();
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.P)) {
			_powered = !_powered;
			SetMaterialState();
		}

		if (_powered) {
			xOffset += xSpeed * Time.deltaTime;
			// X keeps growing without wrapping; texture repeat handles the scroll, though large
			// values lose float precision.
			screen.GetComponent<Renderer>().material.SetTextureOffset("_MainTex",new Vector2(xOffset,0.5f));
		}
	}
}

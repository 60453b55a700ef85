using UnityEngine;

/// <summary>
/// Mushroom that turns into a flower on tap; the child names come from this object's name.
/// </summary>
public class WoodrowPlant : MonoBehaviour {
	// the plant's states
	enum WoodrowPlantState {
		Mushroom,
		Animating,
		Flower
	}

	// references set up there
	GameObject mushroomObj;
	GameObject flowerObj;
	Vector3 mushroomScale; // maintain global scales for interpolation..
	Vector3 flowerScale;

	public ParticleSystem flowerParticles, mushroomParticles;

	public Camera gnahCam;

	// the eases we use between switches
	public iTween.EaseType mushroomShrinkEase, flowerGrowEase;

	public LayerMask playerInteractableMask;

	public AudioClip sndMushroomSquish;

	/// <summary>
	/// The default value is Mushroom, which tap handling and Update accept at once even though the
	/// mushroom starts hidden.
	/// </summary>
	WoodrowPlantState plantState;

	TKTapRecognizer tkTapRec;

	// we play with these.. quantities for flower trigger actions
	public float minTimeToSpores = 2;
	public float maxTimeToSpores = 8;
	public int numEmitSpores = 32;

	public float shrinkTime = 0.5f;

	// shrink away the flower obj
	void ShrinkFlower() {
		iTween.ScaleTo(flowerObj, iTween.Hash("scale", Vector3.zero, "time", shrinkTime, "easetype", mushroomShrinkEase));
	}

	// grow the flower obj, plus initiate particle and deal with timing params
	void GrowFlower() {
		flowerObj.SetActive(true);
		// FlowerGrown is sent to this object only when the tween finishes, so the state stays
		// Animating until then.
		iTween.ScaleTo(flowerObj, iTween.Hash("scale", flowerScale, "time", shrinkTime, "easetype", flowerGrowEase, "oncomplete", "FlowerGrown", "oncompletetarget", gameObject));
		// launch flower spores
		var flwr = Instantiate(flowerParticles, flowerObj.transform.position + (flowerObj.transform.up * 0.5f), Quaternion.LookRotation(flowerObj.transform.up));
		flwr.gameObject.SetActive(true);
		flwr.Emit(15);
		// The spore copy is destroyed once its system duration has passed.
		Destroy(flwr.gameObject, flwr.duration);
	}

	// shrink away the mushroom obj
	void ShrinkMushroom() {
		iTween.ScaleTo(mushroomObj, iTween.Hash("scale", Vector3.zero, "time", shrinkTime, "easetype", mushroomShrinkEase));
	}

	// grow the mushroom obj
	void GrowMushroom() {
		mushroomObj.SetActive(true);
		iTween.ScaleTo(mushroomObj, iTween.Hash("scale", mushroomScale, "time", shrinkTime, "easetype", mushroomShrinkEase, "oncomplete", "MushroomGrown", "oncompletetarget", gameObject));
	}

	// switch objs, via higher prioritized function, obviously..
	void SwitchFlowerToMushroom() {
		plantState = WoodrowPlantState.Animating;
		// While Animating, taps and Update do nothing, so a second switch cannot start mid-tween.
		iTween.ScaleTo(flowerObj, iTween.Hash("scale", Vector3.zero, "time", shrinkTime, "easetype", mushroomShrinkEase, "oncomplete", "NowGrowMushroom", "oncompletetarget", gameObject));
	}

	// switch objs, via higher prioritized function, obviously..
	void SwitchMushroomToFlower() {
		plantState = WoodrowPlantState.Animating;
		iTween.ScaleTo(mushroomObj, iTween.Hash("scale", Vector3.zero, "time", shrinkTime, "easetype", mushroomShrinkEase, "oncomplete", "NowGrowFlower", "oncompletetarget", gameObject));
	}

	// these allow for oncomplete messaging from shrink functions above..
	void NowGrowMushroom() {
		plantState = WoodrowPlantState.Animating;
		// Deactivate only after the shrink has finished, otherwise the shrink would not be seen.
		flowerObj.SetActive(false);
		GrowMushroom();
	}

	void NowGrowFlower() {
		plantState = WoodrowPlantState.Animating;
		mushroomObj.SetActive(false);
		GrowFlower();
	}

	// once simply enums states
	void FlowerGrown() {
		plantState = WoodrowPlantState.Flower;
	}

	void MushroomGrown() {
		plantState = WoodrowPlantState.Mushroom;
	}

	void SetupInputs() {
		tkTapRec = new TKTapRecognizer();
		tkTapRec.gestureRecognizedEvent += (r) => {
			switch(plantState) {
			case WoodrowPlantState.Mushroom:
				//do mushroom things
				CheckTapOnMushroom();
				break;
			case WoodrowPlantState.Flower:
				break;
			}
		};

		TouchKit.addGestureRecognizer(tkTapRec);
	}

	bool GetPlantComponents() {
		string name = string.Empty;
		
		// A "xPoint" object looks for children "xFlower" and "xMushroom".
		name = gameObject.name.Replace("Point", "Flower");
		Transform flower = transform.Find(name);
		if (null == flower) return false;
		flowerObj = flower.gameObject;

		// This derives from the flower name, so "Flower" already in the base name is replaced as
		// well.
		name = name.Replace("Flower", "Mushroom");
		Transform mushroom = transform.Find(name);
		if (null == mushroom) return false;
		mushroomObj = mushroom.gameObject;

		return true;
	}

	void UpdateMushroom() {
		// did we hit a key to test it..
		if (null != mushroomObj && Input.GetKeyDown(KeyCode.Return)) {
			// The Return key runs the mushroom-to-flower switch by hand.
			SendMessage("SwitchMushroomToFlower");
		}
	}

	void UpdateFlower() {
	}

	void CheckTapOnMushroom() {
		// The ray uses the mouse position rather than the touch the recognizer reports.
		Ray ray = gnahCam.ScreenPointToRay(Input.mousePosition);

		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 1000f, playerInteractableMask.value)) {
			// Only a hit on this plant's own collider counts; other plants ignore the tap.
			if (hit.transform.gameObject == gameObject) {
				// play squish sound
				GetComponent<AudioSource>().PlayOneShot(sndMushroomSquish);
				// emit mushroom spores
				mushroomParticles.Emit(numEmitSpores);
				// recoil
				iTween.PunchScale(mushroomObj, iTween.Hash("amount", 0.5f*Vector3.one, "time", 0.5f));
			}
		}
	}

	// Use this for initialization
	void Awake() {
		// grab references, bail out if lacking
		if (!GetPlantComponents()) {
			Debug.LogError(gameObject.name + " cannot find its component plants!");
			// Without both children the scales stay unset and later switches would fail.
			return;
		}

		// records the set scales, deactivate
		mushroomScale = mushroomObj.transform.localScale;
		// Real scales are stored first, because the grow tweens scale back to them from zero.
		mushroomObj.transform.localScale = Vector3.zero;
		mushroomObj.SetActive(false);

		flowerScale = flowerObj.transform.localScale;
		flowerObj.transform.localScale = Vector3.zero;
		flowerObj.SetActive(false);
	}
	
	void OnEnable() {
		SetupInputs();
	}

	// Update is called once per frame
	void Update () {
		switch(plantState) {
		case WoodrowPlantState.Mushroom:
			UpdateMushroom();
			break;
		case WoodrowPlantState.Flower:
			UpdateFlower();
			break;
		}
	}

	void OnDisable() {
		// The recognizer added on enable is removed on disable.
		TouchKit.removeGestureRecognizer(tkTapRec);
	}
}

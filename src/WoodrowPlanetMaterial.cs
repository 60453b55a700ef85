using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Replaces every material under this object with template copies named "&lt;name&gt; in planet".
/// </summary>
public class WoodrowPlanetMaterial : MonoBehaviour {
	public Material matTemplate;

	Dictionary<string, Material> newMaterials = new Dictionary<string, Material>();

	void ChangeMaterialRecursively(Transform xfm) {
		if (null != xfm.GetComponent<Renderer>()) {
			// Renderer.materials returns per-renderer instances, so the array has to be assigned
			// back.
			Material[] mats = xfm.GetComponent<Renderer>().materials;
			for (int i = 0; i < mats.Length; i++) {
				mats[i] = CopyMaterial(mats[i]);
			}
			xfm.GetComponent<Renderer>().materials = mats;
		}
		foreach(Transform child in xfm) {
			if (child != xfm) {
				ChangeMaterialRecursively(child);
			}
		}
	}

	Material CopyMaterial(Material m) {
		// construct name
		string matName = m.name + " in planet";
		// have we already copied this material? if so, return the already-copied one
		if (newMaterials.ContainsKey(matName)) {
			// The cache is keyed on the source name, so different materials that share a name get
			// one copy.
			return newMaterials[matName];
		}
		// otherwise, start copying over our stuff..
		Material mat = new Material(matTemplate);
 		// copy main texture
		mat.mainTexture = m.mainTexture;
		// copy diffuse color
		if (mat.HasProperty("_Color") && m.HasProperty("_Color")) {
			mat.color = m.color;
		}
		// rim-lit materials get a white color
		if (m.HasProperty("_RimColor")) {
			// A _RimColor source overrides any colour copied just above.
			mat.color = Color.white;
		}
		// add to dictionary, and return
		mat.name = matName;
		newMaterials.Add(mat.name, mat);
		return mat;
	}

	void Awake() {
		// run through children, changing their materials to the intended new ones
		ChangeMaterialRecursively(transform);
	}

	// Update is called once per frame
	void Update () {
	}

	void OnDisable() {
	}
}

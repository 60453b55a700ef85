using UnityEngine;

/// <summary>
/// Animates a child object (material or text) from the alpha value of the parent PauseMenu
/// </summary>
public class PauseMenuAnimateAlphaFromParent : MonoBehaviour {
	/// <summary>
	/// What sort of object is this child object
	/// </summary>
	public enum Type {
		Material,
		TextMesh
	}
	[SerializeField]
	private Type type;

	// Cached parent component
	private PauseMenuPage page;
	private Material mat;
	private TextMesh textMesh;

	/// <summary>
	/// A change language message was sent, refresh our material
	/// </summary>
	void MsgChangeLanguage() {
		// Re-read after a language change so alpha is written to the material the renderer holds
		// now, not to a stale one.
		mat = GetComponent<Renderer>().material;
	}

	/// <summary>
	/// Updates the alpha value of the material based on the parent
	/// </summary>
	void UpdateAlpha() {
		Color newCol = Color.white;
		switch (type) {
			case Type.Material:
				newCol = mat.color;
				// Only alpha follows the page; the colour channels of the material or text stay as
				// they are.
				newCol.a = page.pageAlpha;
				mat.color = newCol;
				break;
			case Type.TextMesh:
				newCol = textMesh.color;
				newCol.a = page.pageAlpha;
				textMesh.color = newCol;
				break;
		}
	}


	// Use this for initialization
	void Start () {
		page = GetComponentInParent<PauseMenuPage>();
		// Without a parent page there is no alpha to follow, so the component removes itself
		// instead of failing every frame.
		if( !page ) {
			Destroy( this );
			return;
		}

		switch ( type ) {
		case Type.Material:
			mat = GetComponent<Renderer>().material;
			break;
		case Type.TextMesh:
			textMesh = GetComponent<TextMesh>();
			break;
		}
		
		// Registers for language-change events so MsgChangeLanguage gets called.
		Gnog.Utility.AddSendMessageComponent( gameObject, Events.EvtChangeLanguage );
	}
	
	// Update is called once per frame
	void Update () {
		UpdateAlpha();
	}
}

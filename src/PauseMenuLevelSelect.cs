using UnityEngine;

/// <summary>
/// Popularized level select pause menu; simply refers to parent pause menu GameObject.
/// No messages or anything.  Just toggle pause.
/// </summary>
public class PauseMenuLevelSelect : MonoBehaviour, IMenuResponse {
	public void PressButton() {
		// Looked up on each press; nothing happens when no PauseMenu is loaded.
		PauseMenu pause = FindObjectOfType<PauseMenu>();
		if( pause ) {
			pause.PressLevelSelect();
		}
	}
}

using UnityEngine;

/// <summary>
/// The title screen's menu; its being there tells the VR hands they are on a menu. It runs its
/// first page like the pause menu runs its own (an item's IMenuResponse or its subsequent page),
/// except while a wand holds a slider (SetAnimating), and keeps its volume sliders joined to the
/// settings.
/// </summary>
public class TitleScreenMenu : MonoBehaviour
{
	public MenuSounds menuSounds = new MenuSounds();
	[SerializeField]
	private PauseMenuPage firstPage;

	private PauseMenuPage page;
	private bool animating;

	public void SetAnimating(bool isAnimating)
	{
		animating = isAnimating;
	}

	void Start()
	{
		PauseMenu.SyncVolumeSliders(this, false);
		page = firstPage;
		if (page)
		{
			page.Open();
		}
	}

	void Update()
	{
		PauseMenu.SyncVolumeSliders(this, true);
		PauseMenuItem pressed = (animating || null == page) ? null : page.Navigate();
		if (null == pressed)
		{
			return;
		}
		IMenuResponse response = pressed.GetComponent<IMenuResponse>();
		if (null != response)
		{
			response.PressButton();
		}
		else if (pressed.subsequentPage)
		{
			pressed.Finish();
			page.Close();
			page = pressed.subsequentPage;
			page.Open();
		}
	}
}

using UnityEngine;

/// <summary>
/// The level-select carousel's buttons: UiButtonCarouselRotation turns the carousel on this
/// object one head to the left or right (its Cycle). So far only what the cursor's build needs.
/// </summary>
public class LevelSelectCarousel : MonoBehaviour
{
	public void UiButtonCarouselRotation(bool left)
	{
		SendMessage("Cycle", left, SendMessageOptions.DontRequireReceiver);
	}
}

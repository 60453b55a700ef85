using UnityEngine;

/// <summary>
/// The level select's turn control: its on-screen arrows, a wand's thumbstick and a thumbpad swipe
/// all call UiButtonCarouselRotation, which turns the carousel of heads one step.
/// </summary>
public class LevelSelectCarousel : MonoBehaviour
{
	/// <summary>
	/// The carousel turned; found in the scene when not set.
	/// </summary>
	public CarouselControlsAdvanced carousel;

	void Awake()
	{
		if (null == carousel)
		{
			carousel = FindObjectOfType<CarouselControlsAdvanced>();
		}
	}

	/// <summary>
	/// Turns the carousel as its left (true) or right (false) button would. A press while it is
	/// still turning, or while it checks for no input, is ignored.
	/// </summary>
	public void UiButtonCarouselRotation(bool leftButton)
	{
		if (carousel.Rotating || !carousel.CheckForInput)
		{
			return;
		}
		carousel.Cycle(leftButton);
	}
}

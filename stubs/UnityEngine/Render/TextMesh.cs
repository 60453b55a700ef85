// Stand-in for the Unity engine's TextMesh: the text and its colour. Nothing is drawn.
namespace UnityEngine
{
	public sealed class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}
}

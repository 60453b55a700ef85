// Stand-in for the Unity engine's Texture, Texture2D and RenderTexture: a size and a name, no
// pixels.
namespace UnityEngine
{
	public class Texture : Object
	{
		internal int widthValue;
		internal int heightValue;

		public virtual int width
		{
			get { return widthValue; }
		}

		public virtual int height
		{
			get { return heightValue; }
		}
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			widthValue = width;
			heightValue = height;
		}
	}

	public class RenderTexture : Texture
	{
	}
}

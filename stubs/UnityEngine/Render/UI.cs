// Stand-in for the Unity engine's UI graphics (UnityEngine.UI): Graphic with its material, Text
// with its string, Image. Nothing is drawn.
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		static Material defaultMaterial;

		static Graphic()
		{
			EngineHost.AddResetHook(() => defaultMaterial = null);
		}

		Material materialValue;

		// Without a material of its own a graphic uses the UI's shared default material.
		public virtual Material material
		{
			get
			{
				if (materialValue != null)
					return materialValue;
				if (defaultMaterial == null)
					defaultMaterial = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" };
				return defaultMaterial;
			}
			set { materialValue = value; }
		}
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
	}
}

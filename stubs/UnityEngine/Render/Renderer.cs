// Stand-in for the Unity engine's Renderer, MeshRenderer and LineRenderer: the enabled flag, the
// sorting layer and the materials. Reading material (or materials) first gives the renderer its own
// copy of the shared material, as the engine does; sharedMaterial is the one assigned. Nothing is
// drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] mats = new Material[1];
		// Which slots hold a copy this renderer made for itself.
		bool[] own = new bool[1];

		public bool enabled = true;
		public string sortingLayerName = "Default";

		public Material sharedMaterial
		{
			get { return mats.Length > 0 ? mats[0] : null; }
			set { sharedMaterials = new[] { value }; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])mats.Clone(); }
			set
			{
				mats = (Material[])value.Clone();
				own = new bool[mats.Length];
			}
		}

		public Material material
		{
			get { return materials.Length > 0 ? mats[0] : null; }
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < mats.Length; i++)
				{
					if (!own[i] && mats[i] != null)
					{
						Material copy = new Material(mats[i]);
						copy.name = mats[i].name + " (Instance)";
						mats[i] = copy;
						own[i] = true;
					}
				}
				return (Material[])mats.Clone();
			}
			set { sharedMaterials = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
	}
}

using UnityEngine;

/// <summary>
/// On a camera: covers its view with colour, as opaque as the colour's alpha (0 shows the view,
/// 1 hides it), drawn with the material made from the shader given to SetShader, which takes the
/// colour every frame.
/// </summary>
public class CameraFadeFromScript : MonoBehaviour
{
	public Color colour = new Color(0f, 0f, 0f, 0f);

	private Material fadeMaterial;

	public void SetShader(Shader shader)
	{
		fadeMaterial = new Material(shader);
		fadeMaterial.color = colour;
	}

	void LateUpdate()
	{
		if (fadeMaterial)
			fadeMaterial.color = colour;
	}
}

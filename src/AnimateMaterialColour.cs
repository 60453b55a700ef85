/*
 * Writes a colour into one shader property of this renderer's own material copy, in edit mode as
 * well as play mode. Awake caches the property ID and makes the copy. LateUpdate then writes
 * through sharedMaterial, which by then returns that copy.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimateMaterialColour : MonoBehaviour
{
    new public Color colour;
    public string propertyName = "_Color";

    private Material storedMaterial;
    private Renderer render;
    private int prop_Colour;


    void CreateAnimatedMaterialInstance()
    {
        if (render)
        {
            // Gives this renderer its own copy, so the shared asset is not edited.
            render.material = new Material(render.sharedMaterial);
        }
    }

    void Awake()
    {
        render = gameObject.GetComponent<Renderer>();

        prop_Colour = Shader.PropertyToID(propertyName);

        CreateAnimatedMaterialInstance();
    }

    void LateUpdate()
    {
        if (render)
        {
            render.sharedMaterial.SetColor(prop_Colour, colour);
        }
    }

    void OnDestroy()
    {
    }
}

/*
 * Writes a colour into one property of the renderer's shared material asset on Start and every
 * LateUpdate, in edit mode too, so every renderer using that material changes. Without a renderer
 * the component removes itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimateSharedMaterialColour : MonoBehaviour
{
    new public Color colour;
    public string propertyName = "_Color";

    private Material storedMaterial;
    private Renderer render;
    private int prop_Colour;

    void SetColour()
    {
        render.sharedMaterial.SetColor(prop_Colour, colour);
    }

    void Awake()
    {
        render = gameObject.GetComponent<Renderer>();

        if (!render)
        {
            Destroy(this);

            return;
        }

        prop_Colour = Shader.PropertyToID(propertyName);
    }

    void Start()
    {
        SetColour();
    }

    void LateUpdate()
    {
        SetColour();
    }
}

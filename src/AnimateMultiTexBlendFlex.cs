/*
 * Drives five colours (_Value1 to _Value5) and five texture offsets (_Tex1 to _Tex5) on a
 * per-renderer copy of the material each frame, in edit mode too. Start saves the original
 * material and installs a copy carrying its render queue. Update writes through sharedMaterial,
 * which is the copy from then on, and OnDestroy restores the original and destroys the copy.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimateMultiTexBlendFlex : MonoBehaviour
{
    private Material storedMaterial;
    private Material instanceMaterial;
    private Renderer render;

    public Color colour1;
    public Color colour2;
    public Color colour3;
    public Color colour4;
    public Color colour5;
    public Vector2 offset1;
    public Vector2 offset2;
    public Vector2 offset3;
    public Vector2 offset4;
    public Vector2 offset5;

    void Start()
    {
        // No renderer check here, so a missing renderer throws below.
        render = GetComponent<Renderer>();

        if (null == storedMaterial)
        {
            storedMaterial = render.sharedMaterial;
        }

        // The render queue is copied over explicitly so the copy draws in the same queue as the
        // material it replaces.
        int renderQueue = render.sharedMaterial.renderQueue;
        instanceMaterial = new Material(storedMaterial);
        instanceMaterial.renderQueue = renderQueue;
        render.sharedMaterial = instanceMaterial;
    }

    void Update()
    {
        render.sharedMaterial.SetColor("_Value1", colour1);
        render.sharedMaterial.SetColor("_Value2", colour2);
        render.sharedMaterial.SetColor("_Value3", colour3);
        render.sharedMaterial.SetColor("_Value4", colour4);
        render.sharedMaterial.SetColor("_Value5", colour5);
        render.sharedMaterial.SetTextureOffset("_Tex1", offset1);
        render.sharedMaterial.SetTextureOffset("_Tex2", offset2);
        render.sharedMaterial.SetTextureOffset("_Tex3", offset3);
        render.sharedMaterial.SetTextureOffset("_Tex4", offset4);
        render.sharedMaterial.SetTextureOffset("_Tex5", offset5);
    }

    void OnDestroy()
    {
        if (render)
        {
            render.sharedMaterial = storedMaterial;
        }

        DestroyImmediate(instanceMaterial);
    }
}

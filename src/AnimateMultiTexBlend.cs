/*
 * Feeds ten colours into the shader properties _Value1 to _Value10 of a per-renderer material copy
 * every frame, in edit mode too. Start saves the renderer's material and installs a copy that
 * keeps its render queue, or removes this component when there is no renderer. Update writes
 * through sharedMaterial, which is the copy by then, and OnDestroy restores the saved material and
 * destroys the copy.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimateMultiTexBlend : MonoBehaviour
{
    private Material storedMaterial;
    private Material instanceMaterial;
    private Renderer render;

    public Color tex01 = Color.white;
    public Color tex02 = Color.white;
    public Color tex03 = Color.white;
    public Color tex04 = Color.white;
    public Color tex05 = Color.white;
    public Color tex06 = Color.white;
    public Color tex07 = Color.white;
    public Color tex08 = Color.white;
    public Color tex09 = Color.white;
    public Color tex10 = Color.white;

    void Start()
    {
        render = GetComponent<Renderer>();

        if (render && null == storedMaterial)
        {
            storedMaterial = render.sharedMaterial;
        }

        if (render)
        {
            // The queue is read from the current material and set on the copy explicitly, so the
            // copy draws in the same queue as the material it replaces.
            int renderQueue = render.sharedMaterial.renderQueue;
            instanceMaterial = new Material(storedMaterial);
            instanceMaterial.renderQueue = renderQueue;
            render.sharedMaterial = instanceMaterial;
        }
        else
        {
            Destroy(this);
        }
    }

    void Update()
    {
        if (render && render.sharedMaterial)
        {
            render.sharedMaterial.SetColor("_Value1", tex01);
            render.sharedMaterial.SetColor("_Value2", tex02);
            render.sharedMaterial.SetColor("_Value3", tex03);
            render.sharedMaterial.SetColor("_Value4", tex04);
            render.sharedMaterial.SetColor("_Value5", tex05);
            render.sharedMaterial.SetColor("_Value6", tex06);
            render.sharedMaterial.SetColor("_Value7", tex07);
            render.sharedMaterial.SetColor("_Value8", tex08);
            render.sharedMaterial.SetColor("_Value9", tex09);
            render.sharedMaterial.SetColor("_Value10", tex10);
        }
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

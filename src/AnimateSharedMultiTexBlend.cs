/*
 * Writes ten colours into _Value1 to _Value10 of the renderer's shared material every frame, in
 * edit mode too. No copy is made, so the values land on the material asset and show on every
 * renderer that shares it. Start removes the component when there is no renderer.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimateSharedMultiTexBlend : MonoBehaviour
{
    private Renderer render;

    /// <summary>
    /// Defaults are opaque white.
    /// </summary>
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

        if (!render)
        {
            Destroy(this);
        }
    }

    void Update()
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

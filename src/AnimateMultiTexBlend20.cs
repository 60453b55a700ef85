/*
 * Feeds twenty colours into shader properties _Value1 to _Value20 on the renderer's material every
 * frame, in edit mode too. With animatedMaterial set to Instance, Start swaps in a per-renderer
 * copy that keeps the current render queue, and OnDestroy restores the saved material and destroys
 * the copy. With any other setting the colours go straight into the shared material asset, so
 * every renderer using it sees them. Without a renderer the component removes itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimateMultiTexBlend20 : MonoBehaviour
{
    private Material storedMaterial;
    private Material instanceMaterial;
    private Renderer render;

    [SerializeField] private AnimatedMaterialType animatedMaterial = AnimatedMaterialType.Instance;

    /// <summary>
    /// Every colour starts as white with zero alpha.
    /// </summary>
    public Color tex01 = new Color(1, 1, 1, 0);
    public Color tex02 = new Color(1, 1, 1, 0);
    public Color tex03 = new Color(1, 1, 1, 0);
    public Color tex04 = new Color(1, 1, 1, 0);
    public Color tex05 = new Color(1, 1, 1, 0);
    public Color tex06 = new Color(1, 1, 1, 0);
    public Color tex07 = new Color(1, 1, 1, 0);
    public Color tex08 = new Color(1, 1, 1, 0);
    public Color tex09 = new Color(1, 1, 1, 0);
    public Color tex10 = new Color(1, 1, 1, 0);
    public Color tex11 = new Color(1, 1, 1, 0);
    public Color tex12 = new Color(1, 1, 1, 0);
    public Color tex13 = new Color(1, 1, 1, 0);
    public Color tex14 = new Color(1, 1, 1, 0);
    public Color tex15 = new Color(1, 1, 1, 0);
    public Color tex16 = new Color(1, 1, 1, 0);
    public Color tex17 = new Color(1, 1, 1, 0);
    public Color tex18 = new Color(1, 1, 1, 0);
    public Color tex19 = new Color(1, 1, 1, 0);
    public Color tex20 = new Color(1, 1, 1, 0);


    void CreateInstance()
    {
        // create the material instance
        if (null == storedMaterial)
        {
            storedMaterial = render.sharedMaterial;
        }

        // The copy is given the current material's render queue explicitly, so it draws in the
        // same order.
        int renderQueue = render.sharedMaterial.renderQueue;
        instanceMaterial = new Material(storedMaterial);
        instanceMaterial.renderQueue = renderQueue;
        render.sharedMaterial = instanceMaterial;
    }


    void Start()
    {
        render = GetComponent<Renderer>();

        if (render)
        {
            if (animatedMaterial == AnimatedMaterialType.Instance)
            {
                CreateInstance();
            }
        }
        else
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
        render.sharedMaterial.SetColor("_Value11", tex11);
        render.sharedMaterial.SetColor("_Value12", tex12);
        render.sharedMaterial.SetColor("_Value13", tex13);
        render.sharedMaterial.SetColor("_Value14", tex14);
        render.sharedMaterial.SetColor("_Value15", tex15);
        render.sharedMaterial.SetColor("_Value16", tex16);
        render.sharedMaterial.SetColor("_Value17", tex17);
        render.sharedMaterial.SetColor("_Value18", tex18);
        render.sharedMaterial.SetColor("_Value19", tex19);
        render.sharedMaterial.SetColor("_Value20", tex20);
    }

    void OnDestroy()
    {
        // Only Instance mode made a copy, so only then is there a material to restore and a copy
        // to destroy.
        if (animatedMaterial == AnimatedMaterialType.Instance)
        {
            if (render)
            {
                render.sharedMaterial = storedMaterial;
            }

            DestroyImmediate(instanceMaterial);
        }
    }
}

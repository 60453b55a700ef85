/*
 * Writes five colours to _Value1 to _Value5 and five texture offsets to _Tex1 to _Tex5 on the
 * renderer's shared material each frame, in edit mode too. No copy is made, so the changes apply
 * to the material asset and to every renderer that uses it. Without a renderer, Start removes the
 * component.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimateSharedMultiTexBlendFlex : MonoBehaviour
{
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
        render = GetComponent<Renderer>();

        if (!render)
        {
            Destroy(this);
            return;
        }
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
}

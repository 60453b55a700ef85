/*
 * Sets a TextMesh's colour every LateUpdate, in edit mode too. With controlAlpha off, only red,
 * green and blue are copied and the text keeps its own alpha.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimateTextMeshColour : MonoBehaviour
{
    new public Color colour;
    [SerializeField] private bool controlAlpha;

    private TextMesh textMesh;

    void Awake()
    {
        textMesh = gameObject.GetComponent<TextMesh>();
    }

    void LateUpdate()
    {
        if (textMesh)
        {
            if (controlAlpha)
            {
                textMesh.color = colour;
            }
            else
            {
                Color temp = textMesh.color;
                temp.r = colour.r;
                temp.g = colour.g;
                temp.b = colour.b;
                textMesh.color = temp;
            }
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gives its Image a material copy of its own and writes the colour to it every frame; with no Image
/// on the object this throws.
/// </summary>
public class AnimateLoadingIcon : MonoBehaviour
{
    [SerializeField] private Color colour;

    private Image image;

    void Start()
    {
        image = GetComponent<Image>();
        image.material = new Material(image.material);
    }

    void Update()
    {
        image.material.color = colour;
    }
}

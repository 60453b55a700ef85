using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reads image.material every frame; with no Image on the object this throws in Update.
/// </summary>
public class AnimateLoadingIcon : MonoBehaviour
{
    [SerializeField] private Color colour;

    private Image image;

    void Start()
    {
        image = GetComponent<Image>();
    }

    void Update()
    {
        image.material.color = colour;
    }
}

using UnityEngine;

/// <summary>
/// Pushes one float to a per-renderer material copy, writing only when it changed by more than
/// changeThreshold since it was last written.
/// </summary>
[ExecuteInEditMode]
public class AnimateMaterialProperty : MonoBehaviour
{
    [SerializeField] private string propertyName = "_Value";
    [SerializeField] private float changeThreshold = 0.0001f;
    public float value;

    private Renderer render;
    private Material storedMaterial;
    private Material instanceMaterial;

    private float prevValue;
    
    private int prop_Property;


    void Awake()
    {
        prop_Property = Shader.PropertyToID(propertyName);
    }

    void Start()
    {
        render = GetComponent<Renderer>();

        if (render)
        {
            if (null == storedMaterial)
            {
                storedMaterial = render.sharedMaterial;
            }

            instanceMaterial = new Material(storedMaterial);
            render.sharedMaterial = instanceMaterial;
            // The starting value is written too, and later changes are measured from it.
            instanceMaterial.SetFloat(prop_Property, value);
            prevValue = value;
        }
    }

    void Update()
    {
        // Compares with the value last written, so a slow drift is written once it passes the
        // threshold.
        if (changeThreshold < Mathf.Abs(prevValue - value))
        {
            // update the material
            instanceMaterial.SetFloat(prop_Property, value);
            prevValue = value;
        }
    }

    void OnDestroy()
    {
        if (render)
        {
            // Restores the original material before destroying the copy this component made.
            render.sharedMaterial = storedMaterial;
        }

        DestroyImmediate(instanceMaterial);
    }
}

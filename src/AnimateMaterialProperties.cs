/*
 * Drives a colour, a float and the main texture offset on a per-renderer material copy every
 * frame, in edit mode too. Initialise saves the renderer's original material, installs a copy and,
 * with resetAfterUsed, zeroes the offset. It runs in Start, or already in Awake when startFunction
 * is anything other than Start. OnDestroy puts the saved material back and destroys the copy.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimateMaterialProperties : MonoBehaviour
{
    [SerializeField] private StartingFunction startFunction = StartingFunction.Start;
    public Vector2 offset;
    public string propertyName = "_Value";
    public string colourName = "_Color";
    public Color baseColour = Color.white;
    public float value;
    public bool resetAfterUsed = true;

    private Renderer render;
    private Material storedMaterial;
    private Material instanceMaterial;

    private int prop_Colour;
    private int prop_Property;


    void Initialise()
    {
        render = GetComponent<Renderer>();

        if (resetAfterUsed)
        {
            offset = new Vector2(0.0f, 0.0f);
        }

        if (null == storedMaterial)
        {
            storedMaterial = render.sharedMaterial;
        }

        instanceMaterial = new Material(storedMaterial);
        render.sharedMaterial = instanceMaterial;
    }

    
    void Awake()
    {
        if (startFunction != StartingFunction.Start)
        {
            Initialise();
        }
        
        // The names are turned into IDs once here, so editing propertyName or colourName later has
        // no effect on this instance.
        prop_Colour = Shader.PropertyToID(colourName);
        prop_Property = Shader.PropertyToID(propertyName);
    }

    void Start()
    {
        if (startFunction == StartingFunction.Start)
        {
            Initialise();
        }
    }

    void Update()
    {
        // update the material
        instanceMaterial.SetColor(prop_Colour, baseColour);
        instanceMaterial.SetFloat(prop_Property, value);
        instanceMaterial.SetTextureOffset("_MainTex", offset);
    }

    void OnDisable()
    {
        if (resetAfterUsed && render)
        {
            render.sharedMaterial.SetTextureOffset("_MainTex", Vector2.zero);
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

using UnityEngine;
using System.Collections.Generic;
using Gnog;
/// <summary>
/// A component that intelligently swaps textures that flip vertically.
/// </summary>
public class FlippingTextureSwap : MonoBehaviour
{
    public GameObject[] paintingSurfaces;
    
    public Texture correctTexture;
    public Texture[] incorrectTextures;
    
    public bool randomiseTextures;

    [SerializeField]
    private bool flipOnHalfInterpolator;
    
    public Interpolator driveInterpolator;
    // The interpolator switched between 0 and 1
    public Interpolator resultInterpolator;
    
    private int prevValue;
    private bool onTarget;
    
    private List<Texture> textureBucket = new List<Texture>();

    private void RefillTextureBucket()
    {
        // The texture currently on the first surface is used so the refill does not repeat it
        // straight away.
        Texture oldTexture = paintingSurfaces[0].GetComponent<Renderer>().material.mainTexture;
        textureBucket.Clear();
        
        foreach (Texture texture in incorrectTextures)
        {
            textureBucket.Add(texture);
        }
        
        // if the bottom entry in the pile is currently on show, swap it out (a single one cannot be)
        if (1 < textureBucket.Count && textureBucket[0] == oldTexture)
        {
            Texture temp = textureBucket[0];
            textureBucket[0] = textureBucket[1];
            textureBucket[1] = temp;
        }
        
        if (randomiseTextures) 
        {
            // The shuffle runs after the swap, so it can still put the texture on show first
            // again.
            TypedUtility<Texture>.FisherYatesShuffle(textureBucket);
        }
    }
    
    private void GetNewTexture()
    {
        Texture newTexture = null;
        
        if (onTarget)
        {
            newTexture = correctTexture;
        }
        else
        {
            if (0 == textureBucket.Count)
            {
                RefillTextureBucket();
            }
            
            // choose the first entry from the bucket
            newTexture = textureBucket[0];
            
            // pop the bucket
            textureBucket.RemoveAt(0);
        }
        
        // set the texture!
        foreach (GameObject surface in paintingSurfaces)
        {
            surface.GetComponent<Renderer>().material.mainTexture = newTexture;
        }
    }
    
    private void CheckInterpolator()
    {
        int roundedValue = 0;
        
        if (flipOnHalfInterpolator)
        {
            // Rounding changes texture halfway between steps; the integer cast only changes it
            // when a whole step is reached.
            roundedValue = Mathf.RoundToInt(driveInterpolator.Value );
        }
        else
        {
            roundedValue = (int)driveInterpolator.Value;
        }
        
        // With 3 incorrect textures, values 0, 4, 8 and so on are on target.
        if (0 == roundedValue % (incorrectTextures.Length + 1))
        {
            if (!onTarget)
            {
                OnTarget();
            }
        }
        else
        {
            if (onTarget)
            {
                OffTarget();
            }
        }
        
        // A texture is taken only when the step changes, so a bucket entry is used once per step.
        if (prevValue != roundedValue)
        {
            GetNewTexture();
        }
        
        prevValue = roundedValue;
    }
    
    /// <summary>
    /// Flip to target state
    /// </summary>
    private void OnTarget()
    {
        onTarget = true;
        resultInterpolator.GoTo(new SmoothingData(1.0f, 1f), Smoothing.LowPass);
    }
    
    /// <summary>
    /// Flip to non-target state
    /// </summary>
    private void OffTarget()
    {
        onTarget = false;
        resultInterpolator.GoTo(new SmoothingData(0, 1f), Smoothing.LowPass);
    }
    
    // Use this for initialization
    void Start () 
    {
        RefillTextureBucket();
        
        // skip an amount equivalent to the initial value of the interpolator
        if (0f != driveInterpolator.Value)
        {
            // The entries taken on the way up from 0: with drive value 6 and 3 textures, 6 % 4 - 1 = 1,
            // and the texture taken next is the bucket's second.
            int skipCount = ((int)driveInterpolator.Value % (incorrectTextures.Length + 1)) - 1;
            for (int i = 0; i < skipCount; ++i)
            {
                textureBucket.RemoveAt(0);
            }
        }
                
        CheckInterpolator();
    }
    
    // Update is called once per frame
    void Update () 
    {
        CheckInterpolator();
    }
}

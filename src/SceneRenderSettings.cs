/*
 * Holds one scene's fog settings in serialized fields and writes them into the global
 * RenderSettings when the object wakes, so each scene that loads brings its own fog.
 */
using UnityEngine;

public class SceneRenderSettings : MonoBehaviour
{
    public bool fog;
    public Color fogColor;
    public float fogDensity;
    public float fogEndDistance;
    public FogMode fogMode;
    public float fogStartDistance;

    // -----------------------------------------------------------------------------
    private void Reset()
    {
        // Reset runs in the editor when the component is added or reset, copying the current fog
        // values in as defaults.
        fog = RenderSettings.fog;
        fogColor = RenderSettings.fogColor;
        fogDensity = RenderSettings.fogDensity;
        fogEndDistance = RenderSettings.fogEndDistance;
        fogMode = RenderSettings.fogMode;
        fogStartDistance = RenderSettings.fogStartDistance;
     }
    // -----------------------------------------------------------------------------
    void Awake ()
    {
        // RenderSettings is global, so these values replace whatever fog the previous scene left.
        RenderSettings.fog = fog;
        RenderSettings.fogColor = fogColor;
        RenderSettings.fogDensity = fogDensity;
        RenderSettings.fogEndDistance = fogEndDistance;
        RenderSettings.fogMode = fogMode;
        RenderSettings.fogStartDistance = fogStartDistance;
    }
}

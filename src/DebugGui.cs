/*
 * Draws a frame-time and FPS box across the top of the screen, based on a smoothed frame time.
 */
using UnityEngine;

public class DebugGui : MonoBehaviour
{
    float deltaTime;

    public bool showFps = true;

    void ShowFps()
    {
        int W = Screen.width;
        int H = Screen.height;

        // The font height is 5% of screen height, e.g. 54 px at 1080, and the box is two font
        // heights tall.
        float fontSize = H * 0.05f;

        Rect rec = new Rect(0, 0, W, fontSize * 2);
        GUIStyle fpsStyle = new GUIStyle(GUI.skin.box);
        fpsStyle.alignment = TextAnchor.UpperLeft;
        fpsStyle.fontSize = (int)fontSize;
        fpsStyle.normal.textColor = new Color(0.8f, 0.8f, 0.8f, 1);

        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Box(rec, text, fpsStyle);
    }

    void Update()
    {
        // Moves 10% of the way toward each new frame time: 0.020 s followed by a 0.030 s frame
        // gives 0.021 s, shown as 21.0 ms (48 fps).
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        if (showFps)
        {
            ShowFps();
        }
    }
}

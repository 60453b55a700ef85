/*
 * Sizes the main camera as orthographic from a scene object named Camera Blocking, then stretches
 * a quad named Camera Background to fill the view at the far clip plane. Start must size the
 * camera first, because the quad's size is read back from the camera.
 */
using UnityEngine;

public class ForestCameraSetup : MonoBehaviour
{
   public float camBlockingVertFraction = 0.5f; // of visible area

   private GameObject backgroundQuad;
   private GameObject cameraBlocking;
   private int orthoSize;

   //--------------------------------------------------------------------------

   void GetCameraBlocking()
   {
      string cbName = "Camera Blocking";
      cameraBlocking = GameObject.Find(cbName);
      if( null == cameraBlocking ) {
         Debug.LogError("Camera cannot find " + cbName + "!");
         return;
      }

      // The size is half the blocking height divided by the fraction, cut to an int. A height of
      // 300 with fraction 0.5 gives size 300, a 600-unit view of which the blocking fills half. If
      // the object is missing, the size stays 0.
      orthoSize = (int)(cameraBlocking.transform.localScale.y/2.0f/camBlockingVertFraction);
   }

   void SetupBackground()
   {
      string cbName = "Camera Background";
      backgroundQuad = GameObject.Find(cbName);
      if( null == backgroundQuad ) {
         Debug.LogError("Camera cannot find " + cbName + "!");
         return;
      }

      float aspect = (float)Screen.height / (float)Screen.width;
      float orthoHeight = 2.0f * Camera.main.orthographicSize;
      // Width is the view height times screen width over height, so a 600-high view at 1920x1080
      // is about 1067 wide.
      backgroundQuad.transform.localScale = new Vector3(orthoHeight/aspect, orthoHeight, 1.0f);
      backgroundQuad.transform.position = Camera.main.transform.position + Camera.main.farClipPlane * Vector3.forward;
   }

   //--------------------------------------------------------------------------

   void Start()
   {
      GetCameraBlocking();

      Camera.main.orthographic = true; // make sure
      Camera.main.orthographicSize = orthoSize;

      SetupBackground();
   }
}

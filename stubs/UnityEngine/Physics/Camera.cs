// Stand-in for the Unity engine's Camera and its enums: the camera's settings and its real
// perspective or orthographic projection between world, viewport and screen points. The camera
// looks down +z of its transform; screen points are pixels from the bottom-left, and a screen or
// viewport point's z is the distance in front of the camera. Nothing is drawn.
namespace UnityEngine
{
	public enum RenderingPath
	{
		UsePlayerSettings = -1,
		VertexLit = 0,
		Forward = 1,
		DeferredLighting = 2,
		DeferredShading = 3
	}

	public enum StereoTargetEyeMask
	{
		None = 0,
		Left = 1,
		Right = 2,
		Both = 3
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public RenderTexture targetTexture;
		public StereoTargetEyeMask stereoTargetEye = StereoTargetEyeMask.Both;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
		bool customProjection;
		Matrix4x4 projection;

		// The first enabled camera in play tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Object o in EngineHost.FindInPlay(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.CompareTag("MainCamera"))
						return c;
				}
				return null;
			}
		}

		// The player's setting is forward rendering.
		public RenderingPath actualRenderingPath
		{
			get { return renderingPath == RenderingPath.UsePlayerSettings ? RenderingPath.Forward : renderingPath; }
		}

		// The part of the screen drawn to, in pixels: rect clamped to the screen.
		Rect pixelRect
		{
			get
			{
				float x0 = Mathf.Clamp01(rect.xMin), y0 = Mathf.Clamp01(rect.yMin);
				return new Rect(x0 * Screen.width, y0 * Screen.height, (Mathf.Clamp01(rect.xMax) - x0) * Screen.width, (Mathf.Clamp01(rect.yMax) - y0) * Screen.height);
			}
		}

		public float aspect
		{
			get
			{
				Rect p = pixelRect;
				return p.height > 0f ? p.width / p.height : 1f;
			}
		}

		// Built from the settings until a script sets one (as AR code does with the device's).
		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (customProjection)
					return projection;
				if (!orthographic)
					return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
				float h = orthographicSize, w = h * aspect;
				return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
			}
			set
			{
				projection = value;
				customProjection = true;
			}
		}

		// World to the camera's own space, which looks down -z (unscaled by the transform).
		Matrix4x4 WorldToCamera
		{
			get
			{
				Matrix4x4 flip = Matrix4x4.identity;
				flip.m22 = -1f;
				return flip * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 eye = WorldToCamera.MultiplyPoint3x4(position);
			Vector4 clip = projectionMatrix * new Vector4(eye.x, eye.y, eye.z, 1f);
			Rect p = pixelRect;
			return new Vector3(p.x + (clip.x / clip.w + 1f) * 0.5f * p.width, p.y + (clip.y / clip.w + 1f) * 0.5f * p.height, -eye.z);
		}

		// The point at the given distance in front of the camera, on the line through the pixel:
		// the line through the pixel's points on the near and far planes, found in camera space.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect p = pixelRect;
			float nx = (position.x - p.x) / p.width * 2f - 1f, ny = (position.y - p.y) / p.height * 2f - 1f;
			Matrix4x4 inv = projectionMatrix.inverse;
			Vector3 near = inv.MultiplyPoint(new Vector3(nx, ny, -1f)), far = inv.MultiplyPoint(new Vector3(nx, ny, 1f));
			float t = (-position.z - near.z) / (far.z - near.z);
			return WorldToCamera.inverse.MultiplyPoint3x4(near + (far - near) * t);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return ScreenToWorldPoint(new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z));
		}

		// The pixel as a fraction of the camera's rectangle on screen (z kept).
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
		}

		// From the pixel's point on the near plane toward its point on the far plane.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 from = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(from, ScreenToWorldPoint(new Vector3(position.x, position.y, farClipPlane)) - from);
		}
	}
}

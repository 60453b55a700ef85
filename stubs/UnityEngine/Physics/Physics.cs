// Stand-in for the Unity engine's Physics queries, RaycastHit and Collision. Raycast tests the
// enabled colliders of active GameObjects on the mask (triggers too, as the engine's default does)
// and reports the nearest. The host raises trigger and collision messages with SendMessage, e.g.
// go.SendMessage("OnCollisionEnter", new Collision(otherCollider), SendMessageOptions.DontRequireReceiver).
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		// The hit body's transform when the collider belongs to one, else the collider's own.
		public Transform transform
		{
			get
			{
				if (collider == null)
					return null;
				Rigidbody body = collider.GetComponentInParent<Rigidbody>();
				return body != null ? body.transform : collider.transform;
			}
		}
	}

	public class Collision
	{
		// For the host: the collision with the other collider, to pass with OnCollisionEnter.
		public Collision(Collider other)
		{
			collider = other;
		}

		public Collider collider { get; private set; }

		// Like RaycastHit.transform: the other body's transform, or the collider's own.
		public Transform transform
		{
			get { return new RaycastHit { collider = collider }.transform; }
		}

		public GameObject gameObject
		{
			get { return transform.gameObject; }
		}
	}

	public static class Physics
	{
		// Without a mask: every layer but the engine's "Ignore Raycast" (layer 2), at any distance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, Mathf.Infinity, ~(1 << 2));
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Object o in EngineHost.FindInPlay(typeof(Collider)))
			{
				Collider c = (Collider)o;
				float d;
				Vector3 n;
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0 || !c.Cast(ray, maxDistance, out d, out n))
					continue;
				if (found && d >= hitInfo.distance)
					continue;
				found = true;
				hitInfo = new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = c };
			}
			return found;
		}
	}
}

// Stand-in for Unity's physics and camera, plain: a BoxCollider is the unit cube of its transform, a
// SphereCollider a sphere; rigidbodies fall, bounce off boxes and report contacts through
// OnCollisionEnter; Raycast gives the nearest collider; Camera is a perspective camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider
	{
		/// <summary>
		/// The point of the box nearest to p, in world space.
		/// </summary>
		internal Vector3 ClosestPoint(Vector3 p) {
			Vector3 local = transform.InverseTransformPoint(p);
			return transform.TransformPoint(new Vector3(Mathf.Clamp(local.x, -0.5f, 0.5f), Mathf.Clamp(local.y, -0.5f, 0.5f), Mathf.Clamp(local.z, -0.5f, 0.5f)));
		}
	}

	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;

		internal float WorldRadius {
			get {
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }

		public Vector3 position {
			get { return transform.position; }
			set { transform.position = value; }
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
		public GameObject gameObject => collider.gameObject;
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

		const float Bounciness = 0.5f;
		const float Friction = 0.6f;

		static readonly HashSet<(Collider, Collider)> _ignored = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

		public static void IgnoreCollision(Collider a, Collider b, bool ignore = true) {
			if (ignore) {
				_ignored.Add((a, b));
				_ignored.Add((b, a));
			}
			else {
				_ignored.Remove((a, b));
				_ignored.Remove((b, a));
			}
		}

		internal static void Reset() {
			_ignored.Clear();
			_touching.Clear();
		}

		static bool Live(Collider c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

		/// <summary>
		/// One fixed step: gravity and motion for every rigidbody with a sphere, then its contacts
		/// with the boxes: pushed out, bounced, and OnCollisionEnter on both sides when a contact begins.
		/// </summary>
		internal static void Simulate(float dt) {
			var boxes = Object.FindObjectsOfType<BoxCollider>().Where(b => Live(b) && !b.isTrigger).ToList();
			var touching = new HashSet<(Collider, Collider)>();
			var began = new List<(SphereCollider, BoxCollider, Vector3)>();
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>()) {
				SphereCollider sphere = body.GetComponent<SphereCollider>();
				if (body.isKinematic || !Live(sphere) || sphere.isTrigger)
					continue;
				if (body.useGravity)
					body.velocity += gravity * dt;
				body.position += body.velocity * dt;
				foreach (BoxCollider box in boxes) {
					if (_ignored.Contains((sphere, box)))
						continue;
					Vector3 center = body.position;
					Vector3 closest = box.ClosestPoint(center);
					Vector3 offset = center - closest;
					float radius = sphere.WorldRadius;
					if (offset.sqrMagnitude >= radius * radius)
						continue;
					Vector3 normal = offset.sqrMagnitude > 1e-12f ? offset.normalized : -body.velocity.normalized;
					if (normal == Vector3.zero)
						normal = Vector3.up;
					body.position = closest + normal * radius;
					Vector3 velocity = body.velocity;
					float into = Vector3.Dot(velocity, normal);
					if (into < 0) {
						Vector3 along = velocity - normal * into;
						float bounce = -into > 1f ? Bounciness : 0f;
						body.velocity = along * (1 - Friction * dt) - normal * (into * bounce);
					}
					touching.Add((sphere, box));
					if (!_touching.Contains((sphere, box)))
						began.Add((sphere, box, closest));
				}
			}
			_touching = touching;
			foreach (var (sphere, box, point) in began) {
				Send(sphere, box, point);
				Send(box, sphere, point);
			}
		}

		static void Send(Collider self, Collider other, Vector3 point) {
			if (self._destroyed || other._destroyed)
				return;
			var collision = new Collision {
				collider = other,
				contacts = new[] { new ContactPoint { point = point } }
			};
			// Only active and enabled scripts get OnCollisionEnter here, whereas Unity also sends
			// collision messages to disabled MonoBehaviours.
			foreach (MonoBehaviour b in self.gameObject._components.OfType<MonoBehaviour>().ToList())
				if (b.isActiveAndEnabled)
					Messages.Send(b, "OnCollisionEnter", collision);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity) {
			hitInfo = new RaycastHit { distance = float.MaxValue };
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) {
				if (!Live(c))
					continue;
				float d;
				if (c is BoxCollider box ? HitBox(ray, box, out d) : HitSphere(ray, (SphereCollider)c, out d)) {
					if (d <= maxDistance && d < hitInfo.distance)
						hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
				}
			}
			return hitInfo.collider != null;
		}

		static bool HitBox(Ray ray, BoxCollider box, out float distance) {
			Transform t = box.transform;
			Vector3 o = t.InverseTransformPoint(ray.origin);
			Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
			float near = float.MinValue, far = float.MaxValue;
			distance = 0;
			for (int i = 0; i < 3; i++) {
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z;
				float di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				if (Math.Abs(di) < 1e-9f) {
					if (oi < -0.5f || oi > 0.5f)
						return false;
					continue;
				}
				float t1 = (-0.5f - oi) / di, t2 = (0.5f - oi) / di;
				if (t1 > t2)
					(t1, t2) = (t2, t1);
				near = Math.Max(near, t1);
				far = Math.Min(far, t2);
				if (near > far)
					return false;
			}
			if (far < 0)
				return false;
			// A ray that starts inside the box hits it here at distance 0, and one that starts
			// inside a sphere hits its far side in HitSphere. Unity's Raycast does not detect
			// colliders the ray starts inside.
			distance = Math.Max(near, 0);
			return true;
		}

		static bool HitSphere(Ray ray, SphereCollider sphere, out float distance) {
			Vector3 oc = ray.origin - sphere.transform.position;
			float r = sphere.WorldRadius;
			float b = Vector3.Dot(oc, ray.direction);
			float disc = b * b - (oc.sqrMagnitude - r * r);
			distance = 0;
			if (disc < 0)
				return false;
			distance = -b - (float)Math.Sqrt(disc);
			if (distance < 0)
				distance = -b + (float)Math.Sqrt(disc);
			if (distance < 0)
				return false;
			return true;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60;

		float Aspect => (float)Screen.width / Screen.height;

		public Ray ScreenPointToRay(Vector3 p) {
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * tan * Aspect, (p.y / Screen.height * 2 - 1) * tan, 1);
			// The ray starts at the camera position in this stub, whereas Unity's starts on the
			// near clip plane.
			return new Ray(transform.position, transform.rotation * local);
		}

		/// <summary>
		/// Screen pixels from the bottom left; z is the distance in front of the camera.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3((local.x / (local.z * tan * Aspect) + 1) / 2 * Screen.width, (local.y / (local.z * tan) + 1) / 2 * Screen.height, local.z);
		}
	}
}

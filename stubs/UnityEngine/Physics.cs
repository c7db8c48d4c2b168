// Stand-in for the Unity engine's physics, plain: no dynamics. At each fixed step it compares the
// overlaps of the colliders and sends the trigger and collision messages when one begins or ends,
// to the collider's object and the object of the Rigidbody it belongs to. Rays hit solid colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.gameObject.GetComponent<Rigidbody>() != null) return t.gameObject.GetComponent<Rigidbody>();
				return null;
			}
		}
		internal Vector3 Center { get { return transform.TransformPoint(center); } }
		// Box colliders, and mesh colliders by their mesh's extent, are axis-aligned boxes here.
		internal virtual void Box(out Vector3 min, out Vector3 max) { min = max = Center; }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal float Radius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		internal override void Box(out Vector3 min, out Vector3 max) { float r = Radius; min = Center - Vector3.one * r; max = Center + Vector3.one * r; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override void Box(out Vector3 min, out Vector3 max)
		{
			Vector3 half = Vector3.Scale(size, transform.lossyScale) / 2;
			half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
			min = Center - half; max = Center + half;
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		internal override void Box(out Vector3 min, out Vector3 max)
		{
			min = max = Center;
			if (sharedMesh == null) return;
			bool first = true;
			foreach (Vector3 v in sharedMesh.vertices)
			{
				Vector3 p = transform.TransformPoint(v);
				if (first) { min = max = p; first = false; }
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
		}
	}

	/// <summary>
	/// The body only groups colliders and gives a position for the relative velocity. In this stub
	/// isKinematic changes nothing, and there is no gravity or motion, unlike Unity's Rigidbody.
	/// </summary>
	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject;
		public Vector3 relativeVelocity;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public static class Physics
	{
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
		static Dictionary<Object, Vector3> lastPositions = new Dictionary<Object, Vector3>();

		internal static void Reset() { touching.Clear(); lastPositions.Clear(); }

		static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.objects)
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (c is Collider && ((Collider)c).enabled && !c.destroyed) list.Add((Collider)c);
			}
			return list;
		}

		internal static void Step()
		{
			List<Collider> colliders = Colliders();
			List<Rigidbody> bodies = colliders.ConvertAll(c => c.attachedRigidbody);
			Dictionary<Object, Vector3> velocities = new Dictionary<Object, Vector3>();
			Dictionary<Object, Vector3> positions = new Dictionary<Object, Vector3>();
			foreach (Rigidbody rb in bodies)
			{
				if (rb == null || positions.ContainsKey(rb)) continue;
				Vector3 now = rb.transform.position, before;
				positions[rb] = now;
				velocities[rb] = lastPositions.TryGetValue(rb, out before) ? (now - before) / Time.fixedDeltaTime : Vector3.zero;
			}
			lastPositions = positions;

			HashSet<KeyValuePair<Collider, Collider>> now2 = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					if ((ra == null && rb == null) || (ra != null && ra == rb) || !Overlap(a, b)) continue;
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
					now2.Add(pair);
					if (touching.Contains(pair)) continue;
					if (a.isTrigger || b.isTrigger) { Trigger(a, b, "OnTriggerEnter"); Trigger(b, a, "OnTriggerEnter"); }
					else
					{
						Vector3 va = ra == null ? Vector3.zero : velocities[ra], vb = rb == null ? Vector3.zero : velocities[rb];
						Collide(a, b, va - vb);
						Collide(b, a, vb - va);
					}
				}
			// Only pairs with a trigger get an exit message here, and no Stay message is ever
			// sent. Unity also sends OnCollisionExit, and sends OnTriggerStay and OnCollisionStay
			// at each step while contact lasts.
			foreach (KeyValuePair<Collider, Collider> pair in touching)
				if (!now2.Contains(pair) && pair.Key && pair.Value && (pair.Key.isTrigger || pair.Value.isTrigger)
				    && pair.Key.gameObject.activeInHierarchy && pair.Value.gameObject.activeInHierarchy)
				{
					Trigger(pair.Key, pair.Value, "OnTriggerExit");
					Trigger(pair.Value, pair.Key, "OnTriggerExit");
				}
			touching = now2;
		}

		static GameObject Body(Collider c)
		{
			Rigidbody rb = c.attachedRigidbody;
			return rb == null ? c.gameObject : rb.gameObject;
		}

		static void Trigger(Collider self, Collider other, string message)
		{
			if (!self || !other) return;
			Engine.Send(self.gameObject, message, other);
			if (Body(self) != self.gameObject) Engine.Send(Body(self), message, other);
		}

		static void Collide(Collider self, Collider other, Vector3 relativeVelocity)
		{
			if (!self || !other) return;
			Engine.Send(Body(self), "OnCollisionEnter", new Collision { collider = other, gameObject = Body(other), relativeVelocity = relativeVelocity });
		}

		static bool Overlap(Collider a, Collider b)
		{
			SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
			if (sa != null && sb != null) return Vector3.Distance(sa.Center, sb.Center) < sa.Radius + sb.Radius;
			if (sb != null) { Collider t = a; a = b; b = t; sa = sb; }
			Vector3 min, max;
			b.Box(out min, out max);
			if (sa != null)
			{
				Vector3 c = sa.Center;
				Vector3 closest = new Vector3(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y), Mathf.Clamp(c.z, min.z, max.z));
				return Vector3.Distance(c, closest) < sa.Radius;
			}
			Vector3 amin, amax;
			a.Box(out amin, out amax);
			return amin.x < max.x && amax.x > min.x && amin.y < max.y && amax.y > min.y && amin.z < max.z && amax.z > min.z;
		}

		/// <summary>
		/// This overload ignores layers and skips triggers. Unity's overload leaves out the Ignore
		/// Raycast layer and, under default physics settings, also hits triggers.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (Collider c in Colliders())
			{
				if (c.isTrigger) continue;
				float d = Distance(c, ray);
				if (d >= 0 && d < hit.distance) hit = new RaycastHit { collider = c, distance = d };
			}
			return hit.collider != null;
		}

		static float Distance(Collider c, Ray ray)
		{
			SphereCollider s = c as SphereCollider;
			if (s != null)
			{
				Vector3 oc = ray.origin - s.Center;
				float b = Vector3.Dot(oc, ray.direction), disc = b * b - (oc.sqrMagnitude - s.Radius * s.Radius);
				return disc < 0 ? -1 : -b - Mathf.Sqrt(disc);
			}
			Vector3 min, max;
			c.Box(out min, out max);
			float near = float.MinValue, far = float.MaxValue;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-6f) { if (o[i] < lo[i] || o[i] > hi[i]) return -1; continue; }
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2)); far = Math.Min(far, Math.Max(t1, t2));
			}
			return near > far ? -1 : near;
		}

		// A press of the pointer sends OnMouseDown to the solid collider under it.
		internal static void MouseDown()
		{
			Camera cam = Camera.main;
			RaycastHit hit;
			if (cam != null && Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit))
				Engine.Send(hit.collider.gameObject, "OnMouseDown", null);
		}
	}
}

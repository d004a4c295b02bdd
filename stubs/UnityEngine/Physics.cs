// Part of the stand-in for the Unity engine: physics. There is no simulation: colliders and rigidbodies keep
// their state and a host delivers what physics would (OnTriggerEnter...). The layer-masked queries (SphereCast,
// OverlapSphere) test the world boxes of the enabled colliders on active objects; other casts find nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		VelocityChange = 2
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) { hitInfo = new RaycastHit(); return false; }
		public static bool SphereCast(Ray ray, float radius, float distance, int layerMask)
		{
			RaycastHit hit;
			return Sweep(ray.origin, ray.direction, radius, distance, layerMask, out hit);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Sweep(origin, direction.normalized, radius, distance, layerMask, out hitInfo);
		}

		/// <summary>The colliders whose box comes within the radius of the position.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> found = new List<Collider>();
			float[] p = { position.x, position.y, position.z };
			foreach (Collider c in Colliders(layerMask)) {
				float[] lo = Axes(c.bounds.min), hi = Axes(c.bounds.max);
				float sq = 0f;
				for (int i = 0; i < 3; i++) {
					float d = p[i] < lo[i] ? lo[i] - p[i] : p[i] > hi[i] ? p[i] - hi[i] : 0f;
					sq += d * d;
				}
				if (sq <= radius * radius)
					found.Add(c);
			}
			return found.ToArray();
		}

		static float[] Axes(Vector3 v) { return new[] { v.x, v.y, v.z }; }

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			foreach (GameObject go in Engine.sObjects.ToArray())
				if (!go.mDestroyed && go.mActive && (layerMask & (1 << go.mLayer)) != 0)
					foreach (Component c in go.mComponents.ToArray())
						if (c is Collider col && !col.mDestroyed && col.enabled)
							yield return col;
		}

		/// <summary>The nearest box, grown by the radius, met along the direction within the distance; as in Unity,
		/// a box the cast starts inside is not hit.</summary>
		static bool Sweep(Vector3 origin, Vector3 direction, float radius, float distance, int layerMask, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			float[] o = Axes(origin), d = Axes(direction);
			foreach (Collider c in Colliders(layerMask)) {
				float[] lo = Axes(c.bounds.min), hi = Axes(c.bounds.max);
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				int axis = -1;
				for (int i = 0; i < 3; i++) {
					float l = lo[i] - radius, h = hi[i] + radius;
					if (Mathf.Abs(d[i]) < 1E-06f) {
						if (o[i] < l || o[i] > h)
							far = float.NegativeInfinity;
						continue;
					}
					float t1 = (l - o[i]) / d[i], t2 = (h - o[i]) / d[i];
					if (Mathf.Min(t1, t2) > near) {
						near = Mathf.Min(t1, t2);
						axis = i;
					}
					far = Mathf.Min(far, Mathf.Max(t1, t2));
				}
				if (axis < 0 || near < 0f || near > far || near > distance || near >= best)
					continue;
				best = near;
				Vector3 normal = Vector3.zero;
				float s = d[axis] > 0f ? -1f : 1f;
				if (axis == 0) normal.x = s; else if (axis == 1) normal.y = s; else normal.z = s;
				hitInfo.collider = c;
				hitInfo.normal = normal;
			}
			return best <= distance;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		/// <summary>World-space box around the collider.</summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(LocalSize, Abs(transform.lossyScale))); } }

		internal virtual Vector3 LocalSize { get { return Vector3.zero; } }

		static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;

		internal override Vector3 LocalSize { get { return size; } }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
	}

	/// <summary>What OnCollisionEnter receives.</summary>
	public class Collision
	{
		public GameObject gameObject { get; internal set; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool useGravity { get; set; } = true;
		internal bool mSleeping;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (mode == ForceMode.VelocityChange)
				velocity = velocity + force;
			mSleeping = false;
		}

		public void Sleep() { mSleeping = true; }
	}
}

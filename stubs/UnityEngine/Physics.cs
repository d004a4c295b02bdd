// Part of the stand-in for the Unity engine: physics. There is no simulation: colliders and rigidbodies keep
// their state, casts and overlaps find nothing, and a host delivers what physics would (OnTriggerEnter...).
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
		public static bool SphereCast(Ray ray, float radius, float distance, int layerMask) { return false; }

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) { return new Collider[0]; }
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

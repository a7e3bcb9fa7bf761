// Stand-in for the Unity engine: physics types. There is no physics simulation: rays hit nothing and nothing collides; only triggers meet (Engine.Frame's trigger pass).
namespace UnityEngine
{
	public static class Physics
	{
		/// <summary>Always false: there are no colliders to hit in the stand-in.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { return false; }
	}

	public static class LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "", "", "", "", "Equipment", "Wall" };

		public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(names, layerName); }
	}

	public struct RaycastHit { }

	public class Collider : Component
	{
		public bool enabled = true;
		/// <summary>A trigger tells the objects that it starts or stops overlapping (OnTriggerEnter, OnTriggerExit).</summary>
		public bool isTrigger;

		/// <summary>Its box in the world, scaled with its object (no rotation); false for a collider without a shape.</summary>
		internal virtual bool WorldBox(out Vector3 min, out Vector3 max)
		{
			min = max = Vector3.zero;
			return false;
		}
	}

	/// <summary>A box of size around center, in its object's space.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override bool WorldBox(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale;
			Vector3 half = Vector3.Scale(size, s) * 0.5f;
			Vector3 at = transform.position + Vector3.Scale(center, s);
			min = at - half;
			max = at + half;
			return true;
		}
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		/// <summary>No simulation: a force changes the velocity as one step of 1/30 s would.</summary>
		public void AddForce(Vector3 force) { velocity += force / mass * Time.Step; }
	}
}

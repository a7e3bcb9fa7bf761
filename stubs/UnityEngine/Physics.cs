// Stand-in for the Unity engine: physics types. There is no physics simulation: nothing collides and rays hit nothing.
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
	}

	public class BoxCollider : Collider { }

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

namespace MeltaNix {
	using UnityEngine;

	/// <summary>
	/// The push a dying zombie's ragdoll gets: a force at a point, optionally mixed with an
	/// explosion that pushes every bone within radius away from its centre.
	/// </summary>
	public class RagdollEffect {
		public Vector3 force;
		public Vector3 forcePoint;
		public float explosionForce;
		public Vector3 explosionPosition;
		public int radius;

		public void SetForceEffect(Vector3 force, Vector3 at) {
			this.force = force;
			forcePoint = at;
			explosionForce = 0f;
		}

		public void SetMixEffect(Vector3 force, Vector3 pt, float explosionForce, Vector3 explosionPos, int radius) {
			SetForceEffect(force, pt);
			this.explosionForce = explosionForce;
			explosionPosition = explosionPos;
			this.radius = radius;
		}
	}
}

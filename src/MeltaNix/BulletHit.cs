namespace MeltaNix {
	using UnityEngine;

	/// <summary>
	/// Where a bullet crossed a hit collider, and how far from the muzzle.
	/// </summary>
	public class BulletHit {
		public Transform hitObject;
		public Vector3 hitPosition;
		public float distance;
	}
}

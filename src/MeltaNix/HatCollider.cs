namespace MeltaNix {
	using UnityEngine;

	/// <summary>
	/// On a hat: the collider a bullet hits before the head.
	/// </summary>
	public class HatCollider : MonoBehaviour {
		public Collider rigidCollider;
	}
}

namespace MeltaNix {
	using UnityEngine;

	/// <summary>
	/// Marks a hit collider of a zombie (or of its hat or shield): which part it is and the zombie
	/// it belongs to.
	/// </summary>
	public class HeadPart : MonoBehaviour {
		public Transform zombieRoot;
		public BodyPart part;
	}
}

namespace MeltaNix {
	using UnityEngine;

	/// <summary>
	/// On a thrown object: set while it is in flight and can hurt.
	/// </summary>
	public class ThrowableItem : MonoBehaviour {
		public bool isActive;
	}
}

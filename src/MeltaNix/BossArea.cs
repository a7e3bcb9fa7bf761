namespace MeltaNix {
	using UnityEngine;

	/// <summary>
	/// Marks the area a boss keeps to.
	/// </summary>
	public class BossArea : MonoBehaviour {
	}
}

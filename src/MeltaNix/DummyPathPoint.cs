namespace MeltaNix {
	using UnityEngine;

	/// <summary>
	/// A waypoint of the boss guards' paths (DummyPathSelector).
	/// </summary>
	public class DummyPathPoint : MonoBehaviour {
	}
}

namespace MeltaNix {
	using UnityEngine;

	/// <summary>
	/// A scene pool of prefab instances (GameController.explorerPool, meshPool).
	/// </summary>
	public class PrefabPool : MonoBehaviour {
	}
}

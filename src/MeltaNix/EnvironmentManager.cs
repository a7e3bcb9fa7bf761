namespace MeltaNix {
	using UnityEngine;

	/// <summary>
	/// Holds the destructible objects of the battle scene and takes them back once they are
	/// destroyed.
	/// </summary>
	public class EnvironmentManager : SingletonMono<EnvironmentManager> {
		/// <summary>
		/// Sets up its destructible objects (its children) for a new battle.
		/// </summary>
		public void Init() {
			foreach (DestructibleObject obj in GetComponentsInChildren<DestructibleObject>()) {
				obj.Init(SpawnKind.Environment);
			}
		}

		public void DestroyEnvironment(GameObject obj, DynamicObjectKind kind) {
			obj.SetActive(false);
		}
	}
}

namespace MeltaNix {
	using UnityEngine;

	/// <summary>
	/// Takes back the destructible objects of the battle scene once they are destroyed.
	/// </summary>
	public class EnvironmentManager : SingletonMono<EnvironmentManager> {
		public void DestroyEnvironment(GameObject obj, DynamicObjectKind kind) {
			obj.SetActive(false);
		}
	}
}

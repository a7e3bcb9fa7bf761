namespace MeltaNix {
	using UnityEngine;

	/// <summary>
	/// Spawns the loose limb a zombie drops, from "Prefab/Zombie/Parts/Type_Slot", where the
	/// zombie stands; null when the zombie has no such limb model.
	/// </summary>
	public class ZombieModelLoader : Singleton<ZombieModelLoader> {
		public void LoadModel(ZombieType type, ZombiePartSlot slot, ZombieBase zombie, out GameObject part) {
			Object model = Resources.Load("Prefab/Zombie/Parts/" + type + "_" + slot);
			part = model != null ? Object.Instantiate(model) as GameObject : null;
			if (part != null) {
				part.transform.position = zombie.transform.position + Vector3.up;
			}
		}
	}
}

namespace MeltaNix {
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Holds every zombie of the battle ("GAARPSAI/ZombiePoolManager"). Zombies are made from the
	/// prefab "Prefab/Zombie/" + their record's name and reused once despawned.
	/// </summary>
	public class ZombiePool : MonoBehaviour {
		public List<ZombieBase> zombiesSpawned = new List<ZombieBase>();
		/// <summary>
		/// The zombies whose collider is on (in action and alive), for the gun's hit test.
		/// </summary>
		[HideInInspector]
		public List<ZombieBase> activeZombies = new List<ZombieBase>();

		/// <summary>
		/// Returns an active zombie of the record's kind at pos, reusing a despawned one if there is
		/// one. The caller goes on with Init(zombieId, biasHealth) and StartAction.
		/// </summary>
		public ZombieBase SpawnZombie(int zombieId, Vector3 pos) {
			string kind = Singleton<ConfigManager>.instance.configZombie.GetZombieRecord(zombieId).name;
			ZombieBase zombie = zombiesSpawned.Find(z => !z.gameObject.activeSelf && z.name == kind);
			if (zombie == null) {
				GameObject zombieObject = Instantiate(Resources.Load("Prefab/Zombie/" + kind)) as GameObject;
				zombieObject.name = kind;
				zombieObject.transform.parent = transform;
				zombie = zombieObject.GetComponent<ZombieBase>();
				zombiesSpawned.Add(zombie);
			}
			zombie.transform.position = pos;
			zombie.gameObject.SetActive(true);
			return zombie;
		}

		public void DeSpawnZombie(Transform zombie) {
			zombie.gameObject.SetActive(false);
			CacheActiveColliders();
		}

		public void CacheActiveColliders() {
			activeZombies.Clear();
			foreach (ZombieBase zombie in zombiesSpawned) {
				if (zombie.gameObject.activeSelf && zombie.collider.enabled) {
					activeZombies.Add(zombie);
				}
			}
		}
	}
}

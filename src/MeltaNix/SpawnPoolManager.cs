namespace MeltaNix
{
	using System.Collections.Generic;

	/// <summary>
	/// Returns every pooled effect and every spawned zombie to its pool, at battle end and on the map.
	/// </summary>
	public class SpawnPoolManager : SingletonMono<SpawnPoolManager>
	{
		public void DespawnAll()
		{
			foreach (SpawnPool pool in FindObjectsOfType<SpawnPool>())
			{
				pool.ClearAll();
			}
			ZombiePool zombies = SingletonMono<GameController>.instance.zombilePool;
			if (zombies != null)
			{
				foreach (ZombieBase zombie in new List<ZombieBase>(zombies.zombiesSpawned))
				{
					zombie.Despawn();
				}
			}
		}
	}
}

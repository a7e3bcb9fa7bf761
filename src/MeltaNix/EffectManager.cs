namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// Spawns effects by Resources path from one pool, which SpawnPoolManager.DespawnAll empties.
    /// An effect whose asset does not exist spawns as null.
    /// </summary>
    public class EffectManager : SingletonMono<EffectManager>
    {
        private const string ExplosionZombiePath = "Effect/ExplosionZombie";

        public void DeSpawnEff(Transform effect)
        {
            PoolManager.Pools["Effects"].Despawn(effect, true);
        }

        /// <summary>
        /// Loads the effect's asset ahead of its first spawn.
        /// </summary>
        public void InitEff(string path)
        {
            Resources.Load(path);
        }

        public void PlayEffectExplosionZombie(Vector3 pos)
        {
            GameObject effect = SpawnEff(ExplosionZombiePath);
            if (effect != null)
            {
                effect.transform.position = pos;
            }
        }

        public GameObject SpawnEff(string path)
        {
            GameObject prefab = Resources.Load(path) as GameObject;
            if (prefab == null)
            {
                return null;
            }
            return PoolManager.Pools["Effects"].Spawn(prefab.transform).gameObject;
        }
    }
}

/*
 * Spawns the ice-explosion effect through EffectManager's pool and moves it to the zombie's
 * position, but only when the asset exists and a spawn is returned.
 */
namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// Plays the effects of special deaths.
    /// </summary>
    public class EffectSpawner : Singleton<EffectSpawner>
    {
        private const string IceExplosionPath = "Effect/IceExplosion";

        public void PlayEffectIceExplosionZombie(Vector3 pos)
        {
            GameObject effect = SingletonMono<EffectManager>.instance.SpawnEff(IceExplosionPath);
            if (effect != null)
            {
                effect.transform.position = pos;
            }
        }
    }
}

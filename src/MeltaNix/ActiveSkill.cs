/*
 * Holds what every player-triggered skill shares: the zombies it affected, its stats, weapon type,
 * status, elapsed time, cooldown and a finish callback. Subclasses supply the mana check, the two
 * hit hooks and the per-frame update.
 */
namespace MeltaNix
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// A skill the player triggers: its config, the zombies it caught, and its cooldown.
    /// </summary>
    public abstract class ActiveSkill
    {
        public List<ZombieHitInfo> zombiesAffected;
        public SkillStats fireSpABConfig;
        public SkillWeaponType skilltype;
        public ActionStatus status;
        public float timeElapsed;
        public int timeCooldown;
        public Action onfinishedUserSpAb;

        public abstract void Initialize();

        public abstract bool isEnoughMana(int curMana);

        public abstract void OnFirstHit();

        public abstract void OnFirstHit(GameObject behitObject, Vector3 pointHit);

        public abstract void OnLastHit();

        public abstract void OnUpdate(float deltaTime);

        /// <summary>
        /// Protected, so code outside the skill hierarchy cannot run the search directly.
        /// </summary>
        protected abstract void FindZombies(GameObject behitObject, Vector3 pointHit);
    }
}

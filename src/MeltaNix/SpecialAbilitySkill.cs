/*
 * Runs a special ability skill. Initialize picks the configuration matching skilltype from the
 * game controller. OnFirstHit gathers zombies near the hit point and starts the ability effect on
 * each of them. FindZombies rebuilds zombiesAffected on every call: the directly hit zombie comes
 * first at distance 0, followed by every other initialized, living spawned zombie within the
 * config's areaOfEffect, ordered by distance. The cooldown counts down in whole seconds in
 * OnUpdate, and the skill becomes Ready once it reaches 0. isEnoughMana always returns true.
 */
namespace MeltaNix
{
    using FendaRel;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class SpecialAbilitySkill : ActiveSkill
    {
        protected override void FindZombies(UnityEngine.GameObject behitObject, Vector3 pointHit)
        {
            Vector3 position = pointHit;
            ZombieBase hitZombie = null;
            if (behitObject != null)
            {
                hitZombie = behitObject.GetComponent<ZombieBase>();
            }
            // The list is reused between hits and only created on first use.
            if (this.zombiesAffected != null)
            {
                this.zombiesAffected.Clear();
            }
            else
            {
                this.zombiesAffected = new List<ZombieHitInfo>();
            }
            float areaOfEffect = this.fireSpABConfig.areaOfEffect;
            if (hitZombie != null)
            {
                this.zombiesAffected.Add(new ZombieHitInfo(0f, hitZombie));
            }
            Vector3 zombiePosition = Vector3.zero;
            foreach (ZombieBase zombie in SingletonMono<GameController>.instance.zombilePool.zombiesSpawned)
            {
                if ((hitZombie != zombie) && zombie.IsInitialized())
                {
                    zombiePosition = zombie.transform.position;
                    // areaOfEffect is passed to Approx as the range that decides which zombies
                    // count as near.
                    if (FendaRel.VectorExtensions.Approx(position, zombiePosition, areaOfEffect) && !zombie.isDead())
                    {
                        this.zombiesAffected.Add(new ZombieHitInfo(Vector3.Distance(position, zombiePosition), zombie));
                    }
                }
            }
            // Ascending distance puts the directly hit zombie at the front. List.Sort is not
            // stable, so ties at distance 0 have no fixed order.
            this.zombiesAffected.Sort(delegate (ZombieHitInfo z1, ZombieHitInfo z2)
            {
                return z1.distance.CompareTo(z2.distance);
            });
        }

        public override void Initialize()
        {
            // The five checks are independent. A type matching none of them leaves fireSpABConfig
            // unchanged, and a null config only logs an error.
            if (this.skilltype == SkillWeaponType.Fire)
            {
                this.fireSpABConfig = SingletonMono<GameController>.instance.GetTotalFireSkill();
            }
            if (this.skilltype == SkillWeaponType.Ice)
            {
                this.fireSpABConfig = SingletonMono<GameController>.instance.GetTotalIceSkill();
            }
            if (this.skilltype == SkillWeaponType.FireEnvir)
            {
                this.fireSpABConfig = SingletonMono<GameController>.instance.GetTotalFireEnvirSkill();
            }
            if (this.skilltype == SkillWeaponType.FireMiniGrenade)
            {
                this.fireSpABConfig = SingletonMono<GameController>.instance.GetTotalFireMiniGrenadeSkill();
            }
            if (this.skilltype == SkillWeaponType.FireSpecal)
            {
                this.fireSpABConfig = SingletonMono<GameController>.instance.GetTotalFireSpecialSkill();
            }
            if (this.fireSpABConfig == null)
            {
                Debug.LogError("Can not find " + this.skilltype);
            }
            this.status = ActionStatus.Ready;
            this.timeElapsed = 0f;
            this.timeCooldown = 0;
        }

        public void Initialize(SkillWeaponType aniSkill)
        {
            this.skilltype = aniSkill;
            this.Initialize();
        }

        public override bool isEnoughMana(int curMana)
        {
            return true;
        }

        public override void OnFirstHit()
        {
            // Without a hit target, the ability is centred on the player's position.
            this.OnFirstHit(null, SingletonMono<GameController>.instance.player.transform.position);
        }

        public override void OnFirstHit(UnityEngine.GameObject behitObject, Vector3 pointHit)
        {
            this.FindZombies(behitObject, pointHit);
            int fullEffectCount;
            // Sets how many of the nearest zombies get true as the last InitializeSpAb argument: 3
            // on High, 1 on Medium, 0 otherwise.
            if (DevicePerformance.instance.performanceLevel == DevicePerformance.PerformanceLevel.High)
            {
                fullEffectCount = 3;
            }
            else if (DevicePerformance.instance.performanceLevel == DevicePerformance.PerformanceLevel.Medium)
            {
                fullEffectCount = 1;
            }
            else
            {
                fullEffectCount = 0;
            }
            int index = 0;
            foreach (ZombieHitInfo hit in this.zombiesAffected)
            {
                // index is raised before the comparison, so it counts from 1. On High, entries 1
                // to 3 get true and the rest false; on Low, none do.
                index++;
                hit.zombie.zombieSbApEffControl.InitializeSpAb(this.fireSpABConfig, pointHit, this.skilltype, index <= fullEffectCount);
            }
            // A Step3 effect name from config, if there is one, is spawned at the hit point.
            string skillSpAbEff = Singleton<ConfigManager>.instance.configSkillSpAbEff.GetSkillSpAbEff(this.skilltype, SkillEffectStep.Step3);
            if (!string.IsNullOrEmpty(skillSpAbEff))
            {
                UnityEngine.GameObject effect = SingletonMono<HpBarManager>.instance.SpawnEff(skillSpAbEff);
                if (effect != null)
                {
                    effect.transform.position = pointHit;
                }
            }
            // The finished callback fires after the effects start, even when no zombie was found.
            if (this.onfinishedUserSpAb != null)
            {
                this.onfinishedUserSpAb();
            }
        }

        public override void OnLastHit()
        {
        }

        public override void OnUpdate(float deltaTime)
        {
            // Example: with timeCooldown 2 and frames of 0.6 s, elapsed reaches 1.2 on the second
            // frame, leaving 0.2 and cooldown 1. Status becomes Ready on the first update after
            // the cooldown reaches 0.
            if (this.timeCooldown > 0)
            {
                this.timeElapsed += deltaTime;
                if (this.timeElapsed >= 1f)
                {
                    this.timeElapsed -= 1f;
                    this.timeCooldown--;
                }
            }
            else
            {
                this.status = ActionStatus.Ready;
            }
        }
    }
}

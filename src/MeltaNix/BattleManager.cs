/*
 * Tracks one battle: per-battle counters that Init zeroes, the list of live zombies, and two
 * reward lists where each added entry gets an inactive result-screen item made from the reward
 * prefab. Item drops pay game or pay money at once, while total rewards merge by gift type. Init
 * also destroys the spawned items and resets the static shot counters and the controller's win and
 * end flags, so it must run before each battle.
 */
namespace MeltaNix
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// One battle's counters, live zombies and rewards; Init starts a battle afresh. Rewards of a
    /// type add up in one entry, shown on the result screen by a "Prefab/UI/Result/RewardItem".
    /// </summary>
    public class BattleManager : SingletonMono<BattleManager>
    {
        /// <summary>
        /// Despawned zombies wait here, out of every shot.
        /// </summary>
        public static Vector3 ZOMBIE_HIDDEN_PLACE = new Vector3(0f, -1000f, 0f);

        private const string RewardItemPath = "Prefab/UI/Result/RewardItem";

        public float timePow;
        public float currentTimePow;

        /// <summary>
        /// Per-battle tallies; Init sets each of them back to zero.
        /// </summary>
        public int CountZBDeadAtOneShot;
        public int CountZBDeadAtOneSkill;
        public int CountZBDeadAtOneReload;
        public int deadByShotBody;
        public int CounterHeadShotPerBattle;
        public int CountPlayerBehit;
        public bool isPlayerLowHP;
        public bool isAttacked;
        public int numberOfShootedAmmo;
        public int numberOfShootedAmmoOnZombie;
        public int totalZombie;

        /// <summary>
        /// Entries of totalReward and itemDrops pair with the objects in goTotalRewards and
        /// itemDropGOs; those lists own the objects, and Init destroys them.
        /// </summary>
        public List<RewardData> totalReward = new List<RewardData>();
        public List<RewardData> itemDrops = new List<RewardData>();
        public List<GameObject> goTotalRewards = new List<GameObject>();
        public List<GameObject> itemDropGOs = new List<GameObject>();
        public int xpUsed;
        public int gm;
        public int pm;

        /// <summary>
        /// Zombies spawned and not yet dead; a wave is cleared when this is empty.
        /// </summary>
        public List<ZombieBase> aliveZombies = new List<ZombieBase>();

        /// <summary>
        /// A gift picked up in battle: shown with the result, paid at once.
        /// </summary>
        public void AddItemDrop(RewardData drop)
        {
            drop.goAct = NewRewardItem(itemDropGOs);
            itemDrops.Add(drop);
            // Only game money and pay money are paid here; other gift types are only listed.
            if (drop.typeGift == GiftType.GameMoney)
            {
                SingletonMono<GameController>.instance.AddGameMoney(drop.number);
            }
            else if (drop.typeGift == GiftType.PayMoney)
            {
                SingletonMono<GameController>.instance.AddPayMoney(drop.number);
            }
        }

        /// <summary>
        /// Paid when the result screen shows it.
        /// </summary>
        public void AddTotalReward(RewardData reward)
        {
            // Merging keeps one entry per gift type: adding 50 and then 30 of GameMoney leaves one
            // entry of 80, and the second reward gets no item object.
            RewardData same = totalReward.Find(r => r.typeGift == reward.typeGift);
            if (same != null)
            {
                same.number += reward.number;
                return;
            }
            reward.goAct = NewRewardItem(goTotalRewards);
            totalReward.Add(reward);
        }

        public BattleConfig GetBattleConfig()
        {
            GameController gc = SingletonMono<GameController>.instance;
            // Looked up through the selected mission's battleInfoID.
            return gc.GetConfigByID(gc.GetCurMissionSelect().battleInfoID);
        }

        public float GetBiasReward()
        {
            return GetBattleConfig().biasReward;
        }

        public void Init()
        {
            // The shot statistics are static, so without this they would carry over between
            // battles.
            BulletShotRegistry.zombieKilled = 0;
            BulletShotRegistry.headShots = 0;
            BulletShotRegistry.headShotContinuously = 0;
            timePow = 0f;
            currentTimePow = 0f;
            CountZBDeadAtOneShot = 0;
            CountZBDeadAtOneSkill = 0;
            CountZBDeadAtOneReload = 0;
            deadByShotBody = 0;
            CounterHeadShotPerBattle = 0;
            CountPlayerBehit = 0;
            isPlayerLowHP = false;
            isAttacked = false;
            numberOfShootedAmmo = 0;
            numberOfShootedAmmoOnZombie = 0;
            totalZombie = 0;
            xpUsed = 0;
            gm = 0;
            pm = 0;
            totalReward.Clear();
            itemDrops.Clear();
            // Destroyed before the lists are cleared; otherwise the items would stay in the scene
            // with nothing referring to them.
            foreach (GameObject go in goTotalRewards)
            {
                Destroy(go);
            }
            foreach (GameObject go in itemDropGOs)
            {
                Destroy(go);
            }
            goTotalRewards.Clear();
            itemDropGOs.Clear();
            aliveZombies.Clear();
            GameController gc = SingletonMono<GameController>.instance;
            gc.IsWin = false;
            gc.isGameEnded = false;
        }

        private GameObject NewRewardItem(List<GameObject> items)
        {
            // Starts inactive, so nothing appears until it is shown.
            GameObject item = Instantiate(Resources.Load(RewardItemPath)) as GameObject;
            item.SetActive(false);
            items.Add(item);
            return item;
        }

        public void ReallyDead(ZombieBase zombie)
        {
            // List.Remove does nothing for an absent zombie, so this and ZombieDestroyed can both
            // run for the same zombie.
            aliveZombies.Remove(zombie);
        }

        public void ZombieDestroyed(ZombieBase zombie)
        {
            aliveZombies.Remove(zombie);
        }
    }
}

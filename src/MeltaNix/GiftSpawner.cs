namespace MeltaNix
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Drops the gifts of killed zombies as "Prefab/Gift/Gift" pickups (a DestructibleObject) under it. A
    /// gift shot before it vanishes is picked up: BattleManager pays it and lists it. Gifts left at
    /// the end of a battle go with its scene.
    /// </summary>
    public class GiftSpawner : MonoBehaviour
    {
        private const string GiftPath = "Prefab/Gift/Gift";

        private Dictionary<DestructibleObject, SkillEffectRecord> gifts = new Dictionary<DestructibleObject, SkillEffectRecord>();

        public void CreateGift(SkillEffectRecord gift, Vector3 pos)
        {
            GameObject go = Instantiate(Resources.Load(GiftPath)) as GameObject;
            go.transform.parent = transform;
            go.transform.position = pos;
            DestructibleObject pickup = go.GetComponent<DestructibleObject>();
            pickup.Init(SpawnKind.Gift);
            gifts[pickup] = gift;
        }

        private void Update()
        {
            foreach (DestructibleObject pickup in new List<DestructibleObject>(gifts.Keys))
            {
                if (pickup == null)
                {
                    gifts.Remove(pickup);
                }
                else if (pickup.Destroyed())
                {
                    RewardData drop = new RewardData();
                    drop.typeGift = gifts[pickup].typeGiftReward == RewardType.PayMoney ? GiftType.PayMoney : GiftType.GameMoney;
                    drop.number = gifts[pickup].value;
                    SingletonMono<BattleManager>.instance.AddItemDrop(drop);
                    gifts.Remove(pickup);
                }
            }
        }
    }
}

namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// Spawns the headshot gold popups; each returns itself through its ShotPopupLifetime.
    /// </summary>
    public class ShotPopupPool : MonoBehaviour
    {
        /// <summary>
        /// The popup of each ShotEffectType, by its value: a ShotPopupLifetime with a UILabel child.
        /// </summary>
        public GameObject[] popups;

        public void CreateShotEffect(ShotEffectType type, Vector3 pos, ushort amount)
        {
            Transform popup = PoolManager.Pools["ShotPopups"].Spawn(popups[(int) type].transform);
            popup.position = pos;
            popup.GetComponentInChildren<UILabel>().text = "+" + amount;
            popup.GetComponent<ShotPopupLifetime>().Init(this);
        }

        public void Despawn(GameObject popup)
        {
            PoolManager.Pools["ShotPopups"].Despawn(popup.transform, true);
        }
    }
}

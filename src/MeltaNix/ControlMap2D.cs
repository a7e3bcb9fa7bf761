namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// The big map screen with its shop and its pre-battle equip step.
    /// </summary>
    public class ControlMap2D : MonoBehaviour
    {
        public ShopController controlShop;

        public BattleEquipPanel battleEquip;

        /// <summary>
        /// Runs the map's background work, stopped when a battle is quit.
        /// </summary>
        public MonoBehaviour botexture;

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}

namespace MeltaNix
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// The gun shop: one ShopItemView cell per gun, cloned from itemTemplate and named after it and
    /// the gun's id ("ShopItem3"), and the card of the clicked gun.
    /// </summary>
    public class ShopController : MonoBehaviour
    {
        public ShopItemView itemTemplate;

        public UIScrollView dragablePanel;

        public ControlInfoItemShop ctrInfoItemShop;

        private List<ShopItemView> items = new List<ShopItemView>();

        private ShopItemView lastClick;

        public void ShowShop()
        {
            gameObject.SetActive(true);
            if (items.Count == 0)
            {
                foreach (GunConfig config in ConfigManager.instance.configItem.GetAllConfig())
                {
                    GameObject cell = Object.Instantiate(itemTemplate.gameObject) as GameObject;
                    cell.name = itemTemplate.gameObject.name + config.idItem;
                    cell.transform.parent = itemTemplate.transform.parent;
                    cell.SetActive(true);
                    ShopItemView view = cell.GetComponent<ShopItemView>();
                    view.controlShop = this;
                    view.SetDataView(config, dragablePanel);
                    items.Add(view);
                }
            }
            foreach (ShopItemView view in items)
            {
                view.Refresh();
            }
        }

        /// <summary>
        /// Opens the shop on the gun idItem.
        /// </summary>
        public void ShowShop(int idItem)
        {
            ShowShop();
            ShopItemView view = items.Find(v => v.itemConfig.idItem == idItem);
            OnClickItemShop(view.itemConfig, view);
            AdjustBarSliderByItem(view);
        }

        public void OnClickItemShop(GunConfig itemConfig, ShopItemView view)
        {
            lastClick = view;
            ctrInfoItemShop.SetItem(itemConfig.idItem);
        }

        /// <summary>
        /// Scrolls the list so the cell is in view.
        /// </summary>
        public void AdjustBarSliderByItem(ShopItemView view)
        {
            dragablePanel.verticalScrollBar.value = items.Count > 1 ? (float)items.IndexOf(view) / (items.Count - 1) : 0f;
        }

        public void RefreshItemLastClick()
        {
            if (lastClick != null)
            {
                lastClick.Refresh();
            }
        }

        /// <summary>
        /// Puts the owned gun in the first slot (reached by SendMessage).
        /// </summary>
        private void EquipItem(int idItem)
        {
            if (!GameController.instance.CheckHaveGun(idItem))
            {
                return;
            }
            GameController.instance.EquipedItems(DefaultValues.Default_SlotEqui1, idItem);
            foreach (ShopItemView view in items)
            {
                view.Refresh();
            }
        }
    }
}

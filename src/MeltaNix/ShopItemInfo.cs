/*
 * Holds one shop entry's display and price data as a value type.
 */
namespace MeltaNix
{
    using UnityEngine;

    public struct ShopItemInfo
    {
        public bool isShow;
        public string nameIcon;
        public string nameItem;
        public int amount;
        public string strX;
        public int price;
        public PriceType priceType;
        public ShopItemInfo(bool isShow, string nameIcon, string nameItem, int amount, string strX, int price, PriceType priceType)
        {
            this.isShow = isShow;
            this.nameIcon = nameIcon;
            this.nameItem = nameItem;
            this.amount = amount;
            this.strX = strX;
            this.price = price;
            this.priceType = priceType;
        }

        /// <summary>
        /// Builds an entry with only the visibility flag set: empty strings, amount and price 0,
        /// and price type Unknown. A struct constructor must assign every field.
        /// </summary>
        public ShopItemInfo(bool isShow)
        {
            this.isShow = isShow;
            this.nameIcon = string.Empty;
            this.nameItem = string.Empty;
            this.amount = 0;
            this.strX = string.Empty;
            this.price = 0;
            this.priceType = PriceType.Unknown;
        }
    }
}

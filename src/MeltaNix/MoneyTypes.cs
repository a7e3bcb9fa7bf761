namespace MeltaNix
{
    /// <summary>
    /// The currencies: GameMoney is cash, PayMoney is gold.
    /// </summary>
    public class MoneyTypes
    {
        public enum eTypeMoney
        {
            GameMoney,
            PayMoney
        }
    }
}

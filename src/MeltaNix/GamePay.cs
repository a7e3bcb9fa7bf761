namespace MeltaNix
{
    /// <summary>
    /// Pays the battle's game money to the player.
    /// </summary>
    public class GamePay
    {
        public static GamePay instance = new GamePay();

        public void Add(int amount)
        {
            SingletonMono<GameController>.instance.AddGameMoney(amount);
        }
    }
}

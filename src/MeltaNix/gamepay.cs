namespace MeltaNix
{
    /// <summary>
    /// Pays the battle's game money to the player.
    /// </summary>
    public class gamepay
    {
        public static gamepay _gamepay = new gamepay();

        public void Add(int amount)
        {
            SingletonMono<GameController>.instance.AddGameMoney(amount);
        }
    }
}

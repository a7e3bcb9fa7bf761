namespace MeltaNix {
	/// <summary>
	/// Zombie kinds, as in ZombieRecord.zombieType.
	/// </summary>
	public enum ZombieType {
		None = 0,
		Machinist = 1,
		Policeman = 2,
		Homeless = 3,
		CrawlCeiling = 4,
		Spider = 6,
		Rocky = 9,
		Dog = 13,
		Desmodus = 15,
		Venom = 16,
		Boomer = 18,
		Troll = 19,
		Toad = 20
	}
}

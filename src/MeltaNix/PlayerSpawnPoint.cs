namespace MeltaNix
{
	/// <summary>
	/// Where GameController.Init places the player in a battle scene.
	/// </summary>
	public class PlayerSpawnPoint : SingletonMono<PlayerSpawnPoint>
	{
	}
}

namespace MeltaNix {
	/// <summary>
	/// The player's last attack.
	/// </summary>
	public enum PlayerAction {
		FireGun,
		FireMGL
	}
}

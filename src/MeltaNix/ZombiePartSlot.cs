namespace MeltaNix {
	/// <summary>
	/// Loose limbs a zombie can drop.
	/// </summary>
	public enum ZombiePartSlot {
		HandL,
		HandR,
		Head,
		LegL,
		LegR
	}
}

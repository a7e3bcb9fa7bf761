namespace MeltaNix {
	/// <summary>
	/// The kind of weapon hit; ShotGun (2) is also the gunType of shotguns.
	/// </summary>
	public enum HitType {
		AutoAim,
		Lightning,
		ShotGun
	}
}

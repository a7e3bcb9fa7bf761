namespace MeltaNix {
	/// <summary>
	/// Clips of a shield; the value name is the clip name.
	/// </summary>
	public enum ShieldAnimation {
		AnimIdle,
		AnimMove,
		AnimAttack,
		AnimBehit,
		AnimDead
	}
}

namespace MeltaNix {
	/// <summary>
	/// What a zombie is doing; the animator int CurrentStatus.
	/// </summary>
	public enum ZombieStateType {
		None,
		Idle,
		Move,
		Attack,
		BeHit,
		Dead,
		ChangeState,
		Appear,
		Stand,
		Landing
	}
}

namespace MeltaNix {
	/// <summary>
	/// Animator layers of the zombie state managers; the animator ints CurrentState and NextState.
	/// </summary>
	public enum StateManagerType {
		None,
		Normal,
		Crawl,
		BringShield,
		Toad
	}
}

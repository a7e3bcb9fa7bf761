namespace MeltaNix {
	/// <summary>
	/// Locks that keep a zombie's state manager from taking new actions.
	/// </summary>
	[System.Flags]
	public enum StateLock {
		Attacking = 1,
		BeHitting = 2,
		BeingDead = 4,
		ChangingState = 8,
		Disappear = 16,
		Appear = 32
	}
}

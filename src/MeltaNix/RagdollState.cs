namespace MeltaNix {
	/// <summary>
	/// The deaths that turn a zombie into a ragdoll.
	/// </summary>
	[System.Flags]
	public enum RagdollState {
		None = 0,
		DeadSpecialState = 1,
		DeadByShortGun = 2,
		DeadNormally = 4,
		DeadBySkill = 8,
		All = 15
	}
}

namespace MeltaNix {
	/// <summary>
	/// The skill behind a hit or death; SpecState is a death during a special state.
	/// </summary>
	public enum SkillType {
		None,
		Fire,
		SpecState,
		Ice,
		Lightning
	}
}

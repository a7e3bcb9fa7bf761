namespace MeltaNix {
	/// <summary>
	/// How a destructible object was spawned.
	/// </summary>
	public enum SpawnKind {
		Gift,
		Environment
	}
}

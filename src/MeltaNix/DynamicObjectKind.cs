namespace MeltaNix {
	/// <summary>
	/// Kinds of destructible scene objects.
	/// </summary>
	public enum DynamicObjectKind {
		Barrel,
		Car
	}
}

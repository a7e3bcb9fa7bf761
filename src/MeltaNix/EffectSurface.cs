namespace MeltaNix {
	/// <summary>
	/// Surface a hit effect is shown on.
	/// </summary>
	public enum EffectSurface {
		Wall
	}
}

namespace MeltaNix {
	/// <summary>
	/// How hard the killing hit was.
	/// </summary>
	public enum HitStrength {
		Normal
	}
}

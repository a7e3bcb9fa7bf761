namespace MeltaNix {
	/// <summary>
	/// Which HP bar a zombie hit updates.
	/// </summary>
	public enum HpShowType {
		Total,
		Shield,
		Hat
	}
}

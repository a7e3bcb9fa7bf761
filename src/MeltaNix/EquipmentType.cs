namespace MeltaNix {
	/// <summary>
	/// Pieces a zombie can wear.
	/// </summary>
	public enum EquipmentType {
		Hat,
		Shield
	}
}

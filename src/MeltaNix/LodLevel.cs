namespace MeltaNix {
	/// <summary>
	/// Levels of detail; GameController.supportedLODs holds the ones the device shows.
	/// </summary>
	public enum LodLevel {
		Hi,
		Med,
		Lo
	}
}

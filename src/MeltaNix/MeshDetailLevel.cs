namespace MeltaNix {
	/// <summary>
	/// Detail of a zombie mesh.
	/// </summary>
	public enum MeshDetailLevel {
		Full
	}
}

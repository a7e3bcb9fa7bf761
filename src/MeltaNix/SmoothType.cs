namespace MeltaNix {
	/// <summary>
	/// How a camera drag turns the view.
	/// </summary>
	public enum SmoothType {
		SMOOTH_TYPE_1
	}
}

namespace MeltaNix {
	/// <summary>
	/// A fallen zombie (animator layer Normal); it attacks with its head.
	/// </summary>
	public class ZombieFallState : StateManagerBase {
	}
}

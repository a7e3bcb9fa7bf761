namespace MeltaNix {
	/// <summary>
	/// A running zombie (animator layer Normal).
	/// </summary>
	public class ZombieRunState : StateManagerBase {
	}
}

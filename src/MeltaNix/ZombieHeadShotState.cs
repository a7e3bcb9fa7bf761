namespace MeltaNix {
	/// <summary>
	/// A zombie in its head-shot state (animator layer Normal); it attacks with its head.
	/// </summary>
	public class ZombieHeadShotState : StateManagerBase {
	}
}

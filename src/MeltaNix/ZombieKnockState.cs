namespace MeltaNix {
	/// <summary>
	/// The state manager of route zombies (animator layer Normal).
	/// </summary>
	public class ZombieKnockState : StateManagerBase {
	}
}

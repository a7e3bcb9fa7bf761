namespace MeltaNix {
	/// <summary>
	/// An exploding zombie (animator layer Normal); a skill death ragdolls it.
	/// </summary>
	public class ZombieExplodeState : StateManagerBase {
	}
}

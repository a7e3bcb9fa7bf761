/*
 * Pairs an amount with a reward type, and the type starts as None.
 */
namespace MeltaNix {
	public class RewardEntry {
		public int amount;
		public RewardType type = RewardType.None;
	}
}

/*
 * Tab-separated FileHelpers record of six spawn values; the first two lines are skipped.
 */
namespace MeltaNix {
	using FileHelpers;

	[IgnoreFirst(2), DelimitedRecord("\t")]
	public class ZombieSpawnRecord {
		public int id;
		public int zombieType;
		public int animType;
		public int speedType;
		public float distance;
		public float time;
	}
}

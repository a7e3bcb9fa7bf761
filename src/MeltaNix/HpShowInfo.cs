namespace MeltaNix {
	/// <summary>
	/// One queued HP-bar update of a zombie: the fraction left and the bar it is for.
	/// </summary>
	public class HpShowInfo {
		public float value;
		public HpShowType hpType;

		public HpShowInfo(float value, HpShowType hpType) {
			this.value = value;
			this.hpType = hpType;
		}
	}
}

namespace MeltaNix {
	/// <summary>
	/// A zombie crawling on the ground (animator layer Crawl).
	/// </summary>
	public class ZombieCrawlState : StateManagerBase {
		public ZombieCrawlState() {
			currentStateManager = StateManagerType.Crawl;
		}
	}
}

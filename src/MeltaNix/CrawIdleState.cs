namespace MeltaNix {
	/// <summary>
	/// A shield zombie that has lost its legs and crawls on without its shield.
	/// </summary>
	public class CrawIdleState : ZombieCrawlState {
	}
}

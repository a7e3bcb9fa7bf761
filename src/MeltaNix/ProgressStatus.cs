/*
 * Three stages of progress: Pending, Running, then Finished.
 */
namespace MeltaNix
{
	public enum ProgressStatus
	{
		Pending,
		Running,
		Finished
	}
}

namespace MeltaNix
{
	/// <summary>
	/// A load whose progress the loading panel shows.
	/// </summary>
	public interface ILoadingView
	{
		float GetProgress();
	}
}

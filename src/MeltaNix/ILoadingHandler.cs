namespace MeltaNix
{
	/// <summary>
	/// Work that FadeManager runs behind the fade.
	/// </summary>
	public interface ILoadingHandler
	{
		void Begin();
		void End();
		bool IsFinished();
	}
}

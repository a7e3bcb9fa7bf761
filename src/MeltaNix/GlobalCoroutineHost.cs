namespace MeltaNix
{
	/// <summary>
	/// A persistent object to run coroutines on.
	/// </summary>
	public class GlobalCoroutineHost : SingletonMono<GlobalCoroutineHost>
	{
	}
}

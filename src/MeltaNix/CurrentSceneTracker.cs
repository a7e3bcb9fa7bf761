namespace MeltaNix
{
	/// <summary>
	/// The scene the app started in; a battle scene means a fast login.
	/// </summary>
	public class CurrentSceneTracker : SingletonMono<CurrentSceneTracker>
	{
		public SceneId sceneID;
	}
}

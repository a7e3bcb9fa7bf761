namespace MeltaNix
{
	/// <summary>
	/// The first load, from the title scene: the animation data, then the map.
	/// </summary>
	public class GameLoading : Loading
	{
		public GameLoading(LoadingManager _manager) : base(_manager)
		{
			numberLoadingSteps = 3;
		}

		public override void Update(int step)
		{
			base.Update(step);
			switch (step)
			{
			case 0:
				manager.lbcaption.text = "Load Animation";
				SingletonMono<GameController>.instance.animLoader.LoadAll();
				break;
			case 1:
				manager.lbcaption.text = "Load Map";
				UnityEngine.Application.LoadLevel((int)SceneId.Map);
				break;
			case 2:
				SingletonMono<GameController>.instance.SwitchState(GameState.GAME_STATE_MAP);
				break;
			}
		}
	}
}

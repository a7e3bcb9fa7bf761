namespace MeltaNix
{
	/// <summary>
	/// Loads the map, coming back from a battle.
	/// </summary>
	public class MapLoading : Loading
	{
		public MapLoading(LoadingManager _manager) : base(_manager)
		{
			numberLoadingSteps = 2;
		}

		public override void Update(int step)
		{
			base.Update(step);
			if (step == 0)
			{
				manager.lbcaption.text = "Load Map";
				UnityEngine.Application.LoadLevel((int)SceneId.Map);
			}
			else
			{
				SingletonMono<GameController>.instance.SwitchState(GameState.GAME_STATE_MAP);
			}
		}
	}
}

/*
 * Drives a 100-step hospital loading sequence, with base step handling first on every step. Step
 * 50 loads the hospital scene. Steps 95 to 98 initialise walls, holes, crawl routes and fly routes
 * in that order. Step 99 switches the game to the action phase.
 */
using MeltaNix;

public class HospitalLoading : ZombieLoading
{
	public HospitalLoading(LoadingManager _manager) : base(_manager)
	{
		this.numberLoadingSteps = 100;
	}

	public override void Update(int step)
	{
		base.Update(step);
		switch (step)
		{
		case 95:
			this.manager.lbcaption.text = "ColliderWallGroup Init";
			SingletonMono<ColliderWallGroup>.instance.InitMe();
			break;
		case 96:
			this.manager.lbcaption.text = "Hole Init";
			SingletonMono<HoleGroup>.instance.Init();
			break;
		case 97:
			this.manager.lbcaption.text = "CrawlRoute Init";
			SingletonMono<RouteManager2>.instance.Init();
			break;
		case 98:
			this.manager.lbcaption.text = "FlyRoute Init";
			SingletonMono<FlyRouteManager>.instance.Init();
			break;
		case 99:
			this.manager.lbcaption.text = "SwitchState ACTION PHRASE";
			SingletonMono<GameController>.instance.SwitchState(GameState.GAME_STATE_ACTION_PHRASE);
			this.manager.lbcaption.text = string.Empty;
			break;
		default:
			// Step 50 has no case label of its own, so it is handled under default.
			if (step == 50)
			{
				this.manager.lbcaption.text = "Load Hospital";
				UnityEngine.Application.LoadLevel((int)SceneId.Hospital);
			}
			break;
		}
	}
}

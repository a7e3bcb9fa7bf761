/*
 * Runs a 100-step loading sequence for the prison scene, doing the base step work first each time.
 * Step 50 loads the scene and steps 94 to 98 initialize the route, wall, hole, crawl and fly
 * managers in that order. Step 99 switches the game to the action phase. Steps not listed do only
 * the base work.
 */
using MeltaNix;
using UnityEngine;

public class PrisonLoading : ZombieLoading
{
    public PrisonLoading(LoadingManager _manager)
        : base(_manager)
    {
        numberLoadingSteps = 100;
    }

    public override void Update(int step)
    {
        base.Update(step);
        switch (step)
        {
            case 94:
                manager.lbcaption.text = "TrollRoute Init";
                SingletonMono<RouteManager>.instance.Init();
                break;
            case 95:
                manager.lbcaption.text = "ColliderWallGroup Init";
                SingletonMono<ColliderWallGroup>.instance.InitMe();
                break;
            case 96:
                manager.lbcaption.text = "Hole Init";
                SingletonMono<HoleGroup>.instance.Init();
                break;
            case 97:
                manager.lbcaption.text = "CrawlRoute Init";
                SingletonMono<RouteManager2>.instance.Init();
                break;
            case 98:
                manager.lbcaption.text = "FlyRoute Init";
                SingletonMono<FlyRouteManager>.instance.Init();
                break;
            case 99:
                manager.lbcaption.text = "SwitchState ACTION PHRASE";
                // The caption is cleared after the state switch, so nothing is left on screen once
                // loading ends.
                SingletonMono<GameController>.instance.SwitchState(GameState.GAME_STATE_ACTION_PHRASE);
                manager.lbcaption.text = string.Empty;
                break;
            case 50:
                manager.lbcaption.text = "Load Prison";
                Application.LoadLevel((int)SceneId.Prison);
                break;
        }
    }
}

namespace MeltaNix
{
	/// <summary>
	/// The steps every battle load shares, run after the scene has loaded at step 50: the player and
	/// HUD, then the battle, the spawner and the props. The battle starts when the loading screen
	/// has closed.
	/// </summary>
	public class ZombieLoading : Loading
	{
		public ZombieLoading(LoadingManager _manager) : base(_manager)
		{
		}

		public override void Update(int step)
		{
			base.Update(step);
			switch (step)
			{
			case 60:
				manager.lbcaption.text = "GameController Init";
				SingletonMono<GameController>.instance.Init();
				break;
			case 70:
				manager.lbcaption.text = "BattleManager Init";
				SingletonMono<BattleManager>.instance.Init();
				break;
			case 80:
				manager.lbcaption.text = "EnemySpawner Init";
				SingletonMono<EnemySpawner>.instance.Init();
				manager.OnLoadedBattle += StartBattle;
				break;
			case 90:
				manager.lbcaption.text = "EnvironmentManager Init";
				SingletonMono<EnvironmentManager>.instance.Init();
				break;
			}
		}

		static void StartBattle()
		{
			GameController gc = SingletonMono<GameController>.instance;
			gc.ResumeGame();
			gc.isGameStarted = true;
			SingletonMono<EnemySpawner>.instance.StartSpawn();
		}
	}
}

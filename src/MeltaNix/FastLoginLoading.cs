namespace MeltaNix
{
	/// <summary>
	/// The battle steps for the battle scene the app started in: step 50 loads nothing (in Prison it
	/// sets up the troll routes instead).
	/// </summary>
	public class FastLoginLoading : HospitalLoading
	{
		public FastLoginLoading(LoadingManager _manager) : base(_manager)
		{
		}

		public override void Update(int step)
		{
			if (step != 50)
			{
				base.Update(step);
				return;
			}
			currentStep = step;
			if (SingletonMono<CurrentSceneTracker>.instance.sceneID == SceneId.Prison)
			{
				SingletonMono<RouteManager>.instance.Init();
			}
		}
	}
}

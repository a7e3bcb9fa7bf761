namespace MeltaNix
{
	/// <summary>
	/// The Hospital's battle steps, with step 50 loading Subway Station (build index 5).
	/// </summary>
	public class SubwayLoading : HospitalLoading
	{
		public SubwayLoading(LoadingManager _manager) : base(_manager)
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
			manager.lbcaption.text = "Load Subway Station";
			UnityEngine.Application.LoadLevel((int)SceneId.Subway_Station);
		}
	}
}

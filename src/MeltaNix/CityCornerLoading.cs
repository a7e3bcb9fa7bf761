namespace MeltaNix
{
	/// <summary>
	/// The Hospital's battle steps, with step 50 loading City Corner (build index 6).
	/// </summary>
	public class CityCornerLoading : HospitalLoading
	{
		public CityCornerLoading(LoadingManager _manager) : base(_manager)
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
			manager.lbcaption.text = "Load City Corner";
			UnityEngine.Application.LoadLevel((int)SceneId.City_Corner);
		}
	}
}

namespace MeltaNix
{
	/// <summary>
	/// The Hospital's battle steps, with step 50 loading Bridge (build index 3).
	/// </summary>
	public class BridgeLoading : HospitalLoading
	{
		public BridgeLoading(LoadingManager _manager) : base(_manager)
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
			manager.lbcaption.text = "Load Bridge";
			UnityEngine.Application.LoadLevel((int)SceneId.Bridge);
		}
	}
}

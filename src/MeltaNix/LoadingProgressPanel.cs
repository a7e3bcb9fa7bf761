namespace MeltaNix
{
	using UnityEngine;

	/// <summary>
	/// The loading screen: step caption, percentage and tips.
	/// </summary>
	public class LoadingProgressPanel : MonoBehaviour
	{
		public UILabel curLoadText;
		public UILabel lbPercent;
		public TipSwitcher loadingTipController;
		ILoadingView view;

		public void SetObject(ILoadingView loadingView)
		{
			view = loadingView;
		}

		public void UpdateAll()
		{
			lbPercent.text = Mathf.RoundToInt(view.GetProgress() * 100f) + "%";
		}
	}
}

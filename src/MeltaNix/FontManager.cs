namespace MeltaNix
{
	/// <summary>
	/// Puts the loading screen's labels into the chosen language before a load.
	/// </summary>
	public class FontManager : SingletonMono<FontManager>
	{
		public UILabel[] labels;

		public void SetFont()
		{
			foreach (UILabel label in labels)
			{
				label.RefreshLocalize();
			}
		}
	}
}

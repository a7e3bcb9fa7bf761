using FileHelpers;
using MeltaNix;

/// <summary>
/// A text by id, in each language of LanguageCountry; strKey is the lower-cased English text, filled after load.
/// </summary>
[DelimitedRecord("\t"), IgnoreFirst(1)]
public class ResourceStringRecord
{
	public int id;
	public string English;
	public string Vietnamese;
	public string French;
	public string German;
	[FieldIgnored]
	public string strKey;

	/// <summary>
	/// The text in GameController.langUseByCountry's language.
	/// </summary>
	public string GetCurText()
	{
		switch (GameController.instance.langUseByCountry)
		{
			case LanguageCountry.VN:
				return Vietnamese;
			case LanguageCountry.FR:
				return French;
			case LanguageCountry.DE:
				return German;
			default:
				return English;
		}
	}
}

namespace MeltaNix
{
    /// <summary>
    /// The languages by country code; the value is the flag index in the language picker, whose index 0 is its close button.
    /// </summary>
    public enum LanguageCountry
    {
        US = 1,
        VN,
        FR,
        DE
    }
}

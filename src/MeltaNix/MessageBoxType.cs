namespace MeltaNix
{
    /// <summary>
    /// The buttons a MessageBox shows.
    /// </summary>
    public enum MessageBoxType
    {
        Information,
        OKBtnOnly,
        Question,
        Blank,
        QuestionBuyWithPrice
    }
}

namespace MeltaNix
{
    /// <summary>
    /// A purchase whose server check must be retried, kept across sessions.
    /// </summary>
    public class PaymentData
    {
        public bool isNeedServerRetry;
        public string sectionID = string.Empty;
        public string payload = string.Empty;
    }
}

namespace MeltaNix
{
    /// <summary>
    /// The result of a GPGSManager call.
    /// </summary>
    public enum GpgsRetCode
    {
        SUCCESS,
        FAILED
    }
}

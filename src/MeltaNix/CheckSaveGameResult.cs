namespace MeltaNix
{
    /// <summary>
    /// How the save check on the title screen ended.
    /// </summary>
    public enum CheckSaveGameResult
    {
        SUCCESS,
        FAILED,
        CANCEL
    }
}

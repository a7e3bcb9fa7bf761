namespace MeltaNix
{
    /// <summary>
    /// Which cloud action the sync dialog offers.
    /// </summary>
    public enum SyncDialogMode
    {
        BtnLoadData,
        BtnSaveData
    }
}

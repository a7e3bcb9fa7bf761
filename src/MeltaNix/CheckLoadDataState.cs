namespace MeltaNix
{
    /// <summary>
    /// The steps of the cloud load or save on the title screen.
    /// </summary>
    public enum CheckLoadDataState
    {
        CHECKLOADDATA_STATE_NONE,
        CHECKLOADDATA_STATE_LOGIN,
        CHECKLOADDATA_STATE_OPENCOMPAREDATA,
        CHECKLOADDATA_STATE_LOADDATA,
        CHECKLOADDATA_STATE_LOADSUCCESS,
        CHECKLOADDATA_STATE_LOADFAILED
    }
}

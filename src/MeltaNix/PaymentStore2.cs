namespace MeltaNix
{
    /// <summary>
    /// The store the game sells through; GoogleStore is another name of GooglePlayStore.
    /// </summary>
    public enum PaymentStore2
    {
        GooglePlayStore,
        iOSStore,
        Winphone8Store,
        GoogleStore = GooglePlayStore
    }
}

namespace MeltaNix
{
    /// <summary>
    /// The head-shot gold per player level: rows of ComboRecord where from is the first level of
    /// the row's value.
    /// </summary>
    public class MoneyHeadShotTable : ComboConfigTable
    {
        public ushort GetGoldAtCombo(int level)
        {
            ComboRecord record = base.GetGoldAtCombo((byte)(level > 255 ? 255 : level));
            return record == null ? (ushort)0 : (ushort)record.value;
        }
    }
}

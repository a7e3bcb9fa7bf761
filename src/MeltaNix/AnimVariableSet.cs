namespace MeltaNix
{
    using System.Collections.Generic;
    using FendaRel;

    /// <summary>
    /// The animation variables (name and type: int, float or bool) that every controller starts
    /// with, all at zero.
    /// </summary>
    public class AnimVariableSet
    {
        public List<NameTypeRecord> records;

        public void LoadVariable(string resPath)
        {
            GConfigDataTable<NameTypeRecord> table = new GConfigDataTable<NameTypeRecord>("Variables");
            table.LoadFromAssetPath(resPath);
            records = table.records;
        }

        public void UnLoad()
        {
            records = null;
        }
    }
}

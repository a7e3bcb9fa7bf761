namespace FendaRel
{
    /// <summary>
    /// A config table loaded from one or more TextAssets. Between BeginLoadAppend and
    /// EndLoadAppend every loaded file is appended and OnDataLoaded runs once at the end.
    /// </summary>
    public abstract class ConfigTableBase
    {
        private string tableName;

        protected bool appending;

        protected ConfigTableBase(string tableName)
        {
            this.tableName = tableName;
        }

        public string GetName()
        {
            return tableName;
        }

        public void BeginLoadAppend()
        {
            appending = true;
        }

        public void EndLoadAppend()
        {
            appending = false;
            OnDataLoaded();
        }

        public abstract void LoadFromAssetPath(string path);

        protected virtual void OnDataLoaded()
        {
        }
    }
}

using System;
using System.Collections.Generic;
using System.Reflection;
using FileHelpers;
using UnityEngine;

namespace FendaRel
{
    /// <summary>
    /// Rows of T read from tab-separated TextAssets, with indexes on public fields. Numeric keys
    /// are compared by value whatever their type (an int looks up a byte field); when keys repeat
    /// the first row wins.
    /// </summary>
    public class GConfigDataTable<T> : ConfigTableBase where T : class
    {
        public List<T> records = new List<T>();

        private Dictionary<string, Dictionary<object, T>> indexes = new Dictionary<string, Dictionary<object, T>>();

        public GConfigDataTable(string tableName) : base(tableName)
        {
        }

        /// <summary>
        /// Throws when the asset is missing; ConfigLoader logs it.
        /// </summary>
        public override void LoadFromAssetPath(string path)
        {
            TextAsset asset = Resources.Load(path) as TextAsset;
            if (asset == null)
            {
                throw new Exception("Config asset not found: " + path);
            }
            records.AddRange(new FileHelperEngine<T>().ReadString(asset.text));
            if (!appending)
            {
                OnDataLoaded();
            }
        }

        public void RebuildIndexField<K>(string field)
        {
            RebuildIndexField(field);
        }

        public void RebuildIndexField(string field)
        {
            FieldInfo info = typeof(T).GetField(field);
            Dictionary<object, T> index = new Dictionary<object, T>();
            foreach (T record in records)
            {
                object key = IndexKey(info.GetValue(record));
                if (key != null && !index.ContainsKey(key))
                {
                    index[key] = record;
                }
            }
            indexes[field] = index;
        }

        /// <summary>
        /// Null when the index was never built or no row has the key.
        /// </summary>
        public T FindRecordByIndex<K>(string field, K key)
        {
            Dictionary<object, T> index;
            T record;
            if (indexes.TryGetValue(field, out index) && index.TryGetValue(IndexKey(key), out record))
            {
                return record;
            }
            return null;
        }

        private static object IndexKey(object value)
        {
            if (value == null || value is string)
            {
                return value;
            }
            return Convert.ToInt64(value);
        }
    }
}

/*
 * Builds and fills a config table from one or more asset paths, appending each path's data between
 * the begin and end calls; an existing table is left untouched and exceptions are logged, not
 * thrown.
 */
using System;
using UnityEngine;

namespace FendaRel
{
    public class ConfigLoader
    {
        public static void LoadDataConfig<TConfigTable>( ref TConfigTable configTable, params string[] dataPaths )
            where TConfigTable : ConfigTableBase, new()
        {
            try
            {
                if ( configTable == null )
                {
                    // Through the ref parameter the caller's null field is created and filled in
                    // place.
                    configTable = new TConfigTable();

                    configTable.BeginLoadAppend();

                    foreach ( var path in dataPaths )
                    {
                        configTable.LoadFromAssetPath( path );
                    }

                    configTable.EndLoadAppend();
                }
            }
            catch ( Exception e )
            {
                Debug.LogError( "Load Config " + configTable.GetName() + " Error = " + e.ToString() );
            }
        }
    }
}

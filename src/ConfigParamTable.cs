/*
 * Looks up a float config value by integer paramId, using an index on that field that is rebuilt
 * after every data load.
 */
using FendaRel;
using UnityEngine;

public class ConfigParamTable : GConfigDataTable<ParamData>
{
	public ConfigParamTable() : base("ConfigParam")
	{
	}

	public float GetValue(int paramId)
	{
		return this.FindRecordByIndex<int>("paramId", paramId).value;
	}

	protected override void OnDataLoaded()
	{
		this.RebuildIndexField<int>("paramId");
	}
}

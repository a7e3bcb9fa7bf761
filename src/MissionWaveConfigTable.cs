using System.Collections.Generic;
using UnityEngine;
using FendaRel;

public class MissionWaveConfigTable : GConfigDataTable<MissionWaveRecord>
{
	public MissionWaveConfigTable() 
	:base("ConfigMission"){}
	
	///<summary>
	///nhan 1 so(missionID) -> tra ve config cua wave tuong ung
	///Return - List<MissionWaveRecord>
	///</summary>
	public List<MissionWaveRecord> GetConfigByMission(int missionID) {
		// Rows are kept in file order.
		List<MissionWaveRecord> rows = new List<MissionWaveRecord>();
		foreach ( MissionWaveRecord cm in this.records ) {
			if( cm.Mission == missionID) {
				rows.Add(cm); 
			}
		}
		// A mission with no rows returns null rather than an empty list.
		if (rows.Count == 0)
			return null;
		return rows;
	}
	///<summary>
	///nhan 1 so(missionID) -> tra ve tong so wave duoc dinh nghia trong ConfigMission
	///Return - int
	///</summary>
	public int GetNumberWaveByMission(int missionID) {
		
		// Takes the last row's Wave as the wave count, so this holds only if the mission's rows
		// are sorted by wave; for example rows with waves 1,1,2,3 give 3.
		List<MissionWaveRecord> list = GetConfigByMission(missionID);
		
		if (list != null)
			return list[list.Count-1].Wave;
		else
			return 0;
	}

	#region implemented abstract members of GConfigDataTable

	protected override void OnDataLoaded ()
	{
		this.RebuildIndexField<ushort>("ID");
	}

	#endregion
}

/*
 * Daily bonus table loaded from ConfigDailyBonus and indexed on its day field after loading, so
 * records are found by day.
 */
using UnityEngine;

using FileHelpers;
using FendaRel;

public class DailyBonusTable : GConfigDataTable<DailyBonusRecord>{

	public DailyBonusTable():base("ConfigDailyBonus")
    {
	
	}
	
	public DailyBonusRecord GetConfigByDay(byte day)
    {		
		return FindRecordByIndex("day",day);
	}
	
	protected override void OnDataLoaded()
    {
		RebuildIndexField("day");
	}
	
}

using System;
using System.Collections.Generic;
using FendaRel;
using UnityEngine;
public class LoadingTipConfig: GConfigDataTable<LoadingTipRecord>
{
	public LoadingTipConfig()
		:base("ConfigLoadingTip")
	{
		
	}
	public int sumPercent= 0;
	#region implemented abstract members of GConfigDataTable
	public List<byte> view;

	public LoadingTipRecord GetConfigLoadingTipByID(byte ID){
		return this.FindRecordByIndex<byte>("ID", ID);
	}
	
	/// <summary>
	/// Each tip is returned once, in table order, before any weighted random pick.
	/// </summary>
	public LoadingTipRecord GetRecord()
	{
		// Range(0,100) gives 0..99; with Percent 30 and 70 a roll of 0..29 picks the first tip,
		// and a tip is found only while Percent totals are large enough.
		int numberRandom= UnityEngine.Random.Range(0,100);
		int sum = 0;
		foreach (var item in records) {
            
			if( !view.Contains(item.ID)){
				view.Add(item.ID);
				return item;
			}
		}
		
		foreach (var item in records) {
			if( numberRandom < sum + item.Percent){
				return item;
			}
			else sum+=item.Percent;
		}
		return null;
	}
	
	protected override void OnDataLoaded ()
	{
		this.RebuildIndexField<byte>("ID");
		sumPercent = 0;
		foreach (var item in records) {
			sumPercent += item.Percent;
		}
        if (view == null)
            view = new List<byte>();
        else view.Clear();
	}
	#endregion
}

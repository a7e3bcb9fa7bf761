/*
 * Holds the achievement records from the "ConfigAchievement" table and indexes them by
 * achievementId after each load. Lookups by id use that index, while the other methods scan the
 * records in stored order by objectiveType. GetNextAchievementById chains achievements of one type
 * and, for looping ones, also updates GameController's user data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FendaRel;
using MeltaNix;
public class AchievementConfig : GConfigDataTable<AchievementRecord>
{
	public AchievementConfig()
		:base("ConfigAchievement")
	{
		
	}
	#region implemented abstract members of GConfigDataTable
	protected override void OnDataLoaded ()
	{
		this.RebuildIndexField<int>("achievementId");
	}
	public int CountAchievementByType(int type)
	{
		int count = 0;
		foreach (var item in records) {
			if( item.objectiveType == type)
			{
				count++;
			}
		}
		return count;
	}
	public AchievementRecord GetFirstAchievementByType(int type){
		foreach (var item in records) {
			if( item.objectiveType == type)
				return item;	
		}
		return null;
	}
	
	public AchievementRecord GetNextAchievementById(int achievementId){
		AchievementRecord record = this.GetAchievement(achievementId);
		
		foreach (var item in records) {
			// This takes the first later record of the same type in stored order, so with ids 10,
			// 12, 11 of one type, the next after 10 is 12.
			if(item.objectiveType == record.objectiveType && item.achievementId > record.achievementId){
				return item;
			}
		}
		// Past the last record of its type, a looping record comes back: its loop count goes up by
		// one and its id leaves listAchievedId, so it can be achieved again.
		if(record.loop == 0)
			return null;
		
		if( SingletonMono<GameController>.instance.userData.achievementLoopCount != null){
			if( SingletonMono<GameController>.instance.userData.achievementLoopCount.ContainsKey(achievementId))
				 SingletonMono<GameController>.instance.userData.achievementLoopCount[achievementId]++;
			else 
				SingletonMono<GameController>.instance.userData.achievementLoopCount[achievementId]=1;
		}
		
		if( SingletonMono<GameController>.instance.userData.listAchievedId.Contains(achievementId))
			SingletonMono<GameController>.instance.userData.listAchievedId.Remove(achievementId);
		return record;
	}
	
	public AchievementRecord GetAchievement(int achievementId){
		return this.FindRecordByIndex<int>("achievementId", achievementId);
	}
	
	public List<int> ListOfAchievementType(){
		List<int> typeList = new List<int>();
		foreach (var item in records) {
			// Types come out in the order they first appear, with no duplicates.
			if( !typeList.Contains(item.objectiveType)){
				typeList.Add(item.objectiveType);
			}
		}
		return typeList;
	}
	
	#endregion
}

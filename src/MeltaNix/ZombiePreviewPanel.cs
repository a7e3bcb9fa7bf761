namespace MeltaNix
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Before a battle, names the mission's zombie kinds the player has not met yet, on a TouchPopup
	/// (guiObject). The kinds go to dataPreviewZombieTemp, committed when the mission is won. Closing
	/// it lets the battle start.
	/// </summary>
	[Serializable]
	public class ZombiePreviewPanel : UiPanel
	{
		string names;

		/// <summary>
		/// True when the current mission has zombie kinds not previewed yet.
		/// </summary>
		public bool CheckPreview()
		{
			GameController gc = SingletonMono<GameController>.instance;
			ConfigManager config = Singleton<ConfigManager>.instance;
			string seen = ";" + gc.userData.dataPreviewZombie;
			gc.userData.dataPreviewZombieTemp = string.Empty;
			names = string.Empty;
			BattleConfig battle = gc.GetConfigByID(gc.GetCurMissionSelect().battleInfoID);
			List<MissionWaveRecord> waves = battle == null ? null : config.configMission.GetConfigByMission(battle.missionID);
			if (waves == null)
			{
				return false;
			}
			foreach (MissionWaveRecord wave in waves)
			{
				ZombieRecord zombie = config.configZombie.GetZombieRecord(wave.IDZombie);
				string key = zombie.zombieType + ";";
				if (!(seen + gc.userData.dataPreviewZombieTemp).Contains(";" + key))
				{
					gc.userData.dataPreviewZombieTemp += key;
					names += zombie.name + "\n";
				}
			}
			return names.Length > 0;
		}

		public override void Show(params object[] args)
		{
			if (!CheckPreview())
			{
				Hide();
				return;
			}
			base.Show(args);
			guiObject.GetComponent<TouchPopup>().Show(names, () => Hide());
		}

		public override void Hide(params object[] args)
		{
			base.Hide(args);
			SingletonMono<LoadingManager>.instance.PreviewDone();
		}
	}
}

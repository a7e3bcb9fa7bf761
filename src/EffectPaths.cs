using System;
using System.Collections.Generic;
using System.Globalization;
using MeltaNix;
using UnityEngine;

/// <summary>
/// Shared helpers: texts from the ResourceStringTable, number and time formats, the game clock
/// (seconds from a fixed milestone), the device id, countries, sorted bullet hits and
/// the Resources paths of sounds and effects.
/// </summary>
public static class EffectPaths
{
	private static readonly DateTime Milestone = new DateTime(2014, 1, 1);

	private static readonly string[] countryNames = { string.Empty, "United States", "Việt Nam", "France", "Deutschland" };

	public static class UDID
	{
		public static string deviceUniqueID { get { return SystemInfo.deviceUniqueIdentifier; } }
	}

	public static string GetString(int id)
	{
		ResourceStringRecord record = Strings().GetConfigByID(id);
		return record != null ? record.GetCurText() : string.Empty;
	}

	/// <summary>
	/// A number is a text id; any other key is an English text, given back as it is when the
	/// table lacks it. The text is in the current language.
	/// </summary>
	public static string GetString(string key)
	{
		int id;
		if (int.TryParse(key, out id))
		{
			return GetString(id);
		}
		return Strings().GetCurLocalizeText(key);
	}

	private static ResourceStringTable Strings()
	{
		if (ConfigManager.instance.configResourceString == null)
		{
			ConfigManager.instance.Init();
		}
		return ConfigManager.instance.configResourceString;
	}

	public static string GetStringFormatNum(long number)
	{
		return number.ToString("N0", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The name of a chain's achievement; a looping one that came round again shows its round.
	/// </summary>
	public static string GetNameAchievement(int nameId, int achievementId, int skull)
	{
		int loop;
		GameController.instance.userData.achievementLoopCount.TryGetValue(achievementId, out loop);
		return loop > 0 ? GetString(nameId) + " " + (loop + 1) : GetString(nameId);
	}

	public static LanguageCountry GetLangCountryByCode(string code)
	{
		LanguageCountry lang;
		return Enum.TryParse(code, true, out lang) && Enum.IsDefined(typeof(LanguageCountry), lang) ? lang : LanguageCountry.US;
	}

	public static string GetNameCountryByCode(string code)
	{
		return countryNames[(int)GetLangCountryByCode(code)];
	}

	public static long GetNumberOfSecondsFromMilestone()
	{
		return (long)(DateTime.UtcNow - Milestone).TotalSeconds;
	}

	public static string TimeToString(int seconds)
	{
		return TimeToString(seconds * TimeSpan.TicksPerSecond);
	}

	/// <summary>
	/// A duration as hours:minutes:seconds, e.g. "26:03:09".
	/// </summary>
	public static string TimeToString(long ticks)
	{
		TimeSpan time = new TimeSpan(ticks);
		return string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
	}

	/// <summary>
	/// Sounds are under Sound/, hit effects under Effect/, named after the id.
	/// </summary>
	public static string GetPathEffByID(EffectId id)
	{
		return (id < EffectId.GunHitGround ? "Sound/" : "Effect/") + id;
	}

	/// <summary>
	/// Moves the sprite to a loaded atlas that has its sprite when its own atlas lacks it.
	/// </summary>
	public static void CheckAtlasHaveSprite(UISprite sprite)
	{
		if (sprite.atlas != null && sprite.atlas.GetSprite(sprite.spriteName) != null)
		{
			return;
		}
		foreach (UIAtlas atlas in UnityEngine.Object.FindObjectsOfType<UIAtlas>())
		{
			if (atlas.GetSprite(sprite.spriteName) != null)
			{
				sprite.atlas = atlas;
				return;
			}
		}
	}

	/// <summary>
	/// Inserts the hit in distance order, after hits at the same distance.
	/// </summary>
	public static void AddBulletHit(BulletHit hit, ref List<BulletHit> hits)
	{
		int index = hits.FindIndex(h => h.distance > hit.distance);
		hits.Insert(index < 0 ? hits.Count : index, hit);
	}
}

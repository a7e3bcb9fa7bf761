/*
 * Collects gameplay and purchase tracking data for the game as a Unity component. Each public
 * method is called at a game event, such as a mission, shop purchase, quest, spin or scene load,
 * and reads current values from the GameController singleton into a parameter dictionary. Every
 * method except GetUserId, SetUserId and OnApplicationQuit first checks userData.skipTracking and
 * does nothing once it is set, and StopTracking is the only place in this class that sets it.
 * Start/End method pairs share timestamp and state fields, so each End call depends on its Start
 * having run first, and StartMission resets the per-mission counters. EndIAPSession is the one
 * path that reaches outside the class: it posts a tab-separated payment record through HttpManager
 * and logs a payment event on facebookEventManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using MeltaNix;

/// <summary>
/// Awake and nearly every method read SingletonMono&lt;GameController&gt;.instance.userData at
/// once, so the GameController singleton and its userData must exist before this component wakes.
/// </summary>
public class AnalyticsTracker : MonoBehaviour {
	/// <summary>
	/// EndMission maps these values to the states MissionCompleted, MissionFailed and
	/// MissionCancelled.
	/// </summary>
	public enum BattleResult {
		WON,
		LOST,
		CANCELLED
	}
	
	/// <summary>
	/// The explicit values make NA -1 and SUCCEEDED 0, so FAILED is 1 and CANCELLED is 2.
	/// </summary>
	public enum FBFeedResult {
		NA = -1,
		SUCCEEDED = 0,
		FAILED,
		CANCELLED
	}
	
	/// <summary>
	/// The store is reported by its enum name through ToString in both IAP session parameter sets.
	/// </summary>
	public enum PaymentStore {
		GOOGLE_PLAY,
		APPLE_APP_STORE,
		WINDOWS_PHONE_STORE,
		KOREA_T_STORE,
		KOREA_N_STORE
	}
	
	public enum PurchaseResult {
		SUCCEEDED,
		FAILED,
		CANCELLED
	}
	
	/// <summary>
	/// FREE is the enum's zero value, so a spinningCosts slot that StartSpinning never wrote reads
	/// as FREE.
	/// </summary>
	public enum SpinningCost {
		FREE,
		GOLD,
		VIDEO
	}
	
	/// <summary>
	/// StopTracking reports the reason by name. In this class only EndIAPSession raises reasons,
	/// and only the three pack-related ones.
	/// </summary>
	public enum StopTrackingReason {
		BUY_OVER_TWO_100_PACKS,
		BUY_100_AND_50_PACKS,
		BUY_100_PACK_FIRST,
		GAMEMONEY_OVER_25M,
		PAYMONEY_OVER_50K,
		FAIL_TO_DECRYPT_GAMEMONEY,
		FAIL_TO_DECRYPT_PAYMONEY
	}

	/// <summary>
	/// Each action gives the prefix of the state string in StartBuyWeapon and EndBuyWeapon, for
	/// example UpgradeWeapon.
	/// </summary>
	public enum WeaponAction {
		UNLOCK,
		BUY,
		UPGRADE
	}
	
	/// <summary>
	/// The Unix epoch. EndIAPSession subtracts it from DateTime.UtcNow and truncates the result to
	/// whole seconds for its timestamp.
	/// </summary>
	readonly DateTime UNIX_TIME_START_DATE = new DateTime(1970, 1, 1);
	
	string FLURRY_API = "YOUR_FLURRY_API_KEY";
	
	static int curActionId;

	/// <summary>
	/// Written only through SetUserId. Awake puts in the placeholder Unknown_User when the value is
	/// still null or empty, so a later SetUserId call replaces it.
	/// </summary>
	[HideInInspector]
	string userId;

	/// <summary>
	/// Set only by Awake and only when tracking was not skipped at that moment. OnApplicationQuit
	/// tests this flag instead of skipTracking, so a session that started before StopTracking still
	/// reaches the quit step.
	/// </summary>
	bool isSessionStarted;

	/// <summary>
	/// A new GUID in "N" format, which gives 32 hex digits with no hyphens, made once per Awake.
	/// </summary>
	string sessionId;

	/// <summary>
	/// Total rounds bought per weapon id during the current mission. It is keyed by idItem and is
	/// cleared by StartMission.
	/// </summary>
	Dictionary<int, int> amountsOfPurchasedAmmo = new Dictionary<int, int>();

	/// <summary>
	/// Number of ammo purchases per weapon id. It is always updated together with
	/// amountsOfPurchasedAmmo, so both maps hold the same keys.
	/// </summary>
	Dictionary<int, int> timesOfPurchasingAmmo = new Dictionary<int, int>();

	/// <summary>
	/// Filled by GiftReceived and emptied by StartMission, so it holds only the gifts of the
	/// current mission.
	/// </summary>
	List<RewardRecord> receivedGifts = new List<RewardRecord>();

	/// <summary>
	/// Stamped by StartSceneLoading. EndSceneLoading subtracts it from the current realtime to get
	/// the load duration.
	/// </summary>
	float sceneLoadingTime;

	/// <summary>
	/// The GameController state captured when loading started. EndSceneLoading reports it as
	/// PreviousState.
	/// </summary>
	GameState oldState;

	/// <summary>
	/// The scene that LoadingManager reported at StartSceneLoading. EndSceneLoading reuses it, so
	/// both calls name the same scene.
	/// </summary>
	SceneId loadingScene;

	/// <summary>
	/// Replaced by each StartIAPSession. EndIAPSession reports whichever id the last start
	/// produced, and it is still null if no session was started.
	/// </summary>
	string iapSessionId;

	/// <summary>
	/// Stamped by StartTutorial. If it was never stamped it stays 0, so a duration taken from it
	/// spans the whole time since startup.
	/// </summary>
	float tutorialTime;

	/// <summary>
	/// Stamped by StartBuyWeapon and read by EndBuyWeapon. A second start before the end overwrites
	/// it, so overlapping purchases share one start time.
	/// </summary>
	float buyWeaponTime;

	/// <summary>
	/// Stamped by StartBuyItem and read by EndBuyItem, with the same overwrite rule as
	/// buyWeaponTime.
	/// </summary>
	float buyItemTime;

	/// <summary>
	/// Counts grenade uses within the current mission. GrenadeUsed increments it and StartMission
	/// resets it to 0.
	/// </summary>
	int timesOfUsingGrenade;

	/// <summary>
	/// Counts aid kit uses within the current mission. AidKitUsed increments it and StartMission
	/// resets it to 0.
	/// </summary>
	int timesOfUsingAidKit;

	/// <summary>
	/// One cost per spinning slot, indexed by (int)SpinningSlot. A slot value outside 0..2 throws
	/// IndexOutOfRangeException in StartSpinning and EndSpinning.
	/// </summary>
	SpinningCost[] spinningCosts = new SpinningCost[3];

	
	/// <summary>
	/// Records the achievement id and the player's rank, which is taken from GameController.level
	/// at the moment of the call.
	/// </summary>
	public void AchievementCompleted(AchievementRecord achieRecord)
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			Dictionary<string, string> dictionaryParam = new Dictionary<string, string>();
			dictionaryParam.Add("UserId", userId);
			dictionaryParam.Add("AchievementId", achieRecord.achievementId.ToString());

			dictionaryParam.Add("PlayerRank", SingletonMono<GameController>.instance.level.ToString());
		}
	}
	
	/// <summary>
	/// The feed reward is always counted in PayMoney. Both current balances are read after the
	/// caller has applied any reward, so they show the state at call time.
	/// </summary>
	public void AchievementFeeded(int achievementId, int reward)
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			Dictionary<string, string> dictionaryParam = new Dictionary<string, string>();
			dictionaryParam.Add("UserId", userId);
			dictionaryParam.Add("AchievementId", achievementId.ToString());
			dictionaryParam.Add("FeedReward", reward.ToString());
			dictionaryParam.Add("FeedCurrency", "PayMoney");
			dictionaryParam.Add("CurrentGameMoney", SingletonMono<GameController>.instance.gameMoney.ToString());
			dictionaryParam.Add("CurrentPayMoney", SingletonMono<GameController>.instance.payMoney.ToString());
		}
	}
	
	/// <summary>
	/// The Reward amount comes from rewardGold and is counted in GameMoney. The FeedReward and
	/// FeedCurrency keys are added only when isFeedFB is true, so the parameter set differs between
	/// achievements.
	/// </summary>
	public void AchievementRewarded(AchievementRecord achieRecord)
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			Dictionary<string, string> dictionaryParam = new Dictionary<string, string>();
			dictionaryParam.Add("UserId", userId);
			dictionaryParam.Add("AchievementId", achieRecord.achievementId.ToString());
			dictionaryParam.Add("Reward", achieRecord.rewardGold.ToString());
			dictionaryParam.Add("Currency", "GameMoney");
			dictionaryParam.Add("CurrentGameMoney", SingletonMono<GameController>.instance.gameMoney.ToString());
			dictionaryParam.Add("CurrentPayMoney", SingletonMono<GameController>.instance.payMoney.ToString());
			dictionaryParam.Add("CanFeedFB", achieRecord.isFeedFB.ToString());
			if (achieRecord.isFeedFB)
			{
				dictionaryParam.Add("FeedReward", achieRecord.feedFBPayMoney.ToString());
				dictionaryParam.Add("FeedCurrency", "PayMoney");
			}
		}
	}

	/// <summary>
	/// Only increments the per-mission counter and records nothing else.
	/// </summary>
	public void AidKitUsed()
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			timesOfUsingAidKit++;
		}
	}
	
	/// <summary>
	/// Adds one clip of the weapon's clipSize to the running total and counts one purchase. For
	/// example, two buys with clipSize 30 give amount 60 and times 2.
	/// </summary>
	public void AmmoPurchased(UpgradeItemConfigRecord curWeaponConfig)
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			if (amountsOfPurchasedAmmo.ContainsKey(curWeaponConfig.idItem))
			{
				amountsOfPurchasedAmmo[curWeaponConfig.idItem] = amountsOfPurchasedAmmo[curWeaponConfig.idItem] + curWeaponConfig.clipSize;
			}
			else
			{
				amountsOfPurchasedAmmo[curWeaponConfig.idItem] = curWeaponConfig.clipSize;
			}

			// This must stay paired with the update above. EndMission reads timesOfPurchasingAmmo
			// only after checking the key in amountsOfPurchasedAmmo.
			if (timesOfPurchasingAmmo.ContainsKey(curWeaponConfig.idItem))
			{
				timesOfPurchasingAmmo[curWeaponConfig.idItem] = timesOfPurchasingAmmo[curWeaponConfig.idItem] + 1;
			}
			else
			{
				timesOfPurchasingAmmo[curWeaponConfig.idItem] = 1;
			}
		}
	}
	
	/// <summary>
	/// Any PriceType other than game or pay money returns before anything is collected.
	/// RestoredDurability is read from curInfo, so the caller must pass the armor data after the
	/// repair.
	/// </summary>
	public void ArmorRepaired(int lastDurability, ArmorData curInfo, int price, PriceType priceType)
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			string currency;
			switch (priceType)
			{
				case PriceType.PriceTypeGame:
					currency = "GameMoney";
					break;
				case PriceType.PriceTypePay:
					currency = "PayMoney";
					break;
				default:
					return;
			}
			
			Dictionary<string, string> dictionaryParam = new Dictionary<string, string>();
			dictionaryParam.Add("UserId", userId);
			dictionaryParam.Add("Level", curInfo.level.ToString());
			dictionaryParam.Add("LastDurability", lastDurability.ToString());
			dictionaryParam.Add("RestoredDurability", curInfo.durability.ToString());
			dictionaryParam.Add("Price", price.ToString());
			dictionaryParam.Add("Currency", currency);
			dictionaryParam.Add("CurrentGameMoney", SingletonMono<GameController>.instance.gameMoney.ToString());
			
			dictionaryParam.Add("CurrentPayMoney", SingletonMono<GameController>.instance.payMoney.ToString());
		}
	}
	
	/// <summary>
	/// Follows the same currency guard as ArmorRepaired. Level and durability are taken from info,
	/// so the caller must pass the armor data after the upgrade.
	/// </summary>
	public void ArmorUpgraded(ArmorData info, int price, PriceType priceType)
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			string currency;
			switch (priceType)
			{
				case PriceType.PriceTypeGame:
					currency = "GameMoney";
					break;
				case PriceType.PriceTypePay:
					currency = "PayMoney";
					break;
				default:
					return;
			}
			
			Dictionary<string, string> dictionaryParam = new Dictionary<string, string>();
			dictionaryParam.Add("UserId", userId);
			dictionaryParam.Add("NewLevel", info.level.ToString());
			dictionaryParam.Add("Durability", info.durability.ToString());
			dictionaryParam.Add("Price", price.ToString());
			dictionaryParam.Add("Currency", currency);
			dictionaryParam.Add("CurrentGameMoney", SingletonMono<GameController>.instance.gameMoney.ToString());
			
			dictionaryParam.Add("CurrentPayMoney", SingletonMono<GameController>.instance.payMoney.ToString());
		}
	}
	
	void Awake()
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			// The placeholder is used only when no id was set before Awake ran.
			if (string.IsNullOrEmpty(userId))
			{
				SetUserId("Unknown_User");
			}

			sessionId = Guid.NewGuid().ToString("N");

			Dictionary<string, string> dictionaryParam = new Dictionary<string, string>();
			dictionaryParam.Add("UserId", userId);
			
			isSessionStarted = true;
		}
	}
	
	/// <summary>
	/// GetCurMissionSelect is read without a null check, so a mission must already be selected when
	/// a boost item is equipped.
	/// </summary>
	public void BoostItemEquiped(BoostItem boostItems)
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			BattleIconSlot selMapInfo = SingletonMono<GameController>.instance.GetCurMissionSelect();
			Dictionary<string, string> dictionaryParam = new Dictionary<string, string>();
			dictionaryParam.Add("UserId", userId);
			dictionaryParam.Add("BoostItem", boostItems.ToString());
			
			dictionaryParam.Add("BattleID", selMapInfo.battleInfoID.ToString());
		}
	}
	
	/// <summary>
	/// The method returns early, without collecting anything, on an unknown result or currency.
	/// itemName must not be null, because ToString is called on it.
	/// </summary>
	public void EndBuyItem(PurchaseResult result, int itemID, string itemName, int amount, int price, PriceType priceType)
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			// Measures the time since StartBuyItem. For example, a start at 12.0 s and an end at
			// 15.5 s give 3.5, written as "3.50" in cultures that use two decimals.
			float duration = Time.realtimeSinceStartup - buyItemTime;

			string state;
			switch (result)
			{
				case PurchaseResult.SUCCEEDED:
					state = "BuyItemSucceeded";
					break;
				case PurchaseResult.FAILED:
					state = "BuyItemFailed";
					break;
				case PurchaseResult.CANCELLED:
					state = "BuyItemCancelled";
					break;
				default:
					return;
			}
			
			string currency;
			switch (priceType)
			{
				case PriceType.PriceTypeGame:
					currency = "GameMoney";
					break;
				case PriceType.PriceTypePay:
					currency = "PayMoney";
					break;
				default:
					return;
			}
			
			Dictionary<string, string> dictionaryParam = new Dictionary<string, string>();
			dictionaryParam.Add("UserId", userId);
			dictionaryParam.Add("ItemId", itemID.ToString());
			dictionaryParam.Add("ItemName", itemName.ToString());
			dictionaryParam.Add("Amount", amount.ToString());
			dictionaryParam.Add("Price", price.ToString());
			dictionaryParam.Add("Currency", currency);
			dictionaryParam.Add("CurrentGameMoney", SingletonMono<GameController>.instance.gameMoney.ToString());
			
			dictionaryParam.Add("CurrentPayMoney", SingletonMono<GameController>.instance.payMoney.ToString());
			
			dictionaryParam.Add("Duration", duration.ToString("F"));
		}
	}

	/// <summary>
	/// The state joins the action prefix with the result suffix. For example, UPGRADE with FAILED
	/// gives "UpgradeWeaponFailed". The duration is counted from the last StartBuyWeapon.
	/// </summary>
	public void EndBuyWeapon(WeaponAction action, PurchaseResult result, int weaponID, int curLevel, int price, PriceType priceType, bool isSaleOff)
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			float duration = Time.realtimeSinceStartup - buyWeaponTime;
			
			string state;
			switch (action)
			{
				case WeaponAction.UNLOCK:
					state = "UnlockWeapon";
					break;
				case WeaponAction.BUY:
					state = "BuyWeapon";
					break;
				case WeaponAction.UPGRADE:
					state = "UpgradeWeapon";
					break;
				default:
					return;
			}
			
			switch (result)
			{
				case PurchaseResult.SUCCEEDED:
					state += "Succeeded";
					break;
				case PurchaseResult.FAILED:
					state += "Failed";
					break;
				case PurchaseResult.CANCELLED:
					state += "Cancelled";
					break;
				default:
					return;
			}
			
			string currency;
			switch (priceType)
			{
				case PriceType.PriceTypeGame:
					currency = "GameMoney";
					break;
				case PriceType.PriceTypePay:
					currency = "PayMoney";
					break;
				default:
					return;
			}
			
			Dictionary<string, string> dictionaryParam = new Dictionary<string, string>();
			dictionaryParam.Add("UserId", userId);
			dictionaryParam.Add("WeaponId", weaponID.ToString());
			dictionaryParam.Add("WeaponLevel", curLevel.ToString());
			dictionaryParam.Add("Price", price.ToString());
			dictionaryParam.Add("Currency", currency);
			dictionaryParam.Add("CurrentGameMoney", SingletonMono<GameController>.instance.gameMoney.ToString());
			
			dictionaryParam.Add("CurrentPayMoney", SingletonMono<GameController>.instance.payMoney.ToString());
			
			dictionaryParam.Add("Duration", duration.ToString("F"));
			dictionaryParam.Add("SaleOff", isSaleOff.ToString());
		}
	}

	/// <summary>
	/// Skip checks, pack counting and stop-tracking decisions happen in the result switch. After
	/// it, a price is derived and, only on success, a payment record is posted and a Facebook
	/// payment event is logged. StopTracking may set skipTracking during this call, but the check
	/// already passed at the top, so the rest of this call still runs. Later calls return at once.
	/// </summary>
	public void EndIAPSession(PurchaseResult result, PurchasableItem item, ShopPriceRecord config, PaymentStore store)
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			string state = string.Empty;
			
			switch (result)
			{
				case PurchaseResult.SUCCEEDED:
					state = "IAPSessionSucceeded";

					// A successful 100-paymoney pack increments the persisted counter. If it is
					// the first purchase ever, tracking stops with BUY_100_PACK_FIRST. Otherwise
					// tracking stops with BUY_OVER_TWO_100_PACKS once the count exceeds 1.
					if (item.Id == "com.oblerex.g6.a.zombie.100paymoney")
					{
						SingletonMono<GameController>.instance.userData.numberOf100Pack++;
						// isFirstIAPSession is cleared only at the end of this method, so during
						// the first successful purchase it still reads true here.
						if (!SingletonMono<GameController>.instance.userData.isFirstIAPSession)
						{
							if (SingletonMono<GameController>.instance.userData.numberOf100Pack > 1)
							{
								StopTracking(StopTrackingReason.BUY_OVER_TWO_100_PACKS);
							}
						}
						else
						{
							StopTracking(StopTrackingReason.BUY_100_PACK_FIRST);
						}
					}

					if (item.Id == "com.oblerex.g6.a.zombie.050paymoney")
					{
						SingletonMono<GameController>.instance.userData.numberOf50Pack++;
					}

					// This runs after either pack counter may have changed. The first success that
					// leaves both counts above 0 stops tracking. If tracking was already stopped
					// above, StopTracking does nothing, because its own skipTracking check fails.
					if (SingletonMono<GameController>.instance.userData.numberOf100Pack > 0 &&
						SingletonMono<GameController>.instance.userData.numberOf50Pack > 0)
					{
						StopTracking(StopTrackingReason.BUY_100_AND_50_PACKS);
					}

					break;
				case PurchaseResult.FAILED:
					state = "IAPSessionFailed";
					break;
				case PurchaseResult.CANCELLED:
					state = "IAPSessionCancelled";
					break;
				default:
					return;
			}

			// Common
			float playerVnRubyLefted = 0f;
			float playerVnGoldLefted = 0f;
			// The whole seconds since 1970 in UTC, truncated by the int cast.
			int timeStamp = (int)(System.DateTime.UtcNow - UNIX_TIME_START_DATE).TotalSeconds;

			// Event
			float playerVnRubyPurchased = 0f;
			float playerVnGoldReceived = 0f;

			// Purchase
			string iapName = item.Id;
			string paymentChannel = "Google";
			float priceInUsd = 0f;
	        float priceVn = 0f;
			float cpsProfit = 0f;
			
			// The price comes from config when it is given. Without config, only the single-item
			// id maps to 0.99, and any other item stays at 0.
			if (config != null)
			{
				priceInUsd = config.Price;
			}
			else if (iapName == "com.oblerex.g6.a.zombie.001item")
			{
				priceInUsd = 0.99f;
			}

			playerVnRubyPurchased = priceInUsd;
			priceVn = priceInUsd;
			// Seventy percent of the price. For example, 0.99 gives 0.693, which "F" writes as
			// "0.69" where the culture uses two decimals.
			cpsProfit = priceInUsd * 0.700f;

			// This dictionary is filled for every result, including failed and cancelled sessions.
			Dictionary<string, string> dictionaryParam = new Dictionary<string, string>();
			dictionaryParam.Add("UserId", userId);
			dictionaryParam.Add("IAPSessionId", iapSessionId);
			dictionaryParam.Add("ItemId", iapName);
			dictionaryParam.Add("Price", priceInUsd.ToString("F"));
			dictionaryParam.Add("Return", cpsProfit.ToString("F"));
			dictionaryParam.Add("CurrentGameMoney", SingletonMono<GameController>.instance.gameMoney.ToString());
			dictionaryParam.Add("CurrentPayMoney", SingletonMono<GameController>.instance.payMoney.ToString());
			dictionaryParam.Add("Store", store.ToString());

			if (result == PurchaseResult.SUCCEEDED)
			{
				// On success the dictionary is replaced by a new one with different keys, so the
				// generic IAP keys above no longer remain in it.
				dictionaryParam = new Dictionary<string, string>();
				dictionaryParam.Add("Account", userId);
				dictionaryParam.Add("xu_nap_ton", playerVnRubyLefted.ToString("F"));
				dictionaryParam.Add("xu_thuong_ton", playerVnGoldLefted.ToString("F"));
				dictionaryParam.Add("unix_time", timeStamp.ToString());
				dictionaryParam.Add("xu_nap_gd", playerVnRubyPurchased.ToString("F"));
				dictionaryParam.Add("xu_thuong_gd", playerVnGoldReceived.ToString("F"));
				dictionaryParam.Add("ItemID", iapName);
				dictionaryParam.Add("gia_donvi", priceInUsd.ToString("F"));
				dictionaryParam.Add("Gross_revenue", priceVn.ToString("F"));
				dictionaryParam.Add("Net_revenue", cpsProfit.ToString("F"));
			}
			
			if (result == PurchaseResult.SUCCEEDED)
			{
				// Eleven tab-separated fields in a fixed order: user, two balances, timestamp,
				// purchased and received amounts, item id, channel, USD price, local price and net
				// revenue. The receiver depends on this order.
				string body = userId + "\t" +
					playerVnRubyLefted.ToString("F") + "\t" +
					playerVnGoldLefted.ToString("F") + "\t" +
					timeStamp + "\t" +
					playerVnRubyPurchased.ToString("F") + "\t" +
					playerVnGoldReceived.ToString("F") + "\t" +
					iapName + "\t" +
					paymentChannel + "\t" +
					priceInUsd.ToString("F") + "\t" +
					priceVn.ToString("F") + "\t" +
					cpsProfit.ToString("F");

				Hashtable headers = new Hashtable();
				headers.Add("ContentType", "application/json");
				// The empty callback ignores both the status code and the JSON, so a failed post
				// leaves no trace here.
				HttpManager.instance.RequestDataPOSTResponseJson("payment", headers, body, delegate(int code, JsonNode json){
				});
			}

			if (result == PurchaseResult.SUCCEEDED)
	        {
				Dictionary<string, object> param = new Dictionary<string, object>();

				// The minutes of this session, rounded with Mathf.Round (exact halves go to the even
				// number), are added to the stored playingTimeInMin.
				int playingMinutes = (int)Mathf.Round((Time.realtimeSinceStartup - SingletonMono<GameController>.instance.realTimeStartPlayingGame) / 60);
				param.Add("Playing Minutes", SingletonMono<GameController>.instance.playingTimeInMin + playingMinutes);
				param.Add("Playing Days", SingletonMono<GameController>.instance.playingTimeInDay);
				param.Add("Playing Sessions", SingletonMono<GameController>.instance.playingSession);

				// Only the first successful purchase logs FIRST_PAYMENT_EVENT. Later ones log
				// PAYMENT_EVENT. Both pass priceInUsd as the value.
				if (SingletonMono<GameController>.instance.userData.isFirstIAPSession)
		        {
					SingletonMono<GameController>.instance.facebookEventManager.LogEvent(AnalyticsEvents.FIRST_PAYMENT_EVENT, priceInUsd, param);
		        }
		        else
		        {
					SingletonMono<GameController>.instance.facebookEventManager.LogEvent(AnalyticsEvents.PAYMENT_EVENT, priceInUsd, param);
		        }

				// The flag is cleared only on success, so a failed or cancelled first attempt
				// keeps the next success counted as the first payment.
				SingletonMono<GameController>.instance.userData.isFirstIAPSession = false;
	        }
		}
	}

	/// <summary>
	/// Looks up the ammo totals for the two equipped guns. A gun that had no ammo bought this
	/// mission, or an empty slot, keeps 0 amount and 0 times. If the same gun fills both slots,
	/// both pairs get the same totals.
	/// </summary>
	public void EndMission(BattleResult result)
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			BattleConfig curConfig = SingletonMono<BattleManager>.instance.GetBattleConfig();
			UpgradeItemConfigRecord curGun1Config = SingletonMono<GameController>.instance.GetCurEquipedGun(MeltaNix.DefaultValues.Default_SlotEqui1);
			UpgradeItemConfigRecord curGun2Config = SingletonMono<GameController>.instance.GetCurEquipedGun(MeltaNix.DefaultValues.Default_SlotEqui2);
			
			int gun1PurchasedAmount = 0;
			int gun1PurchasedTimes = 0;
			int gun2PurchasedAmount = 0;
			int gun2PurchasedTimes = 0;
			if (curGun1Config != null)
			{
				if (amountsOfPurchasedAmmo.ContainsKey(curGun1Config.idItem))
				{
					gun1PurchasedAmount = amountsOfPurchasedAmmo[curGun1Config.idItem];
					gun1PurchasedTimes = timesOfPurchasingAmmo[curGun1Config.idItem];
				}
			}
			
			if (curGun2Config != null)
			{
				if (amountsOfPurchasedAmmo.ContainsKey(curGun2Config.idItem))
				{
					gun2PurchasedAmount = amountsOfPurchasedAmmo[curGun2Config.idItem];
					gun2PurchasedTimes = timesOfPurchasingAmmo[curGun2Config.idItem];
				}
			}
			string state;
			switch (result)
			{
				case BattleResult.WON:
					state = "MissionCompleted";
					break;
				case BattleResult.LOST:
					state = "MissionFailed";
					break;
				case BattleResult.CANCELLED:
					state = "MissionCancelled";
					break;
				default:
					break;
			}

		}
	}

	public void EndSceneLoading()
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			// Measures from the stamp set in StartSceneLoading. Without a prior start,
			// sceneLoadingTime is 0 and the duration covers all time since startup.
			float duration = Time.realtimeSinceStartup - sceneLoadingTime;
			
			Dictionary<string, string> dictionaryParam = new Dictionary<string, string>();
			dictionaryParam.Add("UserId", userId);
			dictionaryParam.Add("SceneId", loadingScene.ToString());
			// PreviousState is the state captured at StartSceneLoading, and CurrentState is read
			// now, so the pair shows the transition the load caused.
			dictionaryParam.Add("PreviousState", oldState.ToString());
			dictionaryParam.Add("CurrentState", SingletonMono<GameController>.instance.gameCurState.ToString());
			dictionaryParam.Add("Duration", duration.ToString("F"));
		}
	}

	/// <summary>
	/// Reports the gift and its amount for the slot, together with the cost that the matching
	/// StartSpinning stored.
	/// </summary>
	public void EndSpinning(SpinningSlot spinningSlot, string giftType, int amount)
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			Dictionary<string, string> dictionaryParam = new Dictionary<string, string>();
			dictionaryParam.Add("UserId", userId);
			dictionaryParam.Add("Slot", spinningSlot.ToString());
			// Reports the cost saved by StartSpinning for the same slot. The slot index must be in
			// 0..2.
			dictionaryParam.Add("Payment", spinningCosts[(int)spinningSlot].ToString());
			dictionaryParam.Add("Gift", giftType);
			dictionaryParam.Add("Amount", amount.ToString());
		}
	}
	
	/// <summary>
	/// Pairs with StartTutorial, which stamps tutorialTime. Only the step number goes into the
	/// parameters.
	/// </summary>
	public void EndTutorial(int step)
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			float duration = Time.realtimeSinceStartup - tutorialTime;
			
			Dictionary<string, string> dictionaryParam = new Dictionary<string, string>();
			dictionaryParam.Add("UserId", userId);
			dictionaryParam.Add("Step", step.ToString());
		}
	}
	
	/// <summary>
	/// Returns the current id whether or not tracking is skipped. Before Awake or SetUserId runs,
	/// it can be null.
	/// </summary>
	public string GetUserId()
	{
		return userId;
	}

	/// <summary>
	/// Appends to the per-mission list. Duplicate rewards are kept as separate entries.
	/// </summary>
	public void GiftReceived(RewardRecord randomReward)
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			receivedGifts.Add(randomReward);
		}
	}

	public void GrenadeUsed()
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			timesOfUsingGrenade++;
		}
	}
	
	/// <summary>
	/// Gated on isSessionStarted rather than skipTracking, so it runs even after StopTracking if
	/// Awake had started the session.
	/// </summary>
	void OnApplicationQuit()
	{
		if (isSessionStarted)
		{
			Dictionary<string, string> dictionaryParam = new Dictionary<string, string>();
			dictionaryParam.Add("UserId", userId);
		}
	}

	/// <summary>
	/// When isSkipped is false, cost and priceType are not reported. An unknown priceType still
	/// returns early because the currency switch runs first, and the default priceType is pay
	/// money.
	/// </summary>
	public void QuestCompleted(QuestRecord qr, bool isSkipped = false, float cost = 0, PriceType priceType = MeltaNix.PriceType.PriceTypePay)
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			string state;
			if (isSkipped)
			{
				state = "QuestSkipped";
			}
			else
			{
				state = "QuestCompleted";
			}

			string currency;
			switch (priceType)
			{
				case PriceType.PriceTypeGame:
					currency = "GameMoney";
					break;
				case PriceType.PriceTypePay:
					currency = "PayMoney";
					break;
				default:
					return;
			}
			
			Dictionary<string, string> dictionaryParam = new Dictionary<string, string>();
			dictionaryParam.Add("UserId", userId);
			dictionaryParam.Add("QuestId", qr.questId.ToString());
			dictionaryParam.Add("QuestType", qr.questType.ToString());
			
			dictionaryParam.Add("PlayerRank", SingletonMono<GameController>.instance.level.ToString());
			
			// Only a skipped quest adds its cost, its currency and both balances.
			if (isSkipped)
			{
				dictionaryParam.Add("Cost", cost.ToString());
				dictionaryParam.Add("Currency", currency);
				dictionaryParam.Add("CurrentGameMoney", SingletonMono<GameController>.instance.gameMoney.ToString());
				dictionaryParam.Add("CurrentPayMoney", SingletonMono<GameController>.instance.payMoney.ToString());
			}
		}
	}

	/// <summary>
	/// Records the quest id and type with the player's rank at the time the quest is received.
	/// </summary>
	public void QuestReceived(QuestRecord qr)
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			Dictionary<string, string> dictionaryParam = new Dictionary<string, string>();
			dictionaryParam.Add("UserId", userId);
			dictionaryParam.Add("QuestId", qr.questId.ToString());
			dictionaryParam.Add("QuestType", qr.questType.ToString());
			dictionaryParam.Add("PlayerRank", SingletonMono<GameController>.instance.level.ToString());
		}
	}
	
	/// <summary>
	/// Reads the new rank from GameController.level, so the caller must raise the level before
	/// calling this.
	/// </summary>
	public void RankUp()
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			Dictionary<string, string> dictionaryParam = new Dictionary<string, string>();
			dictionaryParam.Add("UserId", userId);
			dictionaryParam.Add("PlayerRank", SingletonMono<GameController>.instance.level.ToString());
		}
	}
	
	/// <summary>
	/// All three strings are copied as given. A null value is stored as null, because Dictionary
	/// allows null values.
	/// </summary>
	public void RecommendationFollowed(string action, string itemID, string location)
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			Dictionary<string, string> dictionaryParam = new Dictionary<string, string>();
			dictionaryParam.Add("UserId", userId);
			dictionaryParam.Add("Action", action);
			dictionaryParam.Add("ItemId", itemID);
			dictionaryParam.Add("Location", location);
		}
	}
	
	/// <summary>
	/// GetBattleConfig is used without a null check, so a battle must be active. Each gun id is
	/// added only when its slot holds a gun.
	/// </summary>
	public void RevivePurchased()
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			BattleConfig curConfig = SingletonMono<BattleManager>.instance.GetBattleConfig();
			UpgradeItemConfigRecord curGun1Config = SingletonMono<GameController>.instance.GetCurEquipedGun(MeltaNix.DefaultValues.Default_SlotEqui1);
			UpgradeItemConfigRecord curGun2Config = SingletonMono<GameController>.instance.GetCurEquipedGun(MeltaNix.DefaultValues.Default_SlotEqui2);
			
			Dictionary<string, string> dictionaryParam = new Dictionary<string, string>();
			dictionaryParam.Add("UserId", userId);
			dictionaryParam.Add("BattleID", curConfig.battleInfoID.ToString());
			dictionaryParam.Add("Difficult", curConfig.difficultInfo.ToString());
			if (curGun1Config != null)
				dictionaryParam.Add("Gun1ID", curGun1Config.idItem.ToString());
			if (curGun2Config != null)
				dictionaryParam.Add("Gun2ID", curGun2Config.idItem.ToString());
		}
	}
	
	/// <summary>
	/// Not gated by skipTracking. A null or empty id is stored as given, because only Awake
	/// substitutes the placeholder.
	/// </summary>
	public void SetUserId(string userId)
	{
		this.userId = userId;
	}
	
	public void StartBuyItem(int itemID, int amount, int price, PriceType priceType)
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			// The stamp is taken before the currency check, so even a call that returns early on
			// an unknown currency resets the timer that EndBuyItem uses.
			buyItemTime = Time.realtimeSinceStartup;
			
			string currency;
			switch (priceType)
			{
				case PriceType.PriceTypeGame:
					currency = "GameMoney";
					break;
				case PriceType.PriceTypePay:
					currency = "PayMoney";
					break;
				default:
					return;
			}
			
			Dictionary<string, string> dictionaryParam = new Dictionary<string, string>();
			dictionaryParam.Add("UserId", userId);
			dictionaryParam.Add("ItemId", itemID.ToString());
			dictionaryParam.Add("Amount", amount.ToString());
			dictionaryParam.Add("Price", price.ToString());
			dictionaryParam.Add("Currency", currency);
			dictionaryParam.Add("CurrentGameMoney", SingletonMono<GameController>.instance.gameMoney.ToString());
			dictionaryParam.Add("CurrentPayMoney", SingletonMono<GameController>.instance.payMoney.ToString());
		}
	}

	public void StartBuyWeapon(WeaponAction action, int weaponID, int curLevel, int price, PriceType priceType, bool isSaleOff)
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			// As in StartBuyItem, the stamp is set before any early return, so EndBuyWeapon
			// measures from this call even when the action or currency is unknown.
			buyWeaponTime = Time.realtimeSinceStartup;
			
			string state;
			switch (action)
			{
				case WeaponAction.UNLOCK:
					state = "UnlockWeaponStarted";
					break;
				case WeaponAction.BUY:
					state = "BuyWeaponStarted";
					break;
				case WeaponAction.UPGRADE:
					state = "UpgradeWeaponStarted";
					break;
				default:
					return;
			}
			
			string currency;
			switch (priceType)
			{
				case PriceType.PriceTypeGame:
					currency = "GameMoney";
					break;
				case PriceType.PriceTypePay:
					currency = "PayMoney";
					break;
				default:
					return;
			}
			
			Dictionary<string, string> dictionaryParam = new Dictionary<string, string>();
			dictionaryParam.Add("UserId", userId);
			dictionaryParam.Add("WeaponId", weaponID.ToString());
			dictionaryParam.Add("WeaponLevel", curLevel.ToString());
			dictionaryParam.Add("Price", price.ToString());
			dictionaryParam.Add("Currency", currency);
			dictionaryParam.Add("CurrentGameMoney", SingletonMono<GameController>.instance.gameMoney.ToString());
			dictionaryParam.Add("CurrentPayMoney", SingletonMono<GameController>.instance.payMoney.ToString());
			dictionaryParam.Add("SaleOff", isSaleOff.ToString());
		}
	}
	
	public void StartIAPSession(PurchasableItem item, PaymentStore store)
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			// A new 32-hex-digit id for each session. EndIAPSession reports it, so starts and ends
			// must alternate to pair correctly.
			iapSessionId = Guid.NewGuid().ToString("N");

			Dictionary<string, string> dictionaryParam = new Dictionary<string, string>();
			dictionaryParam.Add("UserId", userId);
			dictionaryParam.Add("IAPSessionId", iapSessionId);
			dictionaryParam.Add("ItemId", item.Id);
			
			dictionaryParam.Add("CurrentGameMoney", SingletonMono<GameController>.instance.gameMoney.ToString());
			dictionaryParam.Add("CurrentPayMoney", SingletonMono<GameController>.instance.payMoney.ToString());
			dictionaryParam.Add("Store", store.ToString());
		}
	}

	/// <summary>
	/// Resets every per-mission accumulator (ammo maps, grenade and aid kit counters, gifts) before
	/// anything is collected. EndMission therefore sees only activity since this call.
	/// GetBattleConfig must not return null.
	/// </summary>
	public void StartMission()
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			BattleConfig curConfig = SingletonMono<BattleManager>.instance.GetBattleConfig();
			UpgradeItemConfigRecord curGun1Config = SingletonMono<GameController>.instance.GetCurEquipedGun(MeltaNix.DefaultValues.Default_SlotEqui1);
			UpgradeItemConfigRecord curGun2Config = SingletonMono<GameController>.instance.GetCurEquipedGun(MeltaNix.DefaultValues.Default_SlotEqui2);
			
			// Both maps are created at declaration and never set to null in this class, so these
			// checks always pass.
			if (amountsOfPurchasedAmmo != null)
			{
				amountsOfPurchasedAmmo.Clear();
			}

			if (timesOfPurchasingAmmo != null)
			{
				timesOfPurchasingAmmo.Clear();
			}

			timesOfUsingGrenade = 0;
			timesOfUsingAidKit = 0;
			receivedGifts.Clear();

			Dictionary<string, string> dictionaryParam = new Dictionary<string, string>();
			dictionaryParam.Add("UserId", userId);
			dictionaryParam.Add("BattleID", curConfig.battleInfoID.ToString());
			dictionaryParam.Add("Difficult", curConfig.difficultInfo.ToString());
			if (curGun1Config != null)
				dictionaryParam.Add("Gun1ID", curGun1Config.idItem.ToString());
			if (curGun2Config != null)
				dictionaryParam.Add("Gun2ID", curGun2Config.idItem.ToString());
		}
	}
	
	public void StartSceneLoading()
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			// Captures the target scene, start time and current state together, so that
			// EndSceneLoading can report the duration and the state transition of this load.
			loadingScene = SingletonMono<LoadingManager>.instance.GetLoadingScene();
			
			sceneLoadingTime = Time.realtimeSinceStartup;
			oldState = SingletonMono<GameController>.instance.gameCurState;
			
			Dictionary<string, string> dictionaryParam = new Dictionary<string, string>();
			dictionaryParam.Add("UserId", userId);
			dictionaryParam.Add("SceneId", loadingScene.ToString());
			dictionaryParam.Add("CurrentState", SingletonMono<GameController>.instance.gameCurState.ToString());
			dictionaryParam.Add("NextState", SingletonMono<GameController>.instance.gameNextState.ToString());
		}
	}

	public void StartSpinning(SpinningSlot spinningSlot, SpinningCost spinningCost)
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			// Stores the cost so that EndSpinning on the same slot can report it. A later spin on
			// that slot overwrites the earlier cost.
			spinningCosts[(int)spinningSlot] = spinningCost;

			Dictionary<string, string> dictionaryParam = new Dictionary<string, string>();
			dictionaryParam.Add("UserId", userId);
			dictionaryParam.Add("Slot", spinningSlot.ToString());
			dictionaryParam.Add("Payment", spinningCost.ToString());
		}
	}
	
	public void StartTutorial(int step)
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			// Only the most recent start is kept. Nested or repeated tutorial steps overwrite each
			// other.
			tutorialTime = Time.realtimeSinceStartup;
			
			Dictionary<string, string> dictionaryParam = new Dictionary<string, string>();
			dictionaryParam.Add("UserId", userId);
			dictionaryParam.Add("Step", step.ToString());
		}
	}
	
	/// <summary>
	/// Stopping is one-way within this class: nothing here sets skipTracking back to false. After
	/// this call, every gated method, including Awake on a later launch if the flag is persisted,
	/// returns without doing anything.
	/// </summary>
	public void StopTracking(StopTrackingReason reason)
	{
		if (!SingletonMono<GameController>.instance.userData.skipTracking)
		{
			// The flag is set before the parameters are collected. Calls from EndIAPSession keep
			// running, because that method checked the flag before this point.
			SingletonMono<GameController>.instance.userData.skipTracking = true;
			
			Dictionary<string, string> dictionaryParam = new Dictionary<string, string>();
			dictionaryParam.Add("UserId", userId);
			dictionaryParam.Add("Reason", reason.ToString());
		}
	}
}

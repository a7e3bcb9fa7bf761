/*
 * Tests that drive the game frame by frame through purchases, cloud save and load, sign-in with a
 * leaderboard score, and remote config with its popup, several of them against a local GameServer.
 * Until advances frames until a condition holds and then asserts it. WithServer wraps a test in
 * server start and stop and fails it on any logged error. Buy and Cloud read back the outcome of a
 * shop purchase and of cloud slot 0.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using MeltaNix;
using SimpleJSON;
using UnityEngine;
using Xunit;

/// <summary>J34-J38: purchase, cloud save, sign-in and score, analytics, server config and clock.</summary>
public class ServiceTests : GameTest
{
	/// <summary>Runs frames (giving the HTTP answers time) until done, at most max frames.</summary>
	static void Until(Func<bool> done, int max = 2000, int sleepMs = 0)
	{
		// The condition is checked before every frame, so a condition already true runs no frames;
		// otherwise at most max frames run.
		for (int i = 0; i < max && !done(); i++)
		{
			Engine.Frame();
			// A nonzero sleepMs lets real time pass between frames, which answers from the HTTP
			// server can need.
			Thread.Sleep(sleepMs);
		}
		// Fails the test when max frames pass without the condition becoming true.
		Assert.True(done());
	}

	static void WithServer(Action test)
	{
		// The port is set before Start, and the config URLs asserted below use this same port.
		Environment.SetEnvironmentVariable("GAME_SERVER_PORT", "5191");
		GameServer.Start();
		// The finally runs even when the test throws, so the server is stopped and the paid flag
		// is reset before the next test.
		try
		{
			test();
			// Checked only when the test body returned normally.
			Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));
		}
		finally { GameServer.Stop(); Biller.SetPaidForTests(false); }
	}

	/// <summary>Buys idx as the shop does and runs frames until the purchase's last message.</summary>
	static string Buy(ShopItemIndex idx)
	{
		// Clearing the caption keeps the previous purchase's message from ending the wait at once.
		MessageBox.instance.txtCaption.text = "";
		PaymentManager.instance.purchaseItemClick(idx);
		// The three prefixes match the failed, verification-failed and successful purchase
		// messages.
		Until(() => MessageBox.instance.txtCaption.text.StartsWith("Your") || MessageBox.instance.txtCaption.text.StartsWith("Verify") || MessageBox.instance.txtCaption.text.StartsWith("Thank"), 2000, 10);
		return MessageBox.instance.txtCaption.text;
	}

	static JsonNode Cloud()
	{
		JsonNode saved = null;
		// Returns what the callback assigned by the time Load returns, decoding the slot bytes
		// with Encoding.Default and parsing them as JSON.
		CloudSave.Load(0, (ok, slot, data) => saved = JsonParser.Parse(Encoding.Default.GetString(data)));
		return saved;
	}

	[Fact]
	public void PurchaseUnpaidFailsAndGrantsNothing()
	{
		WithServer(() =>
		{
			BootToMap();
			int gold = Game.payMoney;
			Assert.Equal("Your purchase was failed.", Buy(ShopItemIndex.PayMoney005));
			Assert.Equal(gold, Game.payMoney);
			// An unpaid purchase posts no record to the server.
			Assert.Empty(GameServer.PaymentLog);
		});
	}

	[Fact]
	public void PaidPurchaseGrantsGoldPostsRecordAndStopsTracking()
	{
		WithServer(() =>
		{
			BootToMap();
			Biller.SetPaidForTests(true);
			GameServer.PaymentPaid = true;
			int gold = Game.payMoney;
			Assert.Equal("Thank you! Your purchase was successful.", Buy(ShopItemIndex.PayMoney050));
			// The 050 pack adds 500, and the 100 pack below adds 1000, for 1500 in total.
			Assert.Equal(gold + 500, Game.payMoney);
			Until(() => GameServer.PaymentLog.Count == 1, 2000, 10);
			string[] record = GameServer.PaymentLog[0].Split('\t');
			// Fields 0, 6, 7 and 8 of the tab-separated record hold the udid, product id, store
			// and price.
			Assert.Equal(new[] { Game.userData.udid, "com.oblerex.g6.a.zombie.050paymoney", "Google", "9.99" }, new[] { record[0], record[6], record[7], record[8] });
			Assert.False(Game.userData.skipTracking);
			Buy(ShopItemIndex.PayMoney100);
			Assert.Equal(gold + 1500, Game.payMoney);
			Until(() => GameServer.PaymentLog.Count == 2, 2000, 10);
			Assert.True(Game.userData.skipTracking); // a 100 and a 50 pack
		});
	}

	[Fact]
	public void PurchaseRefusedVerificationAndStoppedTracking()
	{
		WithServer(() =>
		{
			// PaymentPaid is still false here, so the server refuses verification of the first
			// purchase.
			Saved("s\tgameMoney\t25000050");
			BootToMap();
			Biller.SetPaidForTests(true);
			int gold = Game.payMoney;
			Assert.Equal("Verify purchase was failed.", Buy(ShopItemIndex.PayMoney005));
			Assert.Equal(gold, Game.payMoney);
			Assert.Empty(GameServer.PaymentLog);

			Assert.True(Game.userData.skipTracking); // a balance over 25,000,000
			GameServer.PaymentPaid = true;
			Buy(ShopItemIndex.PayMoney005);
			Assert.Equal(gold + 50, Game.payMoney);
			// Gives any record post time to arrive; none should come because tracking is skipped.
			Thread.Sleep(300);
			Assert.Empty(GameServer.PaymentLog);
		});
	}

	[Fact]
	public void CloudSaveAndLoad()
	{
		Boot();
		GameObject box = MessageBox.instance.gameObject;
		Game.AddGameMoney(100);
		int money = Game.gameMoney;
		Game.SendMessage("SaveToCloud");
		// Confirms the dialog before the save button appears.
		box.SendMessage("OnBtnYes");
		Until(() => GameObject.Find("BtnSaveData") != null);
		GameObject.Find("BtnSaveData").SendMessage("OnClick");
		Until(() => MessageBox.instance.txtCaption.text == "Save data to cloud successful.");
		// A successful save leaves the player signed in and marked synchronised.
		Assert.True(Game.gPGSManager.isSignedIn() && Game.userData.isSynchonized);
		Assert.Equal(money, Cloud()["gameMoney"].AsInt);

		Game.AddGameMoney(5);
		// Once synchronised, a plain SaveGame also writes the cloud slot.
		Game.SaveGame();
		Assert.Equal(money + 5, Cloud()["gameMoney"].AsInt);

		// These 1000 are never saved, so the load below discards them and restores money + 5.
		Game.AddGameMoney(1000);
		Game.SendMessage("LoadFromCloud");
		box.SendMessage("OnBtnYes");
		Until(() => GameObject.Find("BtnLoadData") != null);
		GameObject.Find("BtnLoadData").SendMessage("OnClick");
		Until(() => MessageBox.instance.txtCaption.text == "Load data from cloud successful.");
		Assert.Equal(money + 5, Game.gameMoney);
		Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));
	}

	[Fact]
	public void NewPlayerIsAskedAboutCloudDataUntilTheySayNo()
	{
		Boot(newPlayer: true);
		Assert.Equal("Do you want to check and load saved data on cloud ?", MessageBox.instance.txtCaption.text);
		Run("send MessageBox OnBtnNo");
		// The answer is remembered, so after quit, reset and a fresh boot the question is not
		// shown again.
		Assert.False(MessageBox.instance.mainUI.activeSelf);
		Run("quit");
		Engine.Reset();
		Boot();
		Assert.False(MessageBox.instance.mainUI.activeSelf);
	}

	[Fact]
	public void CloudLoadRefusesNoSignInMalformedAndEmptySaves()
	{
		// The save is marked synchronised, yet loading while not signed in still returns -3.
		Saved("i\tisSynchonized\t1");
		Boot();
		int result = 0;
		Game.client.LoadUserData(r => result = r);
		Assert.Equal(-3, result);

		Game.gPGSManager.SignIn(r => { });
		int money = Game.gameMoney;
		// One save is truncated JSON and one is empty; both must be refused with -3.
		foreach (string save in new[] { "{\"gameMoney\": 7", "" })
		{
			CloudSave.Save(0, Encoding.Default.GetBytes(save), (ok, slot) => { });
			result = 0;
			Game.client.LoadUserData(r => result = r);
			Assert.Equal(-3, result);
		}
		// A refused load clears the synchronised flag and leaves the money unchanged.
		Assert.False(Game.userData.isSynchonized);
		Assert.Equal(money, Game.gameMoney);
		Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));
	}

	[Fact]
	public void SignInAndReportScoreOnWin()
	{
		Boot();
		Game.SendMessage("GPlusClick");
		Assert.Equal("Login google successful.", MessageBox.instance.txtCaption.text);
		MessageBox.instance.SendMessage("OnBtnOK");
		Assert.False(Game.btnPlus.activeSelf);

		Game.SendMessage("SuperMenuPlay");
		Engine.Frames(300);
		Play();
		GameObject.Find("FireButton").SendMessage("OnPress", true);
		// Holding fire wins the mission; up to 3000 frames are allowed for the result panel.
		Until(() => GameObject.Find("ResultPanel(Clone)") != null, 3000);
		Assert.True(Game.IsWin);
		Until(() => GameObject.Find("ResultPanel(Clone)").GetComponent<BulletShotRegistry>().lbtitle.text == "Mission Completed", 300);
		GameObject.Find("ResultPanel(Clone)").SendMessage("OnCloseClick");
		long score = 0;
		Game.gPGSManager.LoadMetaDataLeaderBoard("YOUR_LEADERBOARD_ID", s => score = s.Single().value);
		// Winning one mission reports a score of 1.
		Assert.Equal(1, score);
	}

	[Fact]
	public void ServerConfigClockAndCommonConfig()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_PORT", "5191");
		GameServer.Start();
		try
		{
			Boot(1);
			// The server is stopped once the config has been downloaded, and the clock keeps
			// running locally afterwards.
			Until(() => Game.isDownloadConfig, 2000, 10);
		}
		finally { GameServer.Stop(); }
		long tick = ServerConfig.instance.lServerTime;
		// lServerTime is a Windows file time that must fall within the last minute.
		Assert.InRange(DateTime.FromFileTime(tick), DateTime.Now.AddMinutes(-1), DateTime.Now);
		// Counted from a tick of the one-second clock, 75 frames (2.5 s) give two ticks.
		Until(() => ServerConfig.instance.lServerTime != tick, 31);
		long start = ServerConfig.instance.lServerTime;
		Engine.Frames(75);
		// File time counts 100 ns units, so each one-second tick adds 10,000,000 and two ticks add
		// 20,000,000.
		Assert.Equal(start + 2 * 10000000L, ServerConfig.instance.lServerTime);
		Assert.Equal(1, Game.serverVersion);
		Assert.Equal(1, Game.buildVersion);
		Assert.True(Game.isHasPopup);
		Assert.Equal("http://127.0.0.1:5191/popup.png", Game.imageURL);
		Assert.Equal("http://127.0.0.1:5191/news", Game.destURL);
		Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));
	}

	[Fact]
	public void RemoteConfigPopupIsShownClosedAndFollowed()
	{
		WithServer(() =>
		{
			Boot();
			Until(() => Game.goPopup.activeSelf, 2000, 10);
			Assert.NotNull(Game.popupTex.mainTexture);
			// The popup is hidden after it is closed and 100 more frames have run.
			Run("send GameController ClosePopupClick", "frames 100");
			Assert.False(Game.goPopup.activeSelf);

			Engine.Reset();
			Boot();
			Until(() => Game.goPopup.activeSelf, 2000, 10);
			// Following the popup hides it and opens destURL, as the log line shows.
			Run("send GameController GoToPopup");
			Assert.False(Game.goPopup.activeSelf);
			Assert.Contains("OpenURL http://127.0.0.1:5191/news", Engine.Log);
		});
	}
}

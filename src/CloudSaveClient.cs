/*
 * Moves the game's user data to and from cloud save through the GameController's sign-in manager
 * and reports each outcome to a callback as an int. The codes are 1 for success and -3 when the
 * user is not signed in or a load or save fails. The code -2 comes only when data loaded for the
 * in-game compare won't parse. LoadUserData replaces the local user data, while the compare
 * methods only pass data on to a comparison screen or to the caller.
 */
using UnityEngine;
using System;
using SimpleJSON;
using MeltaNix;

public class CloudSaveClient : MonoBehaviour {
	
	public void LoadUserData(Action<int> callback) {
		if (SingletonMono<GameController>.instance.gPGSManager.isSignedIn())
		{
			SingletonMono<GameController>.instance.gPGSManager.LoadFromCloud((ret, strData) => {
					if (ret == GpgsRetCode.SUCCESS) {
						if (strData != null && strData != string.Empty) {
							try {
								JsonNode nodeRead = JsonParser.Parse(strData);
								DataNetworkTransfer.UserSaveData userData = new DataNetworkTransfer.UserSaveData();
								DataNetworkTransfer.UserSaveData.ToUserData(nodeRead, userData);
								// A parse or read error here goes to the catch, which marks the
								// data unsynchronized and answers -3; empty data answers -3
								// without changing the flag.
								SingletonMono<GameController>.instance.userData.ToThis(nodeRead);
								SingletonMono<GameController>.instance.userData.isSynchonized = true;
								callback(1);
							} catch (Exception) {
								SingletonMono<GameController>.instance.userData.isSynchonized = false;
								callback(-3);
							}
						}
						else {
							callback(-3);
						}
					}
					else {
						callback(-3);
					}
			});
		}
		else {
			callback(-3);
		}
	}

	/// <summary>
	/// Loading for comparing not updates the user data.
	/// </summary>
	public void LoadUserDataToCompare(
		bool isConfirmedLoadData,
		Action<int> callback) {
		// Round-trips the local user data through a string, so the comparison screen gets a
		// freshly parsed node; no cloud call is made and the callback fires at once.
		JsonObject nodeTemp = SingletonMono<GameController>.instance.userData.ToJsonClass();
		JsonNode nodeRead = JsonParser.Parse(nodeTemp.ToString());
		SingletonMono<MainUIManager>.instance.Show<CompareDataGui>(
			SingletonMono<MainUIManager>.instance.compareDataGuiController);
		SingletonMono<MainUIManager>.instance.compareDataGuiController.SetData(
			isConfirmedLoadData,
			nodeRead);
		callback(1);
	}

	public void LoadUserDataToCompareInGame(
		Action<int, JsonNode> callback) {
		if (SingletonMono<GameController>.instance.gPGSManager.isSignedIn())
		{
			SingletonMono<GameController>.instance.gPGSManager.LoadFromCloud(
				(ret, strData) => {
					// A failed load, or null or empty data, answers -3 as when not signed in.
					if (ret == GpgsRetCode.SUCCESS && strData != null && strData != string.Empty) {
					try {
							JsonNode nodeRead = JsonParser.Parse(strData);
							callback(1, nodeRead);
						}
						catch (Exception) {
							// With -2 the raw unparsed text goes back in place of a node.
							callback(-2, strData);
						}
					}
					else {
						callback(-3, null);
					}
				});
		}
		else {
			callback(-3, null);
		}
	}

	public void SaveUserData(Action<int> callback) {
		if (SingletonMono<GameController>.instance.gPGSManager.isSignedIn())
		{
			// The flag is set before the upload, so it stays true whatever result the callback
			// gets.
			SingletonMono<GameController>.instance.userData.isSynchonized = true;
			JsonNode stats = SingletonMono<GameController>.instance.userData.ToJsonClass();
			string strData = stats.ToString();
			SingletonMono<GameController>.instance.gPGSManager.SaveToCloud(
				strData,
				(ret) => {
					if (ret == GpgsRetCode.SUCCESS) {
				callback(1);
			}
			else {
				callback(-3);
			}
		});
	}
	else {
			callback(-3);
		}
	}
}

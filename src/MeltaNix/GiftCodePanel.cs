/*
 * Redeems a typed gift code. The OK button first checks a failure lockout kept on GameController,
 * then builds a JSON body with the code, the user's udid, a platform tag and a fixed country, and
 * posts it to checkUseGiftCode. A reply with a positive amount and a known type credits pay or
 * game money, records the code as used and saves. Any other successful reply counts toward the
 * lockout.
 */
using UnityEngine;
using System;
using System.Collections;
using SimpleJSON;
using Kampai.Util;

namespace MeltaNix{
	public class GiftCodePanel : MonoBehaviour {

		/// <summary>
		/// The server reply's type field is compared against these integers; NONE, or any unlisted
		/// value, is handled as a failed code.
		/// </summary>
		public enum GiftCodeType
		{
			NONE = 0,
			PAYMONEY = 1,
			GAMEMONEY = 2,
		}

		/// <summary>
		/// Number of counted failures after which entry is locked for LOCK_GIFT_CODE_TIME seconds,
		/// measured on Time.realtimeSinceStartup.
		/// </summary>
		private const int MAX_ENTERING_GIFT_CODE = 5;
		private const float LOCK_GIFT_CODE_TIME = 1800; //30 minutes


		public UILabel inCode;

		public void BtnCancelClick (){
			HideMe ();
		}

		public void BtnOKClick (){
			// Once the limit is reached, the time since the lock began decides the outcome. Inside
			// the window the request is refused and the minutes left are shown. A gap at or past
			// the window, or a non-positive one, resets the count so entry resumes.
			if(SingletonMono<GameController>.instance.enterGiftCodeFailed >= MAX_ENTERING_GIFT_CODE){
				float delt = Time.realtimeSinceStartup - SingletonMono<GameController>.instance.realTimeLockGiftCode;
				if(delt > 0 && delt < LOCK_GIFT_CODE_TIME) {
					// Example: a lock that started 600 s ago gives (1800 - 600) / 60 = 20 minutes.
					int numMinute = Mathf.RoundToInt((LOCK_GIFT_CODE_TIME-delt)/ 60);
					SingletonMono<MessageBox>.instance.Show ( MessageBoxType.OKBtnOnly, "Notice", string.Format(EffectPaths.GetString(5098), numMinute), () => {
						SingletonMono<MessageBox>.instance.Hide ();
					}, null);
					return;
				}else{
					SingletonMono<GameController>.instance.enterGiftCodeFailed = 0;
				}
			}
			JsonObject _req = new JsonObject ();
			_req ["code"] = inCode.text;
			_req ["userid"] = SingletonMono<GameController>.instance.userData.udid;
			// The Windows editor and any unlisted platform are sent as ANDROID.
			if (Application.platform == RuntimePlatform.Android|| Application.platform == RuntimePlatform.WindowsEditor ){
				_req ["platform"] = "ANDROID";
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer){
				_req ["platform"] = "IOS";
			}
			else if (Application.platform == RuntimePlatform.WP8Player){
				_req ["platform"] = "WP8";
			}
			else{
				_req ["platform"] = "ANDROID";
			} 
			_req ["country"] = "US"; 
			String _dataJson = _req.ToString ();
			// A code already recorded locally is rejected here, with no request sent and no
			// failure counted.
			if(_dataJson == null || _dataJson == String.Empty || SingletonMono<GameController>.instance.CheckUsedGiftCode(inCode.text)){
				SingletonMono<MessageBox>.instance.Show ( MessageBoxType.OKBtnOnly, "Notice", EffectPaths.GetString(5090), () => {
					SingletonMono<MessageBox>.instance.Hide ();
				}, null);
			}else{
				SingletonMono<MessageBox>.instance.Show ( MessageBoxType.Blank, "Notice", "Please wait", null, null);

				Hashtable header = new Hashtable();
				header.Add ("ContentType", "application/json");
				HttpManager.instance.RequestDataPOSTResponseJson ("checkUseGiftCode", "8000", header, _dataJson, (code, jresponse) => {
					if(code==ResultCode.SUCCESS){
						// A missing amount or type field stays 0, which leads to the failure
						// branch below.
						int amount=0;
						int type=0;
						if(jresponse["amount"]!=null){
							amount = jresponse["amount"].AsInt;
						}
						if(jresponse["type"]!=null){
							type = jresponse["type"].AsInt;
						}
						if(amount>0 && (type == (int)GiftCodeType.PAYMONEY || type == (int)GiftCodeType.GAMEMONEY)){
							switch(type){
							case (int)GiftCodeType.PAYMONEY:
								// The money is credited before the code is recorded, and SaveGame
								// runs last, so one save holds both the balance and the used code.
								SingletonMono<GameController>.instance.AddPayMoney(amount);
								SingletonMono<GameController>.instance.AddUsedGiftCode(inCode.text);
								SingletonMono<GameController>.instance.SaveGame();
								SingletonMono<MessageBox>.instance.Show ( MessageBoxType.OKBtnOnly, "Notice", string.Format(EffectPaths.GetString(5092), amount), () => {
									SingletonMono<MessageBox>.instance.Hide ();
								}, null);
								break;
							case (int)GiftCodeType.GAMEMONEY:
								SingletonMono<GameController>.instance.AddGameMoney(amount);
								SingletonMono<GameController>.instance.AddUsedGiftCode(inCode.text);
								SingletonMono<GameController>.instance.SaveGame();
								SingletonMono<MessageBox>.instance.Show ( MessageBoxType.OKBtnOnly, "Notice", string.Format(EffectPaths.GetString(5093), amount), () => {
									SingletonMono<MessageBox>.instance.Hide ();
								}, null);
								break;
							}
						}else{
							// Only a successful reply with an unusable amount or type counts
							// toward the lockout. The lock start is stamped when the count reaches
							// the limit.
							SingletonMono<GameController>.instance.enterGiftCodeFailed ++;
							if(SingletonMono<GameController>.instance.enterGiftCodeFailed >= MAX_ENTERING_GIFT_CODE)
							{
								SingletonMono<GameController>.instance.realTimeLockGiftCode = Time.realtimeSinceStartup;
							}
							SingletonMono<MessageBox>.instance.Show ( MessageBoxType.OKBtnOnly, "Notice", EffectPaths.GetString(5090), () => {
								SingletonMono<MessageBox>.instance.Hide ();
							}, null);
						}
						
					}else{
						// A failed request shows its own message and leaves the failure count
						// unchanged.
						SingletonMono<MessageBox>.instance.Show ( MessageBoxType.OKBtnOnly, "Notice", EffectPaths.GetString(5091), () => {
							SingletonMono<MessageBox>.instance.Hide ();
						}, null);
					} 
				});
			}
			
		}

		/// <summary>
		/// Posts the code and udid to useGiftCodeSuccess; the callback ignores the reply.
		/// </summary>
		private void LogUsedGiftCode(){
			JsonObject _req = new JsonObject ();
			_req ["code"] = inCode.text;
			_req ["userid"] = SingletonMono<GameController>.instance.userData.udid;
			String _dataJson = _req.ToString ();
			
			Hashtable header = new Hashtable();
			header.Add ("ContentType", "application/json");
			HttpManager.instance.RequestDataPOSTResponseJson ("useGiftCodeSuccess", "8000", header, _dataJson, (code, jresponse) => {
			return;		
			});
		}
		
		public void HideMe(){
			gameObject.SetActive (false);
		}
		
		public void ShowMe(){
			gameObject.SetActive (true);
		}

		void Start () {
		
		}

		internal void Init ()
		{
		}
	}
}

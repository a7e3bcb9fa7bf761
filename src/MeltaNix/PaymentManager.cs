/*
 * Runs in-app purchases through the Unibill Biller as a per-frame state machine: purchaseItemClick
 * records which item to buy and sets the INIT state, and Update then moves curState one step per
 * frame, while the Biller event handlers and the HTTP callbacks move it to result states. On
 * Android, a server call first fetches a developer payload for the purchase. After the store
 * reports success, a second call verifies the receipt before the item is granted. Off Android, or
 * when the payload request fails or times out, the item is granted as soon as the store reports
 * success. A verification that ends in a transport error or a timeout is kept in PlayerPrefs for a
 * later retry, while a rejected or successful verification clears that record; ApplyPurchaseItem
 * turns the store item id into in-game rewards, saves the game, shows a thank-you box and closes
 * the analytics session.
 */
using UnityEngine;
using System.Collections;
using System;
using SimpleJSON;

namespace MeltaNix
{
/// <summary>
/// IAP
/// </summary>
public class PaymentManager : SingletonMono<PaymentManager>
{
    /// <summary>
    /// Runs once when the component starts. The user id and any saved retry record are loaded
    /// before the Biller is initialised, because onBillerReady calls CheckToServerRetry, which
    /// reads both of them.
    /// </summary>
    void Start()
    {
        // The device id from the game's user data becomes the userID sent in both server calls. If
        // it is empty, INIT and CheckToServerRetry never resume a saved verification.
        curIAPUserID = SingletonMono<GameController>.instance.userData.udid;
    // LoadPayment must run before anything reads paymentData, because INIT and CheckToServerRetry
    // both decide what to do from it.
    LoadPayment();
    // This analytics store value is fixed to Google Play and is passed only to the tracking calls.
    // The amount granted in ApplyPurchaseItem is chosen by GameController's own paymentStore
    // instead.
    paymentStore = AnalyticsTracker.PaymentStore.GOOGLE_PLAY;
        // Without the inventory resource the GameObject is deactivated, so Unity stops calling
        // Update and no purchase state ever advances. The rest of Start still runs after this
        // line.
        if (Resources.Load("unibillInventory") == null) this.gameObject.SetActive(false);
        // Handlers are attached before Initialise, so events the Biller raises during or after
        // initialisation reach this component.
        Biller.onPurchased += onPurchased;
        Biller.onFailed += onFailed;
        Biller.onCancelled += onCancelled;
        Biller.onTransactionsRestored += onTransactionsRestored;
        Biller.onBillerReady += onBillerReady;
        Biller.Initialise();
        // items is read after Initialise. purchaseItemClick and the PURCHASE state index it by the
        // ShopItemIndex value, so the enum values must match positions in this array.
        items = Biller.AllPurchasableItems;
    }

    /// <summary>
    /// Detaches each handler attached in Start, so the static Biller events stop calling into this
    /// component once it is destroyed.
    /// </summary>
    void OnDestroy()
    {
        Biller.onPurchased -= onPurchased;
        Biller.onFailed -= onFailed;
        Biller.onCancelled -= onCancelled;
        Biller.onTransactionsRestored -= onTransactionsRestored;
        Biller.onBillerReady -= onBillerReady;
    }

    /// <summary>
    /// Developer payload, either from the requestpayload response or restored from the saved retry
    /// record. It is handed to Biller.purchase and saved again when a verification has to be
    /// retried.
    /// </summary>
    string curIAPPayload = string.Empty;
    /// <summary>
    /// Per-purchase session id. It is a new GUID in format "N" (32 hex digits, no hyphens) made for
    /// each payload request and sent as sessionID in both server calls.
    /// </summary>
    string curIAPSectionID = string.Empty;
    string curIAPUserID = string.Empty;
    /// <summary>
    /// Retry record that SavePayment and LoadPayment mirror to PlayerPrefs. isNeedServerRetry
    /// together with a non-empty sectionID and payload means a verification is still owed.
    /// </summary>
    PaymentData paymentData = new PaymentData();
    /// <summary>
    /// Starts true. It is set false off Android and when the payload request fails or times out,
    /// and set true again only when a payload arrives. While it is false, every verify state ends
    /// in NONE without granting anything.
    /// </summary>
    bool isUseServer = true;

    /// <summary>
    /// Item reported by onPurchased. Its receipt is parsed in the success and verify states, and it
    /// is the item passed to ApplyPurchaseItem.
    /// </summary>
    PurchasableItem purchasedItem;

    /// <summary>
    /// Time.realtimeSinceStartup at the start of each server call. Zero means no timer is running,
    /// and the waiting states check this before they measure.
    /// </summary>
    float startTimeRequestPayload = 0f;
    float startTimeVerifyPurchase = 0f;
    /// <summary>
    /// Both limits are seconds of real time, so changing Time.timeScale does not stretch or shrink
    /// them.
    /// </summary>
    const float requestPayloadTimeout = 30f;
    const float verifyPurchaseTimeout = 30f;

    /// <summary>
    /// Set once a wait has timed out, so an HTTP callback that arrives late is ignored instead of
    /// overwriting the state the timeout chose.
    /// </summary>
    bool isRequestPayloadTimeout = false;
    bool isVerifyPurchaseTimeout = false;

    /// <summary>
    /// Each frame runs at most one step of the purchase flow. Many states move on at once, so a
    /// whole flow spans several frames. The WAITING states only poll their timeouts and leave the
    /// real change to a callback or a Biller handler. NONE and any other unlisted state do nothing.
    /// </summary>
    void Update()
    {
        switch (curState)
        {
            // INIT decides between resuming an owed verification and starting a new purchase.
            // CheckToServerRetry applies the same test.
            case PaymentState.PAYMENT_STATE_INIT:
                // All four values must be non-empty. If any is empty, the saved record is left as
                // it is and a new purchase starts.
                if (paymentData.isNeedServerRetry && paymentData.sectionID != string.Empty && curIAPUserID != string.Empty && paymentData.payload != string.Empty)
                {
                    curIAPSectionID = paymentData.sectionID;
                    curIAPPayload = paymentData.payload;
                    // On this path the clicked item is not bought at all. The click only resumes
                    // the earlier verification, and the flow ends in NONE without reaching
                    // PURCHASE.
                    curState = PaymentState.PAYMENT_STATE_VERIFY_PURCHASE;
                    SingletonMono<MessageBox>.instance.Show(MessageBoxType.OKBtnOnly, "Notice", "Verify old receipt.");
                }
                else
                    {
                    curState = PaymentState.PAYMENT_STATE_REQUEST_PAYLOAD;
                    // This blank box stays up through the payload request until PURCHASE_WAITING
                    // hides it for the store's own screen.
                    SingletonMono<MessageBox>.instance.Show(MessageBoxType.Blank, "Notice","Please wait");
                }
                break;
            // On Android this fetches a payload from the server before buying. On any other
            // platform it skips straight to the store.
            case PaymentState.PAYMENT_STATE_REQUEST_PAYLOAD:
                if (Application.platform == RuntimePlatform.Android)
                {
                    // The timeout flag and start time are reset before the request, so a timeout
                    // from an earlier purchase cannot make this callback be ignored.
                    isRequestPayloadTimeout = false;
                    startTimeRequestPayload = Time.realtimeSinceStartup;
                    // The state moves to WAITING before the request is sent, so whatever result
                    // the callback sets later is not overwritten by this step.
                    curState = PaymentState.PAYMENT_STATE_REQUEST_PAYLOAD_WAITING;
                    curIAPSectionID = System.Guid.NewGuid().ToString("N");
                    JsonObject bodytr = new JsonObject();
                    bodytr["userID"] = curIAPUserID;
                    bodytr["sessionID"] = curIAPSectionID;

                    string bodyString = bodytr.ToString();
                    Hashtable headers = new Hashtable();
                    headers.Add("ContentType", "application/json");

                    // The body carries only userID and sessionID. The response is read for its
                    // code and payload fields.
                    HttpManager.instance.RequestPOSTPaymentResponseJson("requestpayload", headers, bodyString, (code, json) =>
                    {
                        // Responses are dropped when isUseServer is false or the 30-second wait
                        // has already passed, which leaves the state the timeout path chose.
                        if (isUseServer && (!isRequestPayloadTimeout))
                        {
                            // A payload is taken only when both the outer code argument and the
                            // inner json["code"] equal 1. Any other combination counts as a failed
                            // request.
                            if (code == 1) {
                                if (json["code"] != null && json["code"].AsInt == 1)
                                {
                                    // The payload string becomes the developer payload given to
                                    // Biller.purchase.
                                    curIAPPayload = (string)json["payload"];
                                    curState = PaymentState.PAYMENT_STATE_REQUEST_PAYLOAD_SUCCESS;
                                }
                                else
                                {
                                    curState = PaymentState.PAYMENT_STATE_REQUEST_PAYLOAD_FAILED;
                                }
                            }
                            else
                            {
                                curState = PaymentState.PAYMENT_STATE_REQUEST_PAYLOAD_FAILED;
                            }
                        }
                    });
                }
                else
                {
                    // Off Android no payload is fetched, and the purchase goes straight to the
                    // store with server verification switched off.
                    isUseServer = false;
                    curState = PaymentState.PAYMENT_STATE_PURCHASE;
                }                
                break;
            case PaymentState.PAYMENT_STATE_REQUEST_PAYLOAD_WAITING:
                // Example: with a request started at 100.0 s, a frame at 130.5 s gives 130.5 -
                // 100.0 = 30.5 > 30, so the wait times out. Zeroing the start time keeps the test
                // from firing again.
                if (startTimeRequestPayload > 0f && Time.realtimeSinceStartup - startTimeRequestPayload > requestPayloadTimeout)
                {
                    startTimeRequestPayload = 0f;
                    isRequestPayloadTimeout = true;                                 
                    curState = PaymentState.PAYMENT_STATE_REQUEST_PAYLOAD_TIMEOUT;                  
                }
                break;
            // A failed payload request does not stop the purchase. It continues with curIAPPayload
            // as it stands and with server verification off.
            case PaymentState.PAYMENT_STATE_REQUEST_PAYLOAD_FAILED:
                curState = PaymentState.PAYMENT_STATE_PURCHASE;
                isUseServer = false;
                break;
            case PaymentState.PAYMENT_STATE_REQUEST_PAYLOAD_TIMEOUT:
                isRequestPayloadTimeout = true;
                curState = PaymentState.PAYMENT_STATE_PURCHASE;
                isUseServer = false;
                break;
            // Only this path keeps the server in use, so only a purchase that got a payload can
            // reach VERIFY_PURCHASE.
            case PaymentState.PAYMENT_STATE_REQUEST_PAYLOAD_SUCCESS:
                curState = PaymentState.PAYMENT_STATE_PURCHASE;
                isUseServer = true;
                break;            
            // The state moves to PURCHASE_WAITING before Biller.purchase is called, so the
            // purchase is requested only once. The handler that later fires sets the outcome state
            // that the following frames act on.
            case PaymentState.PAYMENT_STATE_PURCHASE:
                curState = PaymentState.PAYMENT_STATE_PURCHASE_WAITING;
                // curItemidx is valid here because PURCHASE is reached only through INIT, which
                // only purchaseItemClick sets.
                Biller.purchase(items[curItemidx], curIAPPayload);
                break;
            // Stays here until onPurchased, onFailed or onCancelled changes the state. No timer
            // runs for the store step itself.
            case PaymentState.PAYMENT_STATE_PURCHASE_WAITING:
                // The store shows its own purchase screen; the "Please wait" box must not cover it.
                SingletonMono<MessageBox>.instance.Hide();
                break;
            // The state is reset to NONE before the box is shown, so the box appears only once.
            // onFailed has already ended the tracking session.
            case PaymentState.PAYMENT_STATE_PURCHASE_FAILED:
                curState = PaymentState.PAYMENT_STATE_NONE;
                SingletonMono<MessageBox>.instance.Show(MessageBoxType.OKBtnOnly, "Notice","Your purchase was failed.", () =>
                {
                    SingletonMono<MessageBox>.instance.Hide();
                });                
                break;
            // The same one-shot pattern as the failure case. onCancelled has already ended the
            // tracking session.
            case PaymentState.PAYMENT_STATE_PURCHASE_CANCEL:
                curState = PaymentState.PAYMENT_STATE_NONE;
                SingletonMono<MessageBox>.instance.Show(MessageBoxType.OKBtnOnly, "Notice", "Your purchase was canceled.", () =>
                {
                    SingletonMono<MessageBox>.instance.Hide();
                });
                break;
            // On Android the receipt is read as a JSON object whose "json" field is a string, and
            // that string is parsed again to find developerPayload. The outcomes are: no payload
            // grants at once; a payload with the server in use verifies first; a payload with the
            // server off grants at once.
            case PaymentState.PAYMENT_STATE_PURCHASE_SUCCESS:
                if (Application.platform == RuntimePlatform.Android)
                {
                    JsonNode node = null;
                    // A missing or empty receipt is treated as a failed purchase, even though the
                    // store reported success.
                    if (purchasedItem != null && purchasedItem.receipt != null && purchasedItem.receipt != string.Empty)
                    {
                        // node is the outer receipt object. Its "json" field is itself JSON text
                        // and is parsed separately below.
                        node = JsonParser.Parse(purchasedItem.receipt);
                        // Kiem tra receipt co hop le khong phai la null
                        if (node["json"] == null || node["json"].ToString() == string.Empty) curState = PaymentState.PAYMENT_STATE_PURCHASE_FAILED;
                        else
                        {
                            // A receipt that carries no developerPayload is granted at once with
                            // no server check.
                            if (JsonParser.Parse((string)node["json"])["developerPayload"] == null || JsonParser.Parse((string)node["json"])["developerPayload"].ToString() == string.Empty)
                            {
                                curState = PaymentState.PAYMENT_STATE_NONE;
                                ApplyPurchaseItem(purchasedItem);
                            }
                            // Kiem tra co verify voi he thong qua mang khong - co internet hay khong!
                            else if (isUseServer)
                            {
                                // Zeroed so the waiting timer cannot fire until VERIFY_PURCHASE
                                // stamps a real start time.
                                startTimeVerifyPurchase = 0;
                                curState = PaymentState.PAYMENT_STATE_VERIFY_PURCHASE;
                            }
                            else
                            {
                                curState = PaymentState.PAYMENT_STATE_NONE;
                                ApplyPurchaseItem(purchasedItem);
                            }
                        }
                    }
                    else curState = PaymentState.PAYMENT_STATE_PURCHASE_FAILED;
                }
                else
                {
                    // Off Android the store's success report is accepted and the item is granted
                    // at once.
                    curState = PaymentState.PAYMENT_STATE_NONE;
                    ApplyPurchaseItem(purchasedItem);
                }
                break;
            // Builds the verify request from purchasedItem's receipt. This state is reached from
            // PURCHASE_SUCCESS or from a saved retry through INIT or CheckToServerRetry. It uses
            // curIAPSectionID from whichever of those paths set it.
            case PaymentState.PAYMENT_STATE_VERIFY_PURCHASE:
                if (Application.platform == RuntimePlatform.Android)
                {
                    if (!isUseServer) curState = PaymentState.PAYMENT_STATE_NONE;
                    else
                    {
                        JsonNode node = null;
                        if (purchasedItem != null && purchasedItem.receipt != null && purchasedItem.receipt != string.Empty)
                        {
                            node = JsonParser.Parse(purchasedItem.receipt);
                            JsonNode payload = JsonParser.Parse((string)node["json"])["developerPayload"];
                            // The payload, the signature and the "json" string must all be
                            // non-empty. Otherwise the verification fails and
                            // VERIFY_PURCHASE_FAILED clears the retry record.
                            if (payload == null || payload.ToString() == string.Empty || node["signature"] == null || node["signature"].ToString() == string.Empty || node["json"] == null || node["json"].ToString() == string.Empty)
                                curState = PaymentState.PAYMENT_STATE_VERIFY_PURCHASE_FAILED;
                            else
                            {
                                // The timer starts when the request is built, so
                                // VERIFY_PURCHASE_WAITING can time out 30 s later.
                                startTimeVerifyPurchase = Time.realtimeSinceStartup;
                                JsonObject bodytr = new JsonObject();
                                bodytr["userID"] = curIAPUserID;
                                bodytr["sessionID"] = curIAPSectionID;
                                // payloadID is the developerPayload read back from the receipt,
                                // not curIAPPayload. The receipt is sent as a parsed JSON object
                                // rather than as the original string.
                                bodytr["payloadID"] = payload;
                                bodytr["signature"] = node["signature"];
                                JsonNode receiptjs = JsonParser.Parse((string)node["json"]);
                                bodytr["receipt"] = receiptjs;
                                string bodyString = bodytr.ToString();
                                Hashtable headers = new Hashtable();
                                headers.Add("ContentType", "application/json");

                                // Cleared just before the request, so a timeout from an earlier
                                // verification does not cause this response to be dropped.
                                isVerifyPurchaseTimeout = false;
                                HttpManager.instance.RequestPOSTPaymentResponseJson("verifypayment", headers, bodyString, (code, json) =>
                                {
                                    if (!isVerifyPurchaseTimeout)
                                    {
                                        // Both codes equal to 1 gives SUCCESS. An outer code of 1
                                        // with any other inner code gives FAILED, meaning the
                                        // receipt was rejected. Any other outer code gives ERROR,
                                        // which is kept for a later retry.
                                        if (code == 1)
                                        {
                                            if (json["code"] != null && json["code"].AsInt == 1)
                                            {
                                                curState = PaymentState.PAYMENT_STATE_VERIFY_PURCHASE_SUCCESS;
                                            }
                                            else
                                            {
                                                curState = PaymentState.PAYMENT_STATE_VERIFY_PURCHASE_FAILED;
                                            }
                                        }
                                        else
                                        {
                                            curState = PaymentState.PAYMENT_STATE_VERIFY_PURCHASE_ERROR;
                                        }
                                    }
                                });
                                curState = PaymentState.PAYMENT_STATE_VERIFY_PURCHASE_WAITING;
                            }
                        }
                        else curState = PaymentState.PAYMENT_STATE_VERIFY_PURCHASE_FAILED;
                    }
                }
                else curState = PaymentState.PAYMENT_STATE_NONE;
                break;
            // Polls only the timeout. The change to SUCCESS, FAILED or ERROR comes from the
            // verifypayment callback.
            case PaymentState.PAYMENT_STATE_VERIFY_PURCHASE_WAITING:
                if (Application.platform == RuntimePlatform.Android)
                {
                    if (!isUseServer) curState = PaymentState.PAYMENT_STATE_NONE;
                    else if (startTimeVerifyPurchase > 0f && Time.realtimeSinceStartup - startTimeVerifyPurchase > verifyPurchaseTimeout)
                    {
                        startTimeVerifyPurchase = 0f;
                        // The flag is set first, so a response that still arrives afterwards is
                        // ignored.
                        isVerifyPurchaseTimeout = true;
                        curState = PaymentState.PAYMENT_STATE_VERIFY_PURCHASE_TIMEOUT;                                           
                    }
                }
                else curState = PaymentState.PAYMENT_STATE_NONE;
                break;
            // A rejected receipt clears and saves the retry record, so it is not sent again. The
            // item is not granted, and this state does not end the tracking session.
            case PaymentState.PAYMENT_STATE_VERIFY_PURCHASE_FAILED:
                if (Application.platform == RuntimePlatform.Android)
                {
                    if (!isUseServer) curState = PaymentState.PAYMENT_STATE_NONE;
                    else
                    {
                        curState = PaymentState.PAYMENT_STATE_NONE;
                        paymentData.sectionID = string.Empty;
                        paymentData.payload = string.Empty;
                        paymentData.isNeedServerRetry = false;
                        SavePayment();
                        SingletonMono<MessageBox>.instance.Show(MessageBoxType.OKBtnOnly, "Notice","Verify purchase was failed.", () =>
                        {
                            SingletonMono<MessageBox>.instance.Hide();
                        });                        
                    }
                }
                else curState = PaymentState.PAYMENT_STATE_NONE;
                break;
            // A transport error keeps the session id and payload with the retry flag set. The next
            // INIT with a complete record, or the next onBillerReady, runs VERIFY_PURCHASE again.
            // The item is not granted now.
            case PaymentState.PAYMENT_STATE_VERIFY_PURCHASE_ERROR:
                if (Application.platform == RuntimePlatform.Android)
                {
                    if (!isUseServer) curState = PaymentState.PAYMENT_STATE_NONE;
                    else
                    {
                        curState = PaymentState.PAYMENT_STATE_NONE;
                        // These are the values for this purchase, or the restored ones when this
                        // run was itself a retry, so repeated errors keep the same record.
                        paymentData.sectionID = curIAPSectionID;
                        paymentData.payload = curIAPPayload;
                        paymentData.isNeedServerRetry = true;
                        SavePayment();
                        SingletonMono<MessageBox>.instance.Show(MessageBoxType.OKBtnOnly, "Notice","Verify purchase was failed.", () =>
                        {
                            SingletonMono<MessageBox>.instance.Hide();
                        });
                        
                    }
                }
                else curState = PaymentState.PAYMENT_STATE_NONE;
                break;
            // Handled like a transport error: the record is kept for a retry and nothing is
            // granted.
            case PaymentState.PAYMENT_STATE_VERIFY_PURCHASE_TIMEOUT:
                if (Application.platform == RuntimePlatform.Android)
                {
                    isVerifyPurchaseTimeout = true;
                    if (!isUseServer) curState = PaymentState.PAYMENT_STATE_NONE;
                    else
                    {
                        curState = PaymentState.PAYMENT_STATE_NONE;
                        paymentData.sectionID = curIAPSectionID;
                        paymentData.payload = curIAPPayload;
                        paymentData.isNeedServerRetry = true;
                        SavePayment();
                        SingletonMono<MessageBox>.instance.Show(MessageBoxType.OKBtnOnly, "Notice","Verify purchase was time out.", () =>
                        {
                            SingletonMono<MessageBox>.instance.Hide();
                        });
                        
                    }
                }
                else curState = PaymentState.PAYMENT_STATE_NONE;
                break;
            // The retry record is cleared and saved before ApplyPurchaseItem, so the verification
            // is not resumed after the item has been granted.
            case PaymentState.PAYMENT_STATE_VERIFY_PURCHASE_SUCCESS:
                if (Application.platform == RuntimePlatform.Android)
                {
                    if (!isUseServer) curState = PaymentState.PAYMENT_STATE_NONE;
                    else
                    {
                        curState = PaymentState.PAYMENT_STATE_NONE;
                        paymentData.sectionID = string.Empty;
                        paymentData.payload = string.Empty;
                        paymentData.isNeedServerRetry = false;
                        SavePayment();
                        ApplyPurchaseItem(purchasedItem);
                    }
                }
                else curState = PaymentState.PAYMENT_STATE_NONE;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Not assigned in Start, so it holds the enum's default value until purchaseItemClick or
    /// CheckToServerRetry sets it.
    /// </summary>
    PaymentState curState;

    private PurchasableItem[] items;
    private AnalyticsTracker.PaymentStore paymentStore;
    /// <summary>
    /// Stays -1 until the first purchaseItemClick and keeps the last clicked index afterwards.
    /// </summary>
    private int curItemidx = -1;
    /// <summary>
    /// Save payment data
    /// </summary>
    void SavePayment()
    {
        // Writes the whole record as one JSON string under the PlayerPrefs key "paymentData",
        // which LoadPayment reads back. If paymentData were null, the stored object would lack all
        // three keys and a later load would keep the defaults.
        JsonObject node = new JsonObject();
        if(paymentData != null)
        {
            node["isNeedServerRetry"].AsBool = paymentData.isNeedServerRetry;
            node["sectionID"] = paymentData.sectionID;
            node["payload"] = paymentData.payload;
        }
        
        string json = string.Empty;
        json = node.ToString();
        PlayerPrefs.SetString("paymentData", json);
    }
    /// <summary>
    /// Load payment data
    /// </summary>
    void LoadPayment()
    {
        // Reads the same key that SavePayment writes. A missing key or an empty string leaves
        // paymentData as it was constructed.
        string json = string.Empty;
        if (PlayerPrefs.HasKey("paymentData"))
        {
            json = PlayerPrefs.GetString("paymentData");
        }

        // Decoding.
        if (json != string.Empty)
        {
            
            // Each field is copied only when present, so a record missing a key keeps that field's
            // constructed value.
            JsonNode node = JsonParser.Parse(json);
            if (node["isNeedServerRetry"] != null)
            {
                paymentData.isNeedServerRetry = node["isNeedServerRetry"].AsBool;
            }
            if (node["sectionID"] != null)
            {
                paymentData.sectionID = (string)node["sectionID"];
            }
            if (node["payload"] != null)
            {
                paymentData.payload = (string)node["payload"];
            }
        }
    }




    /// <summary>
    /// Check if application close or pause while purchasing, we will retry verify purchase state
    /// </summary>
    void CheckToServerRetry()
    {
        // The same completeness test as INIT. Unlike INIT it shows no message box, and it depends
        // on curIAPUserID, which Start sets before Biller.Initialise.
        if (paymentData.isNeedServerRetry && paymentData.sectionID != string.Empty && curIAPUserID != string.Empty && paymentData.payload != string.Empty)
        {
            curIAPSectionID = paymentData.sectionID;
            curIAPPayload = paymentData.payload;
            // Update picks this up on its next frame and sends the saved session for verification.
            curState = PaymentState.PAYMENT_STATE_VERIFY_PURCHASE;
        }
    }

    #region Unibill
    /// <summary>
    /// Opens the analytics session for the chosen item and sets INIT, so the next Update starts the
    /// flow. The enum value is used directly as the index into items and must lie inside that
    /// array. A click during a running flow restarts it at INIT with the new index.
    /// </summary>
    public void purchaseItemClick(ShopItemIndex itemidx)
    {
        SingletonMono<GameController>.instance.trackingManager.StartIAPSession(items[(int)itemidx], paymentStore);
        curState = PaymentState.PAYMENT_STATE_INIT;
        curItemidx = (int)itemidx;
        
    }
  
    #endregion
   
    /// <summary>
    /// Grants rewards by store item id. After the switch it always shows the thank-you box and ends
    /// the tracking session as SUCCEEDED. itemCur stays null for the combo packs, the first id and
    /// unknown ids.
    /// </summary>
    void ApplyPurchaseItem(PurchasableItem item)
    {
        Debug.Log("ApplyPurchaseItem: " + item.Id);
        ShopPriceRecord itemCur = null;
        switch (item.Id)
        {
            // This id grants nothing here but still gets the success box and SUCCEEDED tracking.
            case "com.oblerex.g6.a.zombie.001item":
                break;
            case "com.oblerex.g6.a.zombie.combopack1":
                {
                    // A gunID of -1 means the pack has no gun. Otherwise the gun is added at the
                    // default level with StarterPackConfig.numOfBullet bullets.
                    if (SingletonMono<GameController>.instance.promoPacks1.gunID != -1)
                    {
                        SingletonMono<GameController>.instance.InventoryUpdate(SingletonMono<GameController>.instance.promoPacks1.gunID, DefaultValues.Default_LevelGun);
                        SingletonMono<GameController>.instance.AddBulletGun(SingletonMono<GameController>.instance.promoPacks1.gunID, StarterPackConfig.numOfBullet);
                    }
                    // DateTime ticks are 100-nanosecond units, so timeShowing is compared as a
                    // tick count. A pack opened two hours ago gives 2 × 3600 × 10,000,000 =
                    // 72,000,000,000 ticks, and the extra gold is added only while that difference
                    // is below timeShowing.
                    if (System.DateTime.Now.Ticks - SingletonMono<GameController>.instance.userData.lastTimeOpenStarterPack < StarterPackConfig.timeShowing)
                        SingletonMono<GameController>.instance.AddPayMoney(SingletonMono<GameController>.instance.promoPacks1.goldAmount + StarterPackConfig.extraGold);
                    else
                        SingletonMono<GameController>.instance.AddPayMoney(SingletonMono<GameController>.instance.promoPacks1.goldAmount);
                    // Cash, aid kits, grenades and each boost in listBoost are added whatever the
                    // timing.
                    SingletonMono<GameController>.instance.AddGameMoney(SingletonMono<GameController>.instance.promoPacks1.cashAmount);
                    SingletonMono<GameController>.instance.aidKitCount+= SingletonMono<GameController>.instance.promoPacks1.aidKidAmount;
                    SingletonMono<GameController>.instance.grenadesCount+= SingletonMono<GameController>.instance.promoPacks1.grenadeAmount;
                    foreach (BoostItem b in SingletonMono<GameController>.instance.promoPacks1.listBoost)
                    {
                        SingletonMono<GameController>.instance.AddBoostItems(b.type, b.amount);
                    }
                    SingletonMono<GameController>.instance.userData.isBoughtStarterPack = true;
                    // userType is raised to 3 but never lowered, and CheckForHidingAd runs only
                    // when the value actually changes.
                    if (SingletonMono<GameController>.instance.userData.userType < 3)
                    {
                        SingletonMono<GameController>.instance.userData.userType = 3;
                        SingletonMono<GameController>.instance.CheckForHidingAd();
                    }
                    // The game is saved once, after all of the pack's rewards are added.
                    SingletonMono<GameController>.instance.SaveGame();
                }
                break;
            // The same grants as the first combo pack, read from promoPacks2 instead.
            case "com.oblerex.g6.a.zombie.combopack2":
                {
                    if (SingletonMono<GameController>.instance.promoPacks2.gunID != -1)
                    {
                        SingletonMono<GameController>.instance.InventoryUpdate(SingletonMono<GameController>.instance.promoPacks2.gunID, DefaultValues.Default_LevelGun);
                        SingletonMono<GameController>.instance.AddBulletGun(SingletonMono<GameController>.instance.promoPacks2.gunID, StarterPackConfig.numOfBullet);
                    }
                    if (System.DateTime.Now.Ticks - SingletonMono<GameController>.instance.userData.lastTimeOpenStarterPack < StarterPackConfig.timeShowing)
                        SingletonMono<GameController>.instance.AddPayMoney(SingletonMono<GameController>.instance.promoPacks2.goldAmount + StarterPackConfig.extraGold);
                    else
                        SingletonMono<GameController>.instance.AddPayMoney(SingletonMono<GameController>.instance.promoPacks2.goldAmount);
                    SingletonMono<GameController>.instance.AddGameMoney(SingletonMono<GameController>.instance.promoPacks2.cashAmount);
                    SingletonMono<GameController>.instance.aidKitCount += SingletonMono<GameController>.instance.promoPacks2.aidKidAmount;
                    SingletonMono<GameController>.instance.grenadesCount += SingletonMono<GameController>.instance.promoPacks2.grenadeAmount;
                    foreach (BoostItem b in SingletonMono<GameController>.instance.promoPacks2.listBoost)
                    {
                        SingletonMono<GameController>.instance.AddBoostItems(b.type, b.amount);
                    }
                    SingletonMono<GameController>.instance.userData.isBoughtStarterPack = true;
                    if (SingletonMono<GameController>.instance.userData.userType < 3)
                    {
                        SingletonMono<GameController>.instance.userData.userType = 3;
                        SingletonMono<GameController>.instance.CheckForHidingAd();
                    }
                    SingletonMono<GameController>.instance.SaveGame();
                }
                break;

            // The same grants again, read from promoPacks3.
            case "com.oblerex.g6.a.zombie.combopack3":
                {
                    if (SingletonMono<GameController>.instance.promoPacks3.gunID != -1)
                    {
                        SingletonMono<GameController>.instance.InventoryUpdate(SingletonMono<GameController>.instance.promoPacks3.gunID, DefaultValues.Default_LevelGun);
                        SingletonMono<GameController>.instance.AddBulletGun(SingletonMono<GameController>.instance.promoPacks3.gunID, StarterPackConfig.numOfBullet);
                    }
                    if (System.DateTime.Now.Ticks - SingletonMono<GameController>.instance.userData.lastTimeOpenStarterPack < StarterPackConfig.timeShowing)
                        SingletonMono<GameController>.instance.AddPayMoney(SingletonMono<GameController>.instance.promoPacks3.goldAmount + StarterPackConfig.extraGold);
                    else
                        SingletonMono<GameController>.instance.AddPayMoney(SingletonMono<GameController>.instance.promoPacks3.goldAmount);
                    SingletonMono<GameController>.instance.AddGameMoney(SingletonMono<GameController>.instance.promoPacks3.cashAmount);
                    SingletonMono<GameController>.instance.aidKitCount += SingletonMono<GameController>.instance.promoPacks3.aidKidAmount;
                    SingletonMono<GameController>.instance.grenadesCount += SingletonMono<GameController>.instance.promoPacks3.grenadeAmount;
                    foreach (BoostItem b in SingletonMono<GameController>.instance.promoPacks3.listBoost)
                    {
                        SingletonMono<GameController>.instance.AddBoostItems(b.type, b.amount);
                    }
                    SingletonMono<GameController>.instance.userData.isBoughtStarterPack = true;
                    if (SingletonMono<GameController>.instance.userData.userType < 3)
                    {
                        SingletonMono<GameController>.instance.userData.userType = 3;
                        SingletonMono<GameController>.instance.CheckForHidingAd();
                    }
                    SingletonMono<GameController>.instance.SaveGame();
                }
                break;
            // The paymoney ids map in order to payment config indices 1 to 5. The amount is
            // iOSValue for iOSStore, wp8Value for Winphone8Store, and value for GooglePlayStore or
            // any other store.
            case "com.oblerex.g6.a.zombie.002paymoney":
                // itemCur is kept after the switch and handed to EndIAPSession along with the
                // item.
                itemCur = Singleton<ConfigManager>.instance.configPayment.GetConfigByPaymentIdx(1);
                if (SingletonMono<GameController>.instance.paymentStore != PaymentStore2.GooglePlayStore)
                {
                    if (SingletonMono<GameController>.instance.paymentStore == PaymentStore2.iOSStore)
                        SingletonMono<GameController>.instance.AddPayMoney(itemCur.iOSValue);
                    else
                        if (SingletonMono<GameController>.instance.paymentStore == PaymentStore2.Winphone8Store)
                        SingletonMono<GameController>.instance.AddPayMoney(itemCur.wp8Value);
                    else
                        SingletonMono<GameController>.instance.AddPayMoney(itemCur.value);
                }
                else
                    SingletonMono<GameController>.instance.AddPayMoney(itemCur.value);
              
                // Saved right after the currency is added, before the thank-you box.
                SingletonMono<GameController>.instance.SaveGame();
                break;
            case "com.oblerex.g6.a.zombie.005paymoney":
                itemCur = Singleton<ConfigManager>.instance.configPayment.GetConfigByPaymentIdx(2);
                if (SingletonMono<GameController>.instance.paymentStore != PaymentStore2.GooglePlayStore)
                {
                    if (SingletonMono<GameController>.instance.paymentStore == PaymentStore2.iOSStore)
                        SingletonMono<GameController>.instance.AddPayMoney(itemCur.iOSValue);
                    else
                        if (SingletonMono<GameController>.instance.paymentStore == PaymentStore2.Winphone8Store)
                        SingletonMono<GameController>.instance.AddPayMoney(itemCur.wp8Value);
                    else
                        SingletonMono<GameController>.instance.AddPayMoney(itemCur.value);
                }
                else
                    SingletonMono<GameController>.instance.AddPayMoney(itemCur.value);
               
                SingletonMono<GameController>.instance.SaveGame();
                break;
            case "com.oblerex.g6.a.zombie.020paymoney":
                itemCur = Singleton<ConfigManager>.instance.configPayment.GetConfigByPaymentIdx(3);
                if (SingletonMono<GameController>.instance.paymentStore != PaymentStore2.GooglePlayStore)
                {
                    if (SingletonMono<GameController>.instance.paymentStore == PaymentStore2.iOSStore)
                        SingletonMono<GameController>.instance.AddPayMoney(itemCur.iOSValue);
                    else
                        if (SingletonMono<GameController>.instance.paymentStore == PaymentStore2.Winphone8Store)
                        SingletonMono<GameController>.instance.AddPayMoney(itemCur.wp8Value);
                    else
                        SingletonMono<GameController>.instance.AddPayMoney(itemCur.value);
                }
                else
                    SingletonMono<GameController>.instance.AddPayMoney(itemCur.value);
                
                SingletonMono<GameController>.instance.SaveGame();
                break;
            case "com.oblerex.g6.a.zombie.050paymoney":
                itemCur = Singleton<ConfigManager>.instance.configPayment.GetConfigByPaymentIdx(4);
                if (SingletonMono<GameController>.instance.paymentStore != PaymentStore2.GooglePlayStore)
                {
                    if (SingletonMono<GameController>.instance.paymentStore == PaymentStore2.iOSStore)
                        SingletonMono<GameController>.instance.AddPayMoney(itemCur.iOSValue);
                    else
                        if (SingletonMono<GameController>.instance.paymentStore == PaymentStore2.Winphone8Store)
                        SingletonMono<GameController>.instance.AddPayMoney(itemCur.wp8Value);
                    else
                        SingletonMono<GameController>.instance.AddPayMoney(itemCur.value);
                }
                else
                    SingletonMono<GameController>.instance.AddPayMoney(itemCur.value);
               
                SingletonMono<GameController>.instance.SaveGame();
                break;
            case "com.oblerex.g6.a.zombie.100paymoney":
                itemCur = Singleton<ConfigManager>.instance.configPayment.GetConfigByPaymentIdx(5);
                if (SingletonMono<GameController>.instance.paymentStore != PaymentStore2.GooglePlayStore)
                {
                    if (SingletonMono<GameController>.instance.paymentStore == PaymentStore2.iOSStore)
                        SingletonMono<GameController>.instance.AddPayMoney(itemCur.iOSValue);
                    else
                        if (SingletonMono<GameController>.instance.paymentStore == PaymentStore2.Winphone8Store)
                        SingletonMono<GameController>.instance.AddPayMoney(itemCur.wp8Value);
                    else
                        SingletonMono<GameController>.instance.AddPayMoney(itemCur.value);
                }
                else
                    SingletonMono<GameController>.instance.AddPayMoney(itemCur.value);
                
                SingletonMono<GameController>.instance.SaveGame();
                break;
            // The gamemoney ids use config indices 6 to 10 and add through AddGameMoney, with the
            // same store-based choice of amount.
            case "com.oblerex.g6.a.zombie.002gamemoney":
                itemCur = Singleton<ConfigManager>.instance.configPayment.GetConfigByPaymentIdx(6);
                if (SingletonMono<GameController>.instance.paymentStore != PaymentStore2.GooglePlayStore)
                {
                    if (SingletonMono<GameController>.instance.paymentStore == PaymentStore2.iOSStore)
                        SingletonMono<GameController>.instance.AddGameMoney(itemCur.iOSValue);
                    else
                        if (SingletonMono<GameController>.instance.paymentStore == PaymentStore2.Winphone8Store)
                        SingletonMono<GameController>.instance.AddGameMoney(itemCur.wp8Value);
                    else
                        SingletonMono<GameController>.instance.AddGameMoney(itemCur.value);
                }
                else
                    SingletonMono<GameController>.instance.AddGameMoney(itemCur.value);
                
                SingletonMono<GameController>.instance.SaveGame();
                break;
            case "com.oblerex.g6.a.zombie.005gamemoney":
                itemCur = Singleton<ConfigManager>.instance.configPayment.GetConfigByPaymentIdx(7);
                if (SingletonMono<GameController>.instance.paymentStore != PaymentStore2.GooglePlayStore)
                {
                    if (SingletonMono<GameController>.instance.paymentStore == PaymentStore2.iOSStore)
                        SingletonMono<GameController>.instance.AddGameMoney(itemCur.iOSValue);
                    else
                        if (SingletonMono<GameController>.instance.paymentStore == PaymentStore2.Winphone8Store)
                        SingletonMono<GameController>.instance.AddGameMoney(itemCur.wp8Value);
                    else
                        SingletonMono<GameController>.instance.AddGameMoney(itemCur.value);
                }
                else
                    SingletonMono<GameController>.instance.AddGameMoney(itemCur.value);
                
                SingletonMono<GameController>.instance.SaveGame();
                break;
            case "com.oblerex.g6.a.zombie.020gamemoney":
                itemCur = Singleton<ConfigManager>.instance.configPayment.GetConfigByPaymentIdx(8);
                if (SingletonMono<GameController>.instance.paymentStore != PaymentStore2.GooglePlayStore)
                {
                    if (SingletonMono<GameController>.instance.paymentStore == PaymentStore2.iOSStore)
                        SingletonMono<GameController>.instance.AddGameMoney(itemCur.iOSValue);
                    else
                        if (SingletonMono<GameController>.instance.paymentStore == PaymentStore2.Winphone8Store)
                        SingletonMono<GameController>.instance.AddGameMoney(itemCur.wp8Value);
                    else
                        SingletonMono<GameController>.instance.AddGameMoney(itemCur.value);
                }
                else
                    SingletonMono<GameController>.instance.AddGameMoney(itemCur.value);
                
                SingletonMono<GameController>.instance.SaveGame();
                break;
            case "com.oblerex.g6.a.zombie.050gamemoney":
                itemCur = Singleton<ConfigManager>.instance.configPayment.GetConfigByPaymentIdx(9);
                if (SingletonMono<GameController>.instance.paymentStore != PaymentStore2.GooglePlayStore)
                {
                    if (SingletonMono<GameController>.instance.paymentStore == PaymentStore2.iOSStore)
                        SingletonMono<GameController>.instance.AddGameMoney(itemCur.iOSValue);
                    else
                        if (SingletonMono<GameController>.instance.paymentStore == PaymentStore2.Winphone8Store)
                        SingletonMono<GameController>.instance.AddGameMoney(itemCur.wp8Value);
                    else
                        SingletonMono<GameController>.instance.AddGameMoney(itemCur.value);
                }
                else
                    SingletonMono<GameController>.instance.AddGameMoney(itemCur.value);
                
                SingletonMono<GameController>.instance.SaveGame();
                break;
            case "com.oblerex.g6.a.zombie.100gamemoney":
                itemCur = Singleton<ConfigManager>.instance.configPayment.GetConfigByPaymentIdx(10);
                if (SingletonMono<GameController>.instance.paymentStore != PaymentStore2.GooglePlayStore)
                {
                    if (SingletonMono<GameController>.instance.paymentStore == PaymentStore2.iOSStore)
                        SingletonMono<GameController>.instance.AddGameMoney(itemCur.iOSValue);
                    else
                        if (SingletonMono<GameController>.instance.paymentStore == PaymentStore2.Winphone8Store)
                        SingletonMono<GameController>.instance.AddGameMoney(itemCur.wp8Value);
                    else
                        SingletonMono<GameController>.instance.AddGameMoney(itemCur.value);
                }
                else
                    SingletonMono<GameController>.instance.AddGameMoney(itemCur.value);
                
                SingletonMono<GameController>.instance.SaveGame();
                break;

            // An unknown id grants nothing but still reaches the success box and SUCCEEDED
            // tracking.
            default:
                break;
        }
        SingletonMono<MessageBox>.instance.Show(MessageBoxType.OKBtnOnly, "Notice", "Thank you! Your purchase was successful.", () =>
        {
            SingletonMono<MessageBox>.instance.Hide();
        });
        // This is where a purchase's tracking session ends as a success. It is reached from the
        // grant paths, not from any verify failure or error.
        SingletonMono<GameController>.instance.trackingManager.EndIAPSession(AnalyticsTracker.PurchaseResult.SUCCEEDED, item, itemCur, paymentStore);
    }

    #region Unibill event handler
    /// <summary>
    /// Only records the item and sets PURCHASE_SUCCESS. Receipt checks, verification and granting
    /// happen in Update on a later frame.
    /// </summary>
    void onPurchased(PurchasableItem item)
    {
        Debug.Log("Purchase OK: " + item.Id);
        Debug.Log(string.Format("{0} has now been purchased {1} times.",
                item.name, PurchaseCounter.GetPurchaseCount(item)));
        purchasedItem = item;
        curState = PaymentState.PAYMENT_STATE_PURCHASE_SUCCESS;        
    }

    /// <summary>
    /// Ends the analytics session as FAILED here. Update then shows the failure box on its next
    /// frame.
    /// </summary>
    void onFailed(PurchasableItem item)
    {
        curState = PaymentState.PAYMENT_STATE_PURCHASE_FAILED;        
        Debug.Log("Purchase failed: " + item.Id);
        SingletonMono<GameController>.instance.trackingManager.EndIAPSession(AnalyticsTracker.PurchaseResult.FAILED, item, null, paymentStore);
    }

    /// <summary>
    /// Ends the analytics session as CANCELLED here. Update then shows the cancel box.
    /// </summary>
    void onCancelled(PurchasableItem item)
    {
        curState = PaymentState.PAYMENT_STATE_PURCHASE_CANCEL;        
        Debug.Log("Purchase canceled: " + item.Id);
        SingletonMono<GameController>.instance.trackingManager.EndIAPSession(AnalyticsTracker.PurchaseResult.CANCELLED, item, null, paymentStore);
    }

    /// <summary>
    /// Restores are only logged here. Nothing is granted for restored transactions.
    /// </summary>
    void onTransactionsRestored(bool success)
    {
        Debug.Log("Transactions restored.");
    }
    /// <summary>
    /// Each ready callback tries to resume a saved verification, whatever the reported state is.
    /// </summary>
    void onBillerReady(BillerState state)
    {
        CheckToServerRetry();
        Debug.Log("onBillerReady:" + state);       
    }

    #endregion

}
}

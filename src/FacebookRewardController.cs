/*
 * Pays the one-time social rewards. A page-like check and friend invites each end in a callback
 * that updates flags and money on the GameController, saves the game and shows a notice. The like
 * reward is guarded by isReceiveGoldLiked. Invites are counted against numPeopleInvitedMax, and
 * each counted invite is paid by GetGoldInvitedFB. LogEvent only forwards analytics to the
 * Facebook manager.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using MeltaNix;

public class FacebookRewardController : MonoBehaviour
{
    public FacebookManager facebookManager;

    public void CheckLikedPageExc()
    {
        facebookManager.isLikedPage("YOUR_FACEBOOK_PAGE_ID", (LikeCheckResult resultCheckLiked) =>
        {
            // The checking flag is cleared first, so the free-gold screen is released whatever the
            // result.
            SingletonMono<GameController>.instance.sr_GuiFreeGoldFB.isChecking = false;

            // Both results take the same steps: the reward is paid once if it has not been
            // received yet, and otherwise the open message box is closed.
            if (resultCheckLiked == LikeCheckResult.SUCCESS)
            {
           
                if (!SingletonMono<GameController>.instance.isReceiveGoldLiked)
                {
                    SingletonMono<GameController>.instance.sr_GuiFreeGoldFB.ShowIconLikedFB(false);
                    // The flag is set before SaveGame, so the saved data already marks the like
                    // reward as taken, and a later check only hides the message box.
                    SingletonMono<GameController>.instance.isReceiveGoldLiked = true;
                    SingletonMono<GameController>.instance.AddPayMoney(SingletonMono<GameController>.instance.receiveGoldLiked);
                    SingletonMono<GameController>.instance.SaveGame();
                    SingletonMono<MessageBox>.instance.Show(MessageBoxType.OKBtnOnly, "Notice", EffectPaths.GetString(5079)
                        + " " + SingletonMono<GameController>.instance.receiveGoldLiked + " " + EffectPaths.GetString(5081), () => { SingletonMono<MessageBox>.instance.Hide(); });
                }
                else
                {
                    SingletonMono<MessageBox>.instance.Hide();
                }
            }
            else
            {
                if (!SingletonMono<GameController>.instance.isReceiveGoldLiked)
                {
                    SingletonMono<GameController>.instance.sr_GuiFreeGoldFB.ShowIconLikedFB(false);
                    SingletonMono<GameController>.instance.isReceiveGoldLiked = true;
                    SingletonMono<GameController>.instance.AddPayMoney(SingletonMono<GameController>.instance.receiveGoldLiked);
                    SingletonMono<GameController>.instance.SaveGame();
                    SingletonMono<MessageBox>.instance.Show(MessageBoxType.OKBtnOnly, "Notice", EffectPaths.GetString(5079)
                        + " " + SingletonMono<GameController>.instance.receiveGoldLiked + " " + EffectPaths.GetString(5081), () => { SingletonMono<MessageBox>.instance.Hide(); });
                }
                else
                {
                    SingletonMono<MessageBox>.instance.Hide();
                }
            }
        });
    }

    /// <summary>
    /// Sends the invite; each friend it reaches is counted, up to numPeopleInvitedMax, and paid
    /// by GetGoldInvitedFB.
    /// </summary>
    public void InviteFriendsExc()
    {
        facebookManager.AppRequest(EffectPaths.GetString(5078), (string[] invited) =>
        {
            // Friends past the cap are skipped silently. With 3 already counted, a cap of 5 and 4
            // names returned, only the first two are counted and paid, each with its own save and
            // notice.
            foreach (string friend in invited)
            {
                if (SingletonMono<GameController>.instance.numPeopleInvited < SingletonMono<GameController>.instance.numPeopleInvitedMax)
                {
                    SingletonMono<GameController>.instance.numPeopleInvited++;
                    GetGoldInvitedFB();
                }
            }
        });
    }

    /// <summary>
    /// The first invite pays gold (receiveGoldInvited); every later invite pays cash
    /// (receiveCashInvited), as FBAddFriendClick offers. isFirstInvited is set after the payout, so
    /// the payout branch reads the flag's value from before this call.
    /// </summary>
    private void GetGoldInvitedFB()
    {
        // Every payout hides the invite icon and sets isReceiveGoldInvited, whether it is the
        // first invite or not.
        SingletonMono<GameController>.instance.sr_GuiFreeGoldFB.ShowIconInviteFB(false);
        SingletonMono<GameController>.instance.isReceiveGoldInvited = true;

        if (SingletonMono<GameController>.instance.isFirstInvited)
        {
            SingletonMono<GameController>.instance.AddGameMoney(SingletonMono<GameController>.instance.receiveCashInvited);
            SingletonMono<GameController>.instance.SaveGame();
            SingletonMono<MessageBox>.instance.Show(MessageBoxType.OKBtnOnly, "Notice", EffectPaths.GetString(5080)
                + " " + SingletonMono<GameController>.instance.receiveCashInvited, () => { SingletonMono<MessageBox>.instance.Hide(); });
        }
        else
        {
            SingletonMono<GameController>.instance.AddPayMoney(SingletonMono<GameController>.instance.receiveGoldInvited);
            SingletonMono<GameController>.instance.SaveGame();
            SingletonMono<MessageBox>.instance.Show(MessageBoxType.OKBtnOnly, "Notice", EffectPaths.GetString(5079)
               + " " + SingletonMono<GameController>.instance.receiveGoldInvited + " " + EffectPaths.GetString(5081), () => { SingletonMono<MessageBox>.instance.Hide(); });
            
        }
        if (!SingletonMono<GameController>.instance.isFirstInvited)
        {
            SingletonMono<GameController>.instance.isFirstInvited = true;
        }
    }

	/// <summary>
	/// Passes the event name, the optional sum and the parameters straight to the Facebook manager
	/// without checking them.
	/// </summary>
	public void LogEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
	{
		facebookManager.LogEvent (logEvent, valueToSum, parameters);
	}

}

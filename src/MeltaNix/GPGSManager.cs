/*
 * Wraps Unity's Social API and a CloudSave class for sign-in, leaderboards, achievements and cloud
 * saves, turning boolean results into GpgsRetCode values passed to caller callbacks. Leaderboard,
 * achievement and UI calls act only when the local user is authenticated; otherwise they return
 * without invoking the callback. Cloud save and cloud load each keep one pending callback in a
 * private event, replaced on every request. The CloudSave completions, OnStateSaved and
 * OnStateLoaded, forward the result to that callback. Data is converted between string and bytes
 * with Encoding.Default, and slot 0 is used for both directions.
 */
namespace MeltaNix
{
    using System;
    using System.Text;
    using UnityEngine;
    using UnityEngine.SocialPlatforms;

    public class GPGSManager
    {
        /// <summary>
        /// Holds only the callback from the latest SaveToCloud, so every save completion is
        /// reported to whichever caller registered last.
        /// </summary>
        private event GPGSSaveCloudCallback saveCloudCallback;
        private event GPGSLoadCloudCallback loadCloudCallback;

        public string GetUserID()
        {
            return null;
        }

        public string GetUserName()
        {
            return null;
        }

        public void IncrementAchievement(string achId, int steps, GPGSIncrementAchievementCallback callback)
        {
        }

        public bool isSignedIn()
        {
            return Social.localUser.authenticated;
        }

        public void LoadFromCloud(GPGSLoadCloudCallback callback)
        {
            Debug.Log("Loading game progress from the cloud.");
            // Registers the callback, replacing any earlier one. The result is delivered
            // through OnStateLoaded.
            this.loadCloudCallback = null;
            if (callback != null)
            {
                this.loadCloudCallback += callback;
            }
            CloudSave.Load(0, this.OnStateLoaded);
        }

        public void LoadMetaDataLeaderBoard(string leaderboardID, Action<IScore[]> callback)
        {
            if (this.isSignedIn())
            {
                Social.LoadScores(leaderboardID, delegate (IScore[] scores) {
                    // An empty result still invokes the callback, with a new empty array instead
                    // of null.
                    if (scores.Length > 0)
                    {
                        Debug.Log("Load score successfully");
                        callback(scores);
                    }
                    else
                    {
                        Debug.Log("No scores loaded");
                        callback(new IScore[0]);
                    }
                });
            }
        }

        /// <summary>
        /// Resolves a save conflict by keeping the local bytes and dropping the server copy.
        /// </summary>
        public byte[] OnStateConflict(int slot, byte[] local, byte[] server)
        {
            Debug.Log("Conflict callback called. Resolving conflict.");
            return local;
        }

        public void OnStateLoaded(bool success, int slot, byte[] data)
        {
            Debug.Log("Cloud load callback, success=" + success);
            if (this.loadCloudCallback != null)
            {
                if (success)
                {
                    // A successful load with null or empty data is reported as FAILED with an
                    // empty string, the same as a failed load.
                    if ((data != null) && (data.Length > 0))
                    {
                        // Decodes with Encoding.Default, the encoding SaveToCloud uses to write.
                        this.loadCloudCallback(GpgsRetCode.SUCCESS, Encoding.Default.GetString(data));
                    }
                    else
                    {
                        this.loadCloudCallback(GpgsRetCode.FAILED, string.Empty);
                    }
                }
                else
                {
                    this.loadCloudCallback(GpgsRetCode.FAILED, string.Empty);
                }
            }
        }

        public void OnStateSaved(bool success, int slot)
        {
            if (this.saveCloudCallback != null)
            {
                if (!success)
                {
                    Debug.LogWarning("Failed to save state to the cloud.");
                    this.saveCloudCallback(GpgsRetCode.FAILED);
                }
                else
                {
                    this.saveCloudCallback(GpgsRetCode.SUCCESS);
                }
            }
        }

        public void ReportScoreLeaderboard(string leaderboardID, long score, GPGSReportScoreCallback callback)
        {
            if (this.isSignedIn())
            {
                Debug.Log("Reporting score " + score + " on leaderboard " + leaderboardID);
                Social.ReportScore(score, leaderboardID, delegate (bool success) {
                    callback(success ? GpgsRetCode.SUCCESS : GpgsRetCode.FAILED);
                });
            }
        }

        public void SaveToCloud(string data, GPGSSaveCloudCallback callback)
        {
            Debug.Log("Saving progress to the cloud...");
            // Null or empty data is rejected at once with FAILED, without replacing the stored
            // callback or calling CloudSave.
            if ((data == null) || (data.Length <= 0))
            {
                if (callback != null)
                {
                    callback(GpgsRetCode.FAILED);
                }
            }
            else
            {
                this.saveCloudCallback = null;
                if (callback != null)
                {
                    this.saveCloudCallback += callback;
                }
                CloudSave.Save(0, Encoding.Default.GetBytes(data), this.OnStateSaved);
            }
        }

        public void ShowAchievementsUI()
        {
            if (this.isSignedIn())
            {
                Social.ShowAchievementsUI();
            }
        }

        public void ShowAllLeaderboardUI()
        {
            if (this.isSignedIn())
            {
                Social.ShowLeaderboardUI();
            }
        }

        public void ShowLeaderboard(string leaderboardID)
        {
            if (this.isSignedIn())
            {
            }
        }

        public void SignIn(GPGSSigninCallback callback)
        {
            // The callback runs after authentication whether it succeeded or not. On success, a
            // non-null user ID is stored in the user data and passed to tracking.
            Social.localUser.Authenticate(delegate (bool success) {
                if (success)
                {
                    string userID = SingletonMono<GameController>.instance.gPGSManager.GetUserID();
                    if (userID != null)
                    {
                        SingletonMono<GameController>.instance.userData.ggid = userID;
                        SingletonMono<GameController>.instance.trackingManager.SetUserId(userID);
                    }
                }
                callback(success ? GpgsRetCode.SUCCESS : GpgsRetCode.FAILED);
            });
        }

        public void SignOut()
        {
        }

        public void UnlockAchievement(string achId, GPGSUnlockAchievementCallback callback)
        {
            if (this.isSignedIn())
            {
                // An achievement is unlocked by reporting progress of 100.0, the full amount,
                // through Social.ReportProgress.
                Social.ReportProgress(achId, 100.0, delegate (bool success) {
                    callback(success ? GpgsRetCode.SUCCESS : GpgsRetCode.FAILED);
                });
            }
        }

        public delegate void GPGSIncrementAchievementCallback(GpgsRetCode retCode);

        public delegate void GPGSLoadCloudCallback(GpgsRetCode retCode, string data);

        public delegate void GPGSReportScoreCallback(GpgsRetCode retCode);

        public delegate void GPGSSaveCloudCallback(GpgsRetCode retCode);

        public delegate void GPGSSigninCallback(GpgsRetCode retCode);

        public delegate void GPGSUnlockAchievementCallback(GpgsRetCode retCode);
    }
}

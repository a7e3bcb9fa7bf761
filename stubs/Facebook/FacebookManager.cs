// Stand-in for the Facebook SDK wrapper: never logged in; events are recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LikeCheckResult { SUCCESS, NOT_LOGGED_IN }

public class FacebookManager : MonoBehaviour
{
	public readonly List<string> loggedEvents = new List<string>();

	public bool IsLoggedIn() { return false; }

	public void isLikedPage(string pageId, Action<LikeCheckResult> callback) { callback(LikeCheckResult.NOT_LOGGED_IN); }

	public void LogEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters) { loggedEvents.Add(logEvent); }
}

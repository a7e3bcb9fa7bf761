// Stand-in for the Facebook SDK wrapper: one local user, logged in, who likes the page; events are recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LikeCheckResult { SUCCESS, NOT_LOGGED_IN }

public class FacebookManager : MonoBehaviour
{
	public readonly List<string> loggedEvents = new List<string>();

	public bool loggedIn = true;

	public bool IsLoggedIn() { return loggedIn; }

	public void isLikedPage(string pageId, Action<LikeCheckResult> callback) { callback(loggedIn ? LikeCheckResult.SUCCESS : LikeCheckResult.NOT_LOGGED_IN); }

	public void LogEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters) { loggedEvents.Add(logEvent); }
}

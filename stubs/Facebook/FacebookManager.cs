// Stand-in for the Facebook SDK wrapper: one local user, logged in, who likes the page and has six friends, each of whom an app request reaches once.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum LikeCheckResult { SUCCESS, NOT_LOGGED_IN }

public class FacebookManager : MonoBehaviour
{
	public bool loggedIn = true;

	readonly string[] friends = { "friend1", "friend2", "friend3", "friend4", "friend5", "friend6" };

	readonly List<string> requested = new List<string>();

	public bool IsLoggedIn() { return loggedIn; }

	public void isLikedPage(string pageId, Action<LikeCheckResult> callback) { callback(loggedIn ? LikeCheckResult.SUCCESS : LikeCheckResult.NOT_LOGGED_IN); }

	/// <summary>The app request dialog: sent to the friends not sent one yet; the callback gets their ids.</summary>
	public void AppRequest(string message, Action<string[]> callback)
	{
		string[] to = loggedIn ? friends.Except(requested).ToArray() : new string[0];
		requested.AddRange(to);
		callback(to);
	}

	public void LogEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters) { }
}

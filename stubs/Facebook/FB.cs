// Stand-in for the Facebook Unity SDK's FB, FBResult and delegates, written for this game's scripts: logs in as a local profile file.
using System;
using System.Collections.Generic;
using System.IO;

namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isGameShown);
	public delegate void FacebookDelegate(FBResult result);

	public enum HttpMethod { GET, POST, DELETE }
}

public class FBResult
{
	public string Error { get; private set; }
	public string Text { get; private set; }

	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}
}

// The profile is the JSON file named by FB_PROFILE (default: Facebook/profile.json beside the program); "none" or a
// missing file means the player does not log in.
public static class FB
{
	static string profile;

	public static bool IsLoggedIn { get { return profile != null; } }

	public static void Init(Facebook.InitDelegate onInitComplete, Facebook.HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		// Calls back at once and ignores onHideUnity; the SDK calls back only after it has
		// initialised.
		onInitComplete();
	}

	public static void Login(string scope = "", Facebook.FacebookDelegate callback = null)
	{
		string path = Environment.GetEnvironmentVariable("FB_PROFILE");
		if (string.IsNullOrEmpty(path)) {
			path = Path.Combine(AppContext.BaseDirectory, "Facebook", "profile.json");
		}
		profile = path != "none" && File.Exists(path) ? File.ReadAllText(path) : null;
		if (callback != null) {
			callback(profile != null ? new FBResult("{}") : new FBResult("", "User cancelled login"));
		}
	}

	public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		FBResult result;
		if (profile == null) {
			result = new FBResult("", "not logged in");
		} else if (query.StartsWith("/me")) {
			result = new FBResult(profile);
		} else {
			result = new FBResult("", "unknown query " + query);
		}
		if (callback != null) {
			callback(result);
		}
	}
}

/*
 * Signs a player in through the Facebook SDK and hands the profile to the game client. Login
 * starts FB.Init; once the SDK is ready, OnFBInitiated either asks the user to log in or, if a
 * session already exists, goes straight to GetUserInfo. GetUserInfo fetches the /me profile, turns
 * it into a JSONObject of account fields and passes it to the ClientManagement component on the
 * "_Client" object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Controller_Facebook : MonoBehaviour
{
  	private static Facebook.FacebookDelegate onInitComplete;
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		
	}

	private void Awake()
	{
	}

	public static Controller_Facebook Instance()
	{
		Controller_Facebook ret = new Controller_Facebook();
		return ret;
	}

	public void Login()
	{
		FB.Init(OnFBInitiated, OnHidenUnity);
	}

	/**
	 * Called when Facebook unloads game.
	 */
	private void OnHidenUnity(bool isGameShow)
	{
	}

	private void OnFBInitiated()
	{
		if (!FB.IsLoggedIn)
		{
			// Asks for the email and publish_actions permissions; the result arrives in
			// OnFBUserLoggedIn.
			FB.Login("email,publish_actions", OnFBUserLoggedIn);
		}
		else
		{
			GetUserInfo();
		}
	}

	private void OnFBUserLoggedIn(FBResult result)
	{
		if (!FB.IsLoggedIn)
		{
			// If the user is still not logged in after the prompt, every stored PlayerPrefs key is
			// wiped, including the facebooklogin flag set after a successful profile fetch.
			PlayerPrefs.DeleteAll();
		}
		else if (result.Error == null)
		{
			GetUserInfo();
		}
	}

	/**
	 * Get Facebook user information
	 */
	private void GetUserInfo()
	{
		// Facebook callback function
		Facebook.FacebookDelegate fbCallbackFunction = delegate(FBResult response) {
			// id, name and gender are read below without key checks, so the response must contain
			// them; email and location are optional.
			Dictionary<string, object> dictResult = Facebook.MiniJSON.Json.Deserialize(response.Text) as Dictionary<string, object>;
			PlayerPrefs.SetInt("facebooklogin", 1);

			JSONObject jsonParam = JSONObject.Create();
			jsonParam.AddField("fbid", dictResult["id"].ToString());				// Facebook ID.
			jsonParam.AddField("name", dictResult["name"].ToString());				// User name.
			if (dictResult["name"].ToString().Length <= 18)
			{
				jsonParam.AddField("nickname", dictResult["name"].ToString());		// Nickname.
			}
			else
			{
				// Names longer than 18 characters are cut to their first 18 for the nickname, e.g.
				// a 25-character name keeps characters 0 to 17.
				jsonParam.AddField("nickname", dictResult["name"].ToString().Substring(0, 18));
			}

			// Email
			if (dictResult.ContainsKey("email")) 
			{
				jsonParam.AddField("email", dictResult["email"].ToString());		// Email.
			}
			else
			{
				jsonParam.AddField("email", string.Empty);
			}

			jsonParam.AddField("gender", dictResult["gender"].ToString());			// Gender.

			// Location
			if (dictResult.ContainsKey("location"))
			{
				Dictionary<string, object> locationList = (Dictionary<string, object>) dictResult["location"];
				jsonParam.AddField("location", locationList["name"].ToString());	// Location.
			}

			jsonParam.AddField("accountType", "facebook");							// Account type, in this case "facebook".

			ClientManagement clientManage = GameObject.Find("_Client").GetComponent(typeof(ClientManagement)) as ClientManagement;
			clientManage.Login(jsonParam);
		};

		FB.API("/me/", Facebook.HttpMethod.GET, fbCallbackFunction, null);
	}
}

/*
 * Drives the app-level flow on top of Client: login, loading the Stamina and ScoringMetric tables,
 * showing the main menu and the announcement popup, and generic requests by name. Every reply
 * passes through StandardCallback. It shows an error popup with a retry action, or a quit-only
 * popup when the error carries a hack field, and otherwise calls the success handler. A blank
 * overlay covers the screen while requests run, and a flag ensures only one overlay exists. Other
 * code reaches this object through the static instance set in Start.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ClientManagement : MonoBehaviour {

	ScreenManagement sc;
	public Client client;

	GameObject erropPopup;

	/// <summary>
	/// Sent to the server as the version field at login.
	/// </summary>
	const string CURRENT_VERSION = "2.5";
	bool loading;
	JSONObject userInfo;
	JSONObject announcementInfo;
	Dictionary<string, Texture2D> announcementImages;
	/// <summary>
	/// Tables fetched after login, keyed by table name; GetInvariants returns null for ones not yet
	/// loaded.
	/// </summary>
	Dictionary<string, JSONObject> invariants = new Dictionary<string, JSONObject>();
	ClientManagement controller;
	float loadingDelay = 0.5f;

	private static ClientManagement _currentInstance;
	/// <summary>
	/// Read by Client to pick the language of its connection error payloads, and sent to the server
	/// as locale.
	/// </summary>
	public static Language_Const.Language language = Language_Const.Language.English;

	public string GetAppVersion() { return CURRENT_VERSION; }
	public JSONObject UserInfo { get { return userInfo; }}
	public Dictionary<string, Texture2D> AnnouncementImages { get { return announcementImages; }}

	/// <summary>
	/// Returns null until this component's Start has run.
	/// </summary>
	public static ClientManagement GetInstance () {
		return _currentInstance;
	}

	public static void InitialInstance(ClientManagement _current) {
		_currentInstance = _current;
	}
	
	// Use this for initialization
	void Start () {	
		InitialInstance(this);
		client = GetComponent(typeof(Client)) as Client;
		sc = ScreenManagement.GetInstance();

		controller = GameObject.Find("_Client").GetComponent(typeof(ClientManagement)) as ClientManagement;
	}
	
	// Update is called once per frame
	void Update () {	
	}

	/// <summary>
	/// The popup's button closes it and then calls retry; okForm false switches the dialog to its
	/// retry layout.
	/// </summary>
	public void createPopup(string header, string message, NoArgsFunction retry, bool okForm = true){

		erropPopup = sc.PushPopupScreen("POP_ERROR", null, false);
		
		Controller_Error contErr = erropPopup.GetComponent(typeof(Controller_Error)) as Controller_Error;
		
		contErr.UpdateDialog(header, message,
		                     delegate {sc.PopPopupScreen(); retry();});

		if(!okForm){
			contErr.RetryMapForm();
		}
	}

	void createPopupExitApp(string header, string message, NoArgsFunction exit){
		
		erropPopup = sc.PushPopupScreen("POP_ERROR", null, false);
		
		Controller_Error contErr = erropPopup.GetComponent(typeof(Controller_Error)) as Controller_Error;
		
		contErr.UpdateDialog(header, message,
		                     delegate {sc.PopPopupScreen(); exit();});
	}

	/// <summary>
	/// Server error replies and Client's own connection and timeout payloads all take the error
	/// branch.
	/// </summary>
	public void StandardCallback(JSONObject json, NoArgsFunction retry, JsonArgFunction success){
		if(json.HasField("status") && json["status"].str == "error"){
			EndLoading();
			if(json.HasField("hack")){
				createPopupExitApp(json["code"].str, json["message"].str, delegate { Application.Quit(); });
			}
			else{
				createPopup(json["code"].str, json["message"].str, retry);
			}
		}
		else{
			success(json);
		}	
	}

	GameObject blank;
	/// <summary>
	/// The flag keeps repeated calls from stacking overlays; the overlay is parented to the Camera
	/// object and takes its scale.
	/// </summary>
	public void StartLoading(){
		if(!loading){
			loading = true;
			UnityEngine.Object tmp = Resources.Load("Screens/POP_BLANK");
			blank = Instantiate(tmp) as GameObject;
			blank.transform.parent = GameObject.Find("Camera").transform;
			blank.transform.localPosition = Vector3.zero;
			blank.transform.localScale = GameObject.Find("Camera").transform.localScale;
		}
	}
	
	public void EndLoading(){
		if(!loading){
			return;
		}
		loading = false;
		if(blank != null){
			Destroy(blank);
		}
	}

	/// <summary>
	/// Retrying a failed login sends the same input again.
	/// </summary>
	public void Login(JSONObject jsonInput){
		StartLoading();
		client.Login(jsonInput, delegate(JSONObject json){
						 StandardCallback(json, delegate { Login(jsonInput); }, LoginSuccess);}
		);
	}

	void LoginSuccess(JSONObject json){
		userInfo = json;
		RetrieveInvariants();
	}

	/// <summary>
	/// Issues a GetAll for each table not yet cached; a failed fetch retries through this method,
	/// which skips tables already stored. Both success paths call checkForAnnouncements with 2,
	/// which goes on only once both tables are present, so whichever reply arrives last continues
	/// the flow.
	/// </summary>
	void RetrieveInvariants(){
		int entries = 2;

		if(!invariants.ContainsKey("Stamina")){
			client.GetAll("Stamina", delegate(JSONObject json){							   	StandardCallback(json, RetrieveInvariants, 
												delegate(JSONObject successJson){
													invariants["Stamina"] = successJson;										checkForAnnouncements(entries);
												});}
			);
		}	

		if(!invariants.ContainsKey("ScoringMetric")){
			client.GetAll("ScoringMetric", delegate(JSONObject json){
				StandardCallback(json, RetrieveInvariants, delegate(JSONObject successJson){
					invariants["ScoringMetric"] = successJson;
					checkForAnnouncements(entries);});}
			);
		}
	}

	void checkForAnnouncements(int maxEntries){
		if(invariants.Count < maxEntries){
			return;
		}
		// Both branches show the main menu; announcements are fetched only when daysSinceLogin is
		// missing or nonzero.
		if(userInfo.HasField("daysSinceLogin") && Convert.ToInt32(userInfo["daysSinceLogin"].f) == 0){
			EndLoading();
			sc.ChangeScreen("SCR_MAINMENU");	
		}
		else {
			EndLoading();				
			sc.ChangeScreen("SCR_MAINMENU");				
			Announcement();			
		}
	}

	public void Announcement(){
		client.GetAnnouncement(delegate(JSONObject json){							    StandardCallback(json, Announcement, AnnouncementSuccess);});
	}

	/// <summary>
	/// Starts one download per announcement; with an empty list no download starts, so the popup
	/// isn't pushed.
	/// </summary>
	void AnnouncementSuccess(JSONObject json){
		announcementInfo = json;
		announcementImages = new Dictionary<string, Texture2D>();
		foreach(JSONObject item in json.list){
			StartCoroutine(DownloadImage(item["url"].str));			
		}
	}

	/// <summary>
	/// A failed download is stored as null so the count still reaches the list length. When the
	/// last image is in, the overlay ends, the main menu is shown unless one of the two menu
	/// screens exists, and the announcement popup opens. Each URL is a dictionary key, so URLs must
	/// be distinct.
	/// </summary>
	private IEnumerator DownloadImage(string url){
		StartLoading();
		WWW image = new WWW(url);

		yield return image;
		if(!string.IsNullOrEmpty(image.error)  ){
			announcementImages.Add(url, null);
		}
		else{
			announcementImages.Add(url, image.texture);
		}
		if(announcementImages.Count == announcementInfo.list.Count){
			EndLoading();
			if(GameObject.Find("SCR_MAINMENU") == null && 
			   GameObject.Find("SCR_MAINMENUADV") == null){
				sc.ChangeScreen("SCR_MAINMENU");
			}
			sc.PushPopupScreen("POP_ANNOUNCEMENT", announcementInfo);
		}
		yield break;
	}

	public JSONObject GetInvariants(string name){
		if(invariants.ContainsKey(name)){
			return invariants[name];
		}
		
		return null;
	}

	public delegate void JsonArgFunction (JSONObject json);
	public delegate void NoArgsFunction ();

	/// <summary>
	/// On an error reply, dismissing the popup calls FailedCallback with null.
	/// </summary>
	public void Request(string request, string table, JSONObject inputJson, JsonArgFunction SuccessCallback, JsonArgFunction FailedCallback){

		ClientRequest(request, table, inputJson, SuccessCallback, FailedCallback, null);
	}

	/// <summary>
	/// On an error reply, dismissing the popup sends the same request again; RetryCallback only
	/// selects this behaviour.
	/// </summary>
	public void RequestRetry(string request, string table, JSONObject inputJson, JsonArgFunction SuccessCallback, JsonArgFunction RetryCallback){

		ClientRequest(request, table, inputJson, SuccessCallback, null, RetryCallback);
	}

	private void ClientRequest(string request, string table, JSONObject inputJson, JsonArgFunction SuccessCallback, JsonArgFunction FailedCallback, JsonArgFunction retryCallback){

		
		NoArgsFunction retry;
		if(retryCallback != null){
			retry = delegate { RequestRetry(request, table, inputJson, SuccessCallback, retryCallback);};
		}
		else if(FailedCallback != null){
			retry = delegate { FailedCallback(null);};
		}
		else{		
			retry = delegate { };
		}

		// The overlay stays up while other requests are pending. A successful GetUser also
		// replaces the cached userInfo.
		Client.ResponseCallback callback = delegate(JSONObject json){
			StandardCallback(json, retry, delegate(JSONObject successJson){
				if(!client.HasPendingRequests()){
					EndLoading();
				}					
				if(request == "GetUser"){
					userInfo = successJson;
				}
				SuccessCallback(successJson);
				return;							
			});
		};

		StartLoading();

		// Maps request names to Client methods; an unknown name sends nothing and just removes the
		// overlay.
		switch(request){
			case "CheckStamina": client.CheckStamina(inputJson, callback); break;
			case "BuyItem": client.BuyItem(inputJson, callback); break;				
			case "StartStage": client.StartStage(inputJson, callback); break;
			case "FinishStage": client.FinishStage(inputJson, callback); break;
			case "UpdateUser": client.UpdateUser(inputJson, callback); break;
			case "UpdateFriend": client.UpdateFriend(inputJson, callback); break;
			case "GetAll": client.GetAll(table, callback); break;
			case "GetItem": client.GetItem(inputJson, callback); break;
			case "GetGameItem": client.GetGameItem(callback); break;
			case "GetRankingByScore": client.GetRankingByScore(callback); break;
			case "GetRankingByStage": client.GetRankingByStage(callback); break;
			case "GetUser": client.GetUser(callback); break;
			case "GetStage": client.GetStage(inputJson, callback); break;
			case "GetStageItem": client.GetStageItem(inputJson, callback); break;
			case "GetStarStage": client.GetStarStage(inputJson, callback); break;
			case "GetConditionDetail": client.GetConditionDetail(inputJson, callback); break;
			case "GetPrincessUserList": client.GetPrincessUserList(inputJson, callback); break;
			case "GetGachaponSpecial": client.GetGachaponSpecial(inputJson, callback); break;
			case "GetGachaponNormal": client.GetGachaponNormal(inputJson, callback); break;
			case "GetTeamList": client.GetTeamList(inputJson, callback); break;
			case "EditTeamList": client.EditTeamList(inputJson, callback); break;
			case "BuyTeamSlot": client.BuyTeamSlot(inputJson, callback); break;
			case "GetSlotPrice": client.GetSlotPrice(inputJson, callback); break;
			case "ContinueGame": client.ContinueGame(inputJson, callback); break;
			case "GetViewReward": client.GetViewReward(inputJson, callback); break;
			case "ConfirmReward": client.ConfirmReward(inputJson, callback); break;
			case "ConfirmRewardAll": client.ConfirmRewardAll(inputJson, callback); break;
			case "ShareFB": client.ShareFB(inputJson, callback); break;
			case "RedeemCode": client.RedeemCode(inputJson, callback); break;
			case "UpdateDiamondUser": client.UpdateDiamondUser(inputJson, callback); break;
			case "ShopMessages": client.ShopMessages(inputJson, callback); break;
			case "FBShareProfile": client.FBShareProfile(inputJson, callback); break;
			case "RandomTipLoading": client.RandomTipLoading(inputJson, callback); break;
			case "LuckySpin": client.LuckySpin(inputJson, callback); break;
			case "GetLuckySpinDetail": client.GetLuckySpinDetail(inputJson, callback); break;
			case "GetOpenLuckySpin": client.GetOpenLuckySpin(inputJson, callback); break;
			case "CampaignLogin": client.CampaignLogin(inputJson, callback); break;
			default: EndLoading(); break;
		}
	}

	/// <summary>
	/// Stops Client's polling coroutine by name and drops its pending callbacks.
	/// </summary>
	public void ClearCallback(){
		if(client != null){
			client.StopCoroutine("waitForData");
			client.ClearCallback();
		}
	}
}

/*
 * Keeps one TCP connection to the game server, turns each named request into a text message of the
 * form key|json, and matches replies back to per-request callbacks by that key. Public request
 * methods go through PrepareMsg, which adds user and device fields. It then either queues the
 * request until login has supplied a user id, or starts tryOpenSocket, which gets a connection and
 * hands off to msgSender. msgSender registers the callback and, for the first pending request,
 * starts waitForData, which polls the socket, fails stale requests and dispatches replies. Login
 * must run first, since it creates userinfoJson, which the other paths read.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

public class Client : MonoBehaviour {

	/// <summary>
	/// Single connection shared by every request; its address comes from ServerAddress.
	/// </summary>
	TCP tcp = new TCP(ServerAddress.host, ServerAddress.port);
	/// <summary>
	/// Whether the socket is believed usable; it is set false on a failed send or a timeout, so a
	/// later request reopens the socket.
	/// </summary>
	public bool connected = false;
	/// <summary>
	/// Pending requests keyed by the message key sent to the server; the reply must start with the
	/// same key for the callback to fire. callbackTimer holds the send time under the same keys,
	/// and the two are added and removed together.
	/// </summary>
	private Dictionary<string,ResponseCallback> callbacks		= new Dictionary<string,ResponseCallback>();
	private Dictionary<string,DateTime> callbackTimer 			= new Dictionary<string,DateTime>();

	/// <summary>
	/// Requests made before Login has returned a user id; they are replayed through PrepareMsg once
	/// the id arrives.
	/// </summary>
	private Queue<MsgArguments> queuedMsg						= new Queue<MsgArguments>();

	public delegate void ResponseCallback(JSONObject json);	
	/// <summary>
	/// Captured arguments of a deferred request, so it can be sent later with the same callback.
	/// </summary>
	private struct MsgArguments{
		public string prefix;
		public string table;
		public JSONObject inputJson;
		public ResponseCallback callback;
		public MsgArguments (string prefix, string table, JSONObject inputJson, ResponseCallback callback) {this.prefix = prefix; this.table = table; this.inputJson = inputJson; this.callback = callback;
		}
	}

	/// <summary>
	/// Device, locale, platform and version fields built by Login, later joined by the
	/// server-assigned id and the current game log id.
	/// </summary>
	public JSONObject userinfoJson;

	/// <summary>
	/// Payloads handed to callbacks when the connection fails. ClientManagement.language picks the
	/// pair: this pair for Thai, the Mya pair for Myanmar and the Eng pair otherwise. They share
	/// the status/code/message shape of server errors, so StandardCallback shows them the same way.
	/// </summary>
	static JSONObject errJson		= JSONObject.Create("{\"status\":\"error\",\"code\":\"การเชื่อมต่อล้มเหลว\", \"message\":\"ไม่พบการเชื่อมต่อกับเครือข่าย. \nกรุณาเปิดสัญญาณอินเตอร์เน็ต.\"}");		
	static JSONObject timeoutJson	= JSONObject.Create("{\"status\":\"error\",\"code\":\"การเชื่อมต่อล้มเหลว\", \"message\":\"ขาดการเชื่อมต่อกับเซิฟเวอร์.\nกรุณาลองใหม่อีกครั้ง.\"}");
	
	static JSONObject errJsonEng	= JSONObject.Create("{\"status\":\"error\",\"code\":\"Connection Error\", \"message\":\"Please check your network connection.\"}");		
	static JSONObject timeoutJsonEng= JSONObject.Create("{\"status\":\"error\",\"code\":\"Connection Error\", \"message\":\"Server connection failed.\"}");

	static JSONObject errJsonMya	= JSONObject.Create("{\"status\":\"error\",\"code\":\"ဆက္သြယ္မွုအမွားၿပ\", \"message\":\"ေက်းဇူးၿပဳရ်္ network ကိုစစ္ေဆးပါ။\"}");		
	static JSONObject timeoutJsonMya= JSONObject.Create("{\"status\":\"error\",\"code\":\"ဆက္သြယ္မွုအမွားၿပ\", \"message\":\"Server ဆက္သြယ္မွုက်ဆံုးသည္။\"}");

	/// <summary>
	/// Seconds a request may stay unanswered before waitForData fails it with the timeout payload.
	/// </summary>
	static int TIMEOUT = 11;
	/// <summary>
	/// Seconds waitForData sleeps between polls of the socket.
	/// </summary>
	static float LOOPWAIT = .1f;
	
	// Use this for initialization
	public void Start () {	
	}

	/// <summary>
	/// Drops any open socket and opens a fresh one. On failure it shows an error popup whose button
	/// closes the popup and calls this method again, so retries continue until a connection
	/// succeeds.
	/// </summary>
	public void CheckConnection(){
		if(tcp.isOpened()){
			tcp.closeSocket();
		}
		connected = false;
		if(!connected){
			if(tcp.openSocket()){
				connected = true;
			}
		}

		if(!connected){
			GameObject tmp = ScreenManagement.GetInstance().PushPopupScreen("POP_ERROR");
			Controller_Error tmpP = tmp.GetComponent(typeof(Controller_Error)) as Controller_Error;

			if(ClientManagement.language == Language_Const.Language.Thai){
				tmpP.UpdateDialog("การเชื่อมต่อล้มเหลว", "ไม่สามารถเชื่อมต่อกับเซิฟเวอร์", delegate {ScreenManagement.GetInstance().PopPopupScreen(); CheckConnection();});	
			}
			else if(ClientManagement.language == Language_Const.Language.Myanmar){
				tmpP.UpdateDialog("ဆက္သြယ္မွုအမွားၿပ", "Server ဆက္သြယ္မွုက်ဆံုးသည္။", delegate {ScreenManagement.GetInstance().PopPopupScreen(); CheckConnection();});						
			}
			else{
				tmpP.UpdateDialog("Connection Error", "Server Connection Failed.", delegate {ScreenManagement.GetInstance().PopPopupScreen(); CheckConnection();});						
			}
		}
	}

	void OnApplicationQuit(){
		tcp.closeSocket();
	}
	
	/// <summary>
	/// Used by ClientManagement to hide the loading overlay only after the last outstanding reply.
	/// </summary>
	public bool HasPendingRequests(){
		return callbacks.Count > 0;
	}

	/// <summary>
	/// Sends through msgSender rather than PrepareMsg, because PrepareMsg queues requests until a
	/// user id exists, and the id only comes from this call's reply. The caller's json is extended
	/// in place with each userinfoJson field as a string.
	/// </summary>
	public void Login(JSONObject json, ResponseCallback callback){

		userinfoJson = new JSONObject();
		userinfoJson.AddField("device", SystemInfo.deviceModel);
		userinfoJson.AddField("deviceuniqueid", SystemInfo.deviceUniqueIdentifier);
		userinfoJson.AddField("locale", ClientManagement.language.ToString());
		if(!userinfoJson.HasField("regisfrom")){
			userinfoJson.AddField("regisfrom", "Android");
		}
		userinfoJson.AddField("version", ClientManagement.GetInstance().GetAppVersion());

		for(int i=0;i<userinfoJson.keys.Count;i++){
			json.AddField(userinfoJson.keys[i], userinfoJson[userinfoJson.keys[i]].str);		
		}       
		msgSender("Login", string.Empty, json, callback);
	}

	public void CheckStamina(JSONObject json, ResponseCallback callback){
		PrepareMsg("CheckStamina", string.Empty, json, callback);
	}
	
	public void GetUser(ResponseCallback callback){
		PrepareMsg("GetUser", string.Empty, null, callback);
	}

	public void GetAnnouncement(ResponseCallback callback){
		PrepareMsg("GetAnnouncement", string.Empty, null, callback);
	}

	public void GetItem(JSONObject json, ResponseCallback callback){
		PrepareMsg("GetItem", string.Empty, json, callback);
	}

	public void GetGameItem(ResponseCallback callback){
		PrepareMsg("GetGameItem", string.Empty, null, callback);
	}

	public void BuyItem(JSONObject json, ResponseCallback callback){
		PrepareMsg("BuyItem", string.Empty, json, callback);
	}

	public void GetRankingByScore(ResponseCallback callback){
		PrepareMsg("GetRankingByScore", string.Empty, null, callback);
	}

	public void GetRankingByStage(ResponseCallback callback){
		PrepareMsg("GetRankingByStage", string.Empty, null, callback);
	}

	public void GetStage(JSONObject json, ResponseCallback callback){
		PrepareMsg("GetStage", string.Empty, json, callback);
	}

	public void GetStageItem(JSONObject json, ResponseCallback callback){
		PrepareMsg("GetStageItem", string.Empty, json, callback);
	}

	public void GetStarStage(JSONObject json, ResponseCallback callback){
		PrepareMsg("GetStarStage", string.Empty, json, callback);
	}

	public void StartStage(JSONObject json, ResponseCallback callback){
		PrepareMsg("StartStage", string.Empty, json, callback);
	}

	/// <summary>
	/// Needs the game log id stored when a StartStage reply arrived; without it the request isn't
	/// sent and the callback never runs. A logid already in json is kept.
	/// </summary>
	public void FinishStage(JSONObject json, ResponseCallback callback){
		if(userinfoJson.HasField("gamelogid")){
			if(!json.HasField("logid"))
				json.AddField("logid", userinfoJson["gamelogid"]);
			PrepareMsg("FinishStage", string.Empty, json, callback);
		}
	}

	/// <summary>
	/// Same rule as FinishStage: sent only after a StartStage reply has supplied a game log id.
	/// </summary>
	public void ContinueGame(JSONObject json, ResponseCallback callback){
		if(userinfoJson.HasField("gamelogid")){
			if(!json.HasField("logid"))
				json.AddField("logid", userinfoJson["gamelogid"]);
			PrepareMsg("ContinueGame", string.Empty, json, callback);
		}
	}

	public void UpdateUser(JSONObject updateJson, ResponseCallback callback){
		PrepareMsg("UpdateUser", string.Empty, updateJson, callback);
	}

	public void UpdateFriend(JSONObject updateJson, ResponseCallback callback){
		PrepareMsg("UpdateFriend", string.Empty, updateJson, callback);		
	}

	/// <summary>
	/// The table name becomes part of the message key, e.g. "GetAll Stamina", so requests for
	/// different tables are told apart.
	/// </summary>
	public void GetAll(string requestTable, ResponseCallback callback){
		PrepareMsg("GetAll", requestTable, null, callback);				
	}

	public void GetConditionDetail(JSONObject json, ResponseCallback callback){
		PrepareMsg("GetConditionDetail", string.Empty, json, callback);						
	}

	public void GetPrincessUserList(JSONObject json, ResponseCallback callback){
		PrepareMsg("GetPrincessUserList", string.Empty, json, callback);						
	}

	public void GetGachaponSpecial(JSONObject json, ResponseCallback callback){
		PrepareMsg("GetGachaponSpecial", string.Empty, json, callback);						
	}

	public void GetGachaponNormal(JSONObject json, ResponseCallback callback){
		PrepareMsg("GetGachaponNormal", string.Empty, json, callback);						
	}

	public void GetTeamList(JSONObject json, ResponseCallback callback){
		PrepareMsg("GetTeamList", string.Empty, json, callback);						
	}

	public void EditTeamList(JSONObject json, ResponseCallback callback){
		PrepareMsg("EditTeamList", string.Empty, json, callback);						
	}

	public void BuyTeamSlot(JSONObject json, ResponseCallback callback){
		PrepareMsg("BuyTeamSlot", string.Empty, json, callback);						
	}

	public void GetSlotPrice(JSONObject json, ResponseCallback callback){
		PrepareMsg("GetSlotPrice", string.Empty, json, callback);						
	}

	public void GetViewReward(JSONObject json, ResponseCallback callback){
		PrepareMsg("GetViewReward", string.Empty, json, callback);						
	}

	public void ConfirmReward(JSONObject json, ResponseCallback callback){
		PrepareMsg("ConfirmReward", string.Empty, json, callback);						
	}

	public void ConfirmRewardAll(JSONObject json, ResponseCallback callback){
		PrepareMsg("ConfirmRewardAll", string.Empty, json, callback);						
	}
	
	public void ShareFB(JSONObject json, ResponseCallback callback){
		PrepareMsg("ShareFB", string.Empty, json, callback);								
	}

	public void RedeemCode(JSONObject json, ResponseCallback callback){
		PrepareMsg("RedeemCode", string.Empty, json, callback);								
	}

	public void UpdateDiamondUser(JSONObject json, ResponseCallback callback){
		PrepareMsg("UpdateDiamondUser", string.Empty, json, callback);								
	}
	
	public void ShopMessages (JSONObject json, ResponseCallback callback){
		PrepareMsg("ShopMessages", string.Empty, json, callback);
	}

	public void FBShareProfile(JSONObject json, ResponseCallback callback){
		PrepareMsg("FBShareProfile", string.Empty, json, callback);	
	}

	public void RandomTipLoading(JSONObject json, ResponseCallback callback){
		PrepareMsg("RandomTipLoading", string.Empty, json, callback);	
	}

	public void LuckySpin(JSONObject json, ResponseCallback callback){
		PrepareMsg("LuckySpin", string.Empty, json, callback);	
	}

	public void GetLuckySpinDetail(JSONObject json, ResponseCallback callback){
		PrepareMsg("GetLuckySpinDetail", string.Empty, json, callback);	
	}

	public void GetOpenLuckySpin(JSONObject json, ResponseCallback callback){
		PrepareMsg("GetOpenLuckySpin", string.Empty, json, callback);	
	}

	public void CampaignLogin(JSONObject json, ResponseCallback callback){
		PrepareMsg("CampaignLogin", string.Empty, json, callback);	
	}

	/// <summary>
	/// Fills in missing id, device and platform fields, always sets locale, and starts
	/// tryOpenSocket once a user id is known; before that the request waits in queuedMsg. A null
	/// inputJson becomes an empty object so the fields can be added.
	/// </summary>
	private void PrepareMsg(string prefix, string table, JSONObject inputJson, ResponseCallback callback){

		if(userinfoJson.HasField("id")){
			if(inputJson == null){
				inputJson = JSONObject.Create();
			}

			if(!inputJson.HasField("id")){
				inputJson.AddField("id", Convert.ToInt32(userinfoJson["id"].n));
			}

			if(!inputJson.HasField("device")){
				inputJson.AddField("device", SystemInfo.deviceModel);
			}

			if(!inputJson.HasField("deviceuniqueid")){
				inputJson.AddField("deviceuniqueid", SystemInfo.deviceUniqueIdentifier);
			}

			inputJson.AddField("locale", ClientManagement.language.ToString());

			if(!inputJson.HasField("regisfrom")){
				inputJson.AddField("regisfrom", "Android");
			}

			StartCoroutine(tryOpenSocket(prefix, table, inputJson, callback));
		}
		else{
			queuedMsg.Enqueue(new MsgArguments(prefix, table, inputJson, callback));
		}
	}

	/// <summary>
	/// Tries up to six times to get a connection, waiting 0.5s times the attempt number after each
	/// try (0.5, 1.0 ... 3.0s, 10.5s in all). It also waits once after a success before the loop
	/// sees connected. If connected is already true the loop is skipped entirely.
	/// </summary>
	IEnumerator tryOpenSocket(string prefix, string table, JSONObject inputJson, ResponseCallback callback){
		int attempt = 1;
		while(attempt < 7 && !connected){
			// FinishStage doesn't reuse an already open socket; it always calls openSocket.
			if(tcp.isOpened() && prefix != "FinishStage"){
				connected = true;
			}

			else if(tcp.openSocket()){
					connected = true;
			}
			yield return new WaitForSeconds(0.5f*attempt);
			attempt++;
			// After the sixth failed try, a FinishStage request is not sent; a retry popup
			// restarts this coroutine through retry instead. Other requests fall through to
			// msgSender, which tries once more and reports the connection error.
			if(attempt > 6 && prefix == "FinishStage" && !connected){
				ClientManagement tmp = ClientManagement.GetInstance();
				tmp.EndLoading();
				tmp.createPopup("Connection Error", "Failed to connect with server.", delegate {retry(prefix, table, inputJson, callback);}, false);
			}
		}
		if(!connected && prefix == "FinishStage"){			
			yield break;
		}
		msgSender(prefix, table, inputJson, callback);
		yield break;
	}

	/// <summary>
	/// Restarts the connection attempts for the same request and shows the loading overlay, which
	/// the FinishStage failure path in tryOpenSocket hides again.
	/// </summary>
	void retry(string prefix, string table, JSONObject inputJson, ResponseCallback callback){
		StartCoroutine(tryOpenSocket(prefix, table, inputJson, callback));
		ClientManagement.GetInstance().StartLoading();
	}

	/// <summary>
	/// Makes one more connection attempt if needed, then sends the message and registers the
	/// callback under a unique key. If there is no connection or the send fails, the callback gets
	/// the localized connection error immediately.
	/// </summary>
	private void msgSender(string prefix, string table, JSONObject inputJson, ResponseCallback callback){
		if(!connected){
			if(tcp.openSocket()){
				connected = true;
			}
		}

		if(connected){
				// Trim drops the trailing space when table is empty, so the key is just the
				// prefix.
				string key = (prefix+" "+table).Trim();
				// Gives a repeated request a numeric suffix so it doesn't collide with a pending
				// one. With "GetUser" pending, the match has no digits, count becomes 1 and the
				// key is "GetUser1". With "GetUser" then "GetUser1" visited, the second gives val
				// 1 and count max(2, 2) = 2, so the key is "GetUser2".
				int count = 0;
				foreach(string k in callbacks.Keys){
					if(k.Contains(key)){
						Regex rgx1 = new Regex(@"[\d]+");
						int val;
						if(int.TryParse(rgx1.Match(k).ToString(), out val)){		
							count = Math.Max(count+1, val+1);
						}
						else{
							count++;
						}
					}
				}
				if(count > 0){
					key += count;
				}

				string msg = key;
				if(inputJson != null){
					// The wire format is the key, a pipe, then the JSON text; a request without a
					// body sends the key alone.
					msg = key+'|'+inputJson;
				}

				if(tcp.sendSocket(msg)){
					// waitForData runs only while callbacks are pending, so it is (re)started when
					// this is the first one. It is started by name so StopCoroutine with the same
					// string can stop it.
					if(callbacks.Count == 0){
						StopCoroutine("waitForData");
						StartCoroutine("waitForData");
					}
					callbacks.Add(key, callback);
					callbackTimer.Add(key, DateTime.Now);
				}
				else{
					connected = false;
				}				
		}

		// Reached both when no connection could be made and when the send failed.
		if(!connected){
			if(ClientManagement.language == Language_Const.Language.Thai){
				callback(errJson);
			}
			else if(ClientManagement.language == Language_Const.Language.Myanmar){
				callback(errJsonMya);
			}
			else{
				callback(errJsonEng);
			}
		}
	}


	/// <summary>
	/// Runs while any callback is pending. Each pass fails requests older than TIMEOUT, reads one
	/// string from the socket, dispatches it to the matching callback and sleeps LOOPWAIT seconds.
	/// </summary>
	IEnumerator waitForData(){
		string rawdata = null;

		do{
			yield return new WaitForEndOfFrame();

			List<string> toBeRemoved = new List<string>();
			// Keys are copied so the dictionaries can be changed while iterating.
			List<string> keys = new List<string>(callbackTimer.Keys);
			foreach(string key in keys){
				if((DateTime.Now-callbackTimer[key]).TotalSeconds > TIMEOUT){
					toBeRemoved.Add(key);
				}
			}

			foreach(string key in toBeRemoved){
				// A timeout marks the connection lost so the next request reopens the socket.
				connected = false;
				callbackTimer.Remove(key);
				if(ClientManagement.language == Language_Const.Language.Thai){
					callbacks[key](timeoutJson);
				}
				else if(ClientManagement.language == Language_Const.Language.Myanmar){
					callbacks[key](timeoutJsonMya);
				}
				else{
					callbacks[key](timeoutJsonEng);
				}
				callbacks.Remove(key);					
			}

			rawdata = tcp.readSocket();

			if (!string.IsNullOrEmpty(rawdata)){
				// Replies are key|json, and anything without a pipe is skipped. continue jumps to
				// the do-while condition, skipping the LOOPWAIT sleep, so the loop ends if nothing
				// is pending.
				string[] split = rawdata.Split('|');
				string key = split[0].Trim();
				if(split.Length < 2){
					continue;
				}
				// An error reply carries "error" after the key, e.g. "GetUsererror" becomes
				// "GetUser", so it reaches the same callback.
				if(key.Contains("error")){
					key = key.Substring(0,key.IndexOf("error"));
				}
				// Replies for unknown or already timed-out keys are dropped.
				if(!callbacks.ContainsKey(key)){
					continue;
				}
				JSONObject json = new JSONObject(split[1]);			

				// A reply whose JSON doesn't convert to true leaves its callback pending until the
				// timeout fails it.
				if(json){
					// A Login reply supplies the user id; once it is stored PrepareMsg can send,
					// so queued requests are replayed right away.
					if(key.StartsWith("Login") && json.HasField("id")){
						userinfoJson.AddField("id", Convert.ToInt32(json["id"].n));
						while(queuedMsg.Count > 0){
							MsgArguments arg = queuedMsg.Dequeue();
							PrepareMsg(arg.prefix, arg.table, arg.inputJson, arg.callback);
						}
					}
					else if(key.StartsWith("StartStage") && json.HasField("id")){
						if(userinfoJson.HasField("gamelogid")){
							userinfoJson["gamelogid"].n = json["id"].n;
						}
						else{
							userinfoJson.AddField("gamelogid", Convert.ToInt32(json["id"].n));
						}
					}
				
					// The callback is removed before it runs, so a callback that issues another
					// request of the same kind gets the plain key again.
					ResponseCallback callback = callbacks[key];
					callbacks.Remove(key);
					callbackTimer.Remove(key);
					callback(json);
				}					
			}
			yield return new WaitForSeconds(LOOPWAIT);
			
		}while(callbacks.Count > 0);
		yield break;
	}

	/// <summary>
	/// Forgets all pending requests without calling them; replies that arrive later are dropped
	/// because their keys are gone.
	/// </summary>
	public void ClearCallback(){
		callbacks.Clear();
		callbackTimer.Clear();
	}
}

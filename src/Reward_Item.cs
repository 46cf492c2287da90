/*
 * Shows one pending reward and confirms it with the server. InitReward stores the reward id and
 * fills the header, text and icon. Claim later sends that id in a ConfirmReward request, with
 * Refresh given in both callback positions. Refresh closes the popup and opens a notification.
 * When the reply holds princess_id, it also shows a gift screen built from that reply.
 */
using UnityEngine;

public class Reward_Item : MonoBehaviour {

	public UILabel rewardLabel;
	public UILabel headerLabel;
	public UISprite rewardIcon;

	public Button_Delegate button;
	public UISprite buttonBackground;

	int urID;

	public void InitReward(int urid, int amount, string description, string type) {
		urID = urid;

		headerLabel.text = description;

		// For princess rewards, amount holds the princess id, which GetPrincessName maps to a
		// name.
		if(type == "princess"){
			rewardLabel.text = type+" "+GetPrincessName(amount);
		}else{
			rewardLabel.text = amount.ToString()+" "+type;
		}

		ShowIcon(type);

		// The language prefix is added after the label is built, so it leads both label forms.
		if(ClientManagement.language == Language_Const.Language.Thai)
			rewardLabel.text = "คุณได้รับ "+ rewardLabel.text;
		else
			rewardLabel.text = "You got "+ rewardLabel.text;
	}

	public void Claim(){
		ClientManagement clientMgr = GameObject.Find ("_Client").GetComponent (typeof(ClientManagement)) as ClientManagement;

		JSONObject arg = new JSONObject();
		arg.AddField("urid", urID);
		clientMgr.Request ("ConfirmReward", null, arg, Refresh, Refresh);
	}

	void Refresh(JSONObject json){
		ScreenManagement.GetInstance().PopPopupScreen(null, true);
		ScreenManagement.GetInstance().PushPopupScreen("POP_NOTIFICATION", null, true);

		if (json.HasField ("princess_id")) {
			UnityEngine.Object res = Resources.Load("Screens/POP_GIFT_SHOW");
			GameObject prefab = Instantiate(res) as GameObject;
			// Parents the gift screen under the Camera object, places it at the camera's origin
			// and copies the camera's scale.
			prefab.transform.parent = GameObject.Find("Camera").transform;
			prefab.transform.localPosition = Vector3.zero;
			prefab.transform.localScale = GameObject.Find("Camera").transform.localScale;
			prefab.GetComponent<Controller_GiftShow> ().Change (json);
		}
	}
		

	/// <summary>
	/// Types other than the four listed leave the icon sprite as it was.
	/// </summary>
	void ShowIcon(string type){
		if(type == "diamond"){
			rewardIcon.spriteName = "GG_UI_DIAMOND_ICON01";
		}else if(type == "coin"){
			rewardIcon.spriteName = "GG_UI_COIN_ICON01";
		}else if(type == "stamina"){
			rewardIcon.spriteName = "GG_UI_STM_ICON01";
		}else if(type == "princess"){
			rewardIcon.spriteName = "GG_UI_CROWN_ICON01";
		}
	}

	string GetPrincessName(int princess_id){
		// Ids fall in bands of 1000, from below 2000 up to 7999; for example, 2500 gets the second
		// name. Ids of 8000 and above get an empty name.
		if(princess_id < 2000){
			return "Natalie";
		}else if(princess_id < 3000){
			return "Charlot";
		}else if(princess_id < 4000){
			return "Lyla";
		}else if(princess_id < 5000){
			return "Gabriella";
		}else if(princess_id < 6000){
			return "Ariane";
		}else if(princess_id < 7000){
			return "Caroline";
		}else if(princess_id < 8000){
			return "Amorette";
		}

		return string.Empty;
	}

}

using UnityEngine;

public class Controller_MainMenu : Controller {
	public GameObject stageParent;
	public GameObject notiBtn;
	public GameObject redeemBtn;
	public GameObject spinBtn;
	public GameObject adsBtn;
	public GameObject advBtn;
	public GameObject finger;
	public UILabel staminaLabel;
	public MainMenu_Timer timer;

	public int userMap;
	public int userStage;
	public int map;
	public int selectedMap;
	public bool fromResult = false;
	public bool refresh = false;

	private static Controller_MainMenu _instance;

	public static Controller_MainMenu GetInstance () {
		return _instance;
	}

	void Awake () {
		_instance = this;
	}

	public override string GetBGM () {
		return "GG_BGM_Main_menu_01";
	}

	public override void Active (JSONObject json) {
		JSONObject user = ClientManagement.GetInstance().UserInfo;
		userMap = (int)user["map"].n;
		userStage = (int)user["stage"].n;
		timer.StaminaText(user, staminaLabel);
		advBtn.SetActive(!(userMap == 1 && userStage <= 4));
		if(PlayerPrefs.HasKey("mapPointer"))
			finger.SetActive(false);
	}

	// Back from a stage result: the map of that stage opens again.
	void Start () {
		if(fromResult && map > 0)
		{
			foreach(Button_MapSelect button in stageParent.GetComponentsInChildren<Button_MapSelect>(true))
			{
				if(button.map == map)
					button.OnClickClone(map);
			}
			selectedMap = map;
			refresh = true;
			ClientManagement.GetInstance().RequestRetry("GetStarStage", null, null, updateStarStage, updateStarStage);
		}
	}

	// The land of the map shows its stages up to the user's progress.
	public void updateStageJson (int map) {
		foreach(Button_Land_Config land in GetComponentsInChildren<Button_Land_Config>())
		{
			if(land.Button_Map == map)
				land.ShowLand(userMap, userStage);
		}
	}

	// GetStarStage: [{map, stage, star}] onto the open land, then the loading popup goes.
	public void updateStarStage (JSONObject json) {
		if(!refresh) return;
		refresh = false;
		updateStageJson(selectedMap);
		foreach(JSONObject item in json.list)
		{
			foreach(Button_Land_Config land in GetComponentsInChildren<Button_Land_Config>())
			{
				if(land.Button_Map == (int)item["map"].n)
					land.SetStar((int)item["stage"].n, (int)item["star"].n);
			}
		}
		GameObject loading = GameObject.Find("POP_LOADING(Clone)");
		if(loading != null)
			Destroy(loading);
		ScreenManagement.GetInstance().EnableButtons();
	}
}

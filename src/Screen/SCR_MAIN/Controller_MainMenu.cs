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

	private JSONObject stars;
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
		ClientManagement.GetInstance().RequestRetry("GetStarStage", null, null, updateStarStage, updateStarStage);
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
		}
	}

	// The land of the map shows its stages up to the user's progress, with the stars of the last GetStarStage.
	public void updateStageJson (int map) {
		foreach(Button_Land_Config land in GetComponentsInChildren<Button_Land_Config>())
		{
			if(land.Button_Map != map)
				continue;
			land.ShowLand(userMap, userStage);
			if(stars == null)
				continue;
			foreach(JSONObject item in stars.list)
			{
				if((int)item["map"].n == map)
					land.SetStar((int)item["stage"].n, (int)item["star"].n);
			}
		}
	}

	// GetStarStage: [{map, stage, star}]. On the world map each map shows the sum of its stars, a flag when the user
	// has passed it and "new" on the user's map; a land opened for it gets its stars, then the loading popup goes.
	public void updateStarStage (JSONObject json) {
		stars = json;
		foreach(Button_MapSelect button in stageParent.GetComponentsInChildren<Button_MapSelect>(true))
		{
			int star = 0;
			foreach(JSONObject item in json.list)
			{
				if((int)item["map"].n == button.map)
					star += (int)item["star"].n;
			}
			button.ShowStar(star);
			button.ShowFlag(userMap);
			button.ShowNew(button.map == userMap);
		}
		if(!refresh) return;
		refresh = false;
		updateStageJson(selectedMap);
		GameObject loading = GameObject.Find("POP_LOADING(Clone)");
		if(loading != null)
			Destroy(loading);
		ScreenManagement.GetInstance().EnableButtons();
	}
}

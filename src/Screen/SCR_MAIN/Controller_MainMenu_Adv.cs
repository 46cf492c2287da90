using UnityEngine;

public class Controller_MainMenu_Adv : Controller {
	public UILabel staminaLabel;
	public MainMenu_Timer timer;

	public int advStage;
	public int map;
	public int selectedMap;
	public bool fromResult = false;

	public override string GetBGM () {
		return "GG_BGM_Main_menu_01";
	}

	// The adventure land shows its stages up to the user's progress; entering it is remembered.
	public override void Active (JSONObject json) {
		JSONObject user = ClientManagement.GetInstance().UserInfo;
		advStage = (int)user["advStage"].n;
		timer.StaminaText(user, staminaLabel);
		foreach(Button_Land_Config land in GetComponentsInChildren<Button_Land_Config>())
			land.ShowLand(0, advStage);
		PlayerPrefs.SetInt("EnterAdv", 1);
	}

	// Back from a stage result: the buttons the result closed are touchable again.
	void Start () {
		if(fromResult)
			ScreenManagement.GetInstance().EnableButtons();
	}
}

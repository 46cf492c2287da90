/*
 * Takes the main menu back from a land view to the world map. Start saves the current map
 * background texture. Update fetches the menu buttons and stage parent from Controller_MainMenu on
 * the first frame the controller is missing. A click restores the texture, destroys the land
 * recorded by the map buttons, shows the menu buttons again, and asks the server whether the lucky
 * spin is open.
 */
using UnityEngine;

public class Button_Map : MonoBehaviour {
	public Texture mainMap;
	public GameObject mapBG;
	public GameObject notiBtn;
	public GameObject adsBtn;
	public GameObject redeemBtn;
	public GameObject spinBtn;
	public GameObject advBtn;
	public GameObject land;
	public GameObject lastLand;
	private Controller_MainMenu controller;
	// Use this for initialization
	void Start () {
		if(GameObject.Find("MapBG")!=null)
		{
			mapBG = GameObject.Find("MapBG");
			mainMap = mapBG.GetComponent<UITexture>().mainTexture;
		}
	}
	
	// Update is called once per frame
	void Update () {	
		if(controller == null)
		{
			controller = Controller_MainMenu.GetInstance();
			land = controller.stageParent;
			notiBtn = controller.notiBtn;
			redeemBtn = controller.redeemBtn;
			spinBtn = controller.spinBtn;
			adsBtn = controller.adsBtn;
			advBtn = controller.advBtn;
		}
	}
	
	private void OnClick()
	{
		UITexture uiTexture = mapBG.GetComponent<UITexture>();
		uiTexture.mainTexture = mainMap;
		// lastLand is set by Button_MapSelect and Button_MapChange when they instantiate a land.
		if(lastLand!=null)
		{
			Destroy(lastLand);
			lastLand = null;
			ClientManagement.GetInstance().ClearCallback();
		}
		adsBtn.SetActive(true);
		land.SetActive(true);
		notiBtn.SetActive(true);
		redeemBtn.SetActive(true);
		
		// The adventure button stays hidden while the player is on map 1 at stage 4 or lower.
		// Example: map 1, stage 3 hides it; map 2 shows it.
		if(controller.userMap==1 && controller.userStage <= 4)
			advBtn.SetActive(false);
		else
			advBtn.SetActive(true);
		
		ClientManagement cm = ClientManagement.GetInstance();
		// Success and failure both go to UpdateLuckySpin, which reads IsOpenLuckySpin from
		// whatever JSON arrives.
		cm.RequestRetry("GetOpenLuckySpin", null, null, UpdateLuckySpin, UpdateLuckySpin);
		
		GameObject bgm = GameObject.Find("BGMgg_bgm_main_menu_01");
		// The main menu music starts only if its object isn't already in the scene, so it doesn't
		// play twice.
		if (bgm == null) {
			SoundManagement sm = SoundManagement.GetInstance();
			sm.StartBGM("GG_BGM_Main_menu_01", true, 1.0f);
		}
	}
	
	private void UpdateLuckySpin(JSONObject json)
	{
		if(json["IsOpenLuckySpin"].b)
		{
			spinBtn.SetActive(true);
		}
		else
		{
			spinBtn.SetActive(false);
		}
	}
}

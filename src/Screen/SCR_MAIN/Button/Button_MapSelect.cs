/*
 * A map selection button on the world map that opens a land and shows the player's progress on it.
 * A click loads the land's background and prefab, records the land on MapButton, updates the
 * controller's stage data, and hides the world map's Land object. ShowStar, ShowFlag and ShowNew
 * are called from outside to set the star count, cleared flag and new marker. OnClickClone repeats
 * the land loading for any map number and also shows the menu buttons again.
 */
using UnityEngine;

public class Button_MapSelect : MonoBehaviour {
	public GameObject land;
	public GameObject notiBtn;
	public GameObject redeemBtn;
	public GameObject adsBtn;
	public GameObject mapBG;
	public GameObject advBtn;
	public int map;
	public UILabel label;
	public Transform perfect;
	public Transform flag;
	public Transform textnew;
	private int _numstar = 0;
	/// <summary>
	/// The default 21 stars per map is the target ShowStar compares against; callers may change it
	/// through MaxStar.
	/// </summary>
	private int _maxStar = 21;
	
	public int MaxStar
	{
		get {return _maxStar;}
		set {_maxStar = value;}
	}
	public int Star
	{
		get { return _numstar;}
		set { _numstar = value;}
	}
	
	// Use this for initialization
	void Start () {
		land = GameObject.Find("Land");
		mapBG = GameObject.Find("MapBG");
		label = GetComponentInChildren<UILabel>();
		perfect = transform.FindChild("perfcet");
		flag = transform.FindChild("flag");
		textnew = transform.FindChild("new");
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private void OnClick()
	{
		// The rule tutorial opens on map 1 as long as no ruleTutorial key is stored; this method
		// never sets that key.
		if(!PlayerPrefs.HasKey("ruleTutorial")&& map == 1)
		{
			JSONObject json = new JSONObject();
			json.AddField("tutorial", "rule");
			ScreenManagement.GetInstance().PushPopupScreen("POP_TUTORIAL", json, true);
		}
		// Records that a map was picked and hides the pointing finger if it is present.
		PlayerPrefs.SetInt("mapPointer", 1);
		if(GameObject.Find("SCR_MAINMENU/Anchor/Finger") != null)
			GameObject.Find("SCR_MAINMENU/Anchor/Finger").SetActive(false);
		UITexture uiTexture = mapBG.GetComponent<UITexture>();
		uiTexture.mainTexture = Resources.Load<Texture>("Stage/GG_UI_LAND"+map.ToString("D2"));
		// Map 2 loads Stage/GG_UI_LAND02 and Land/Land02, and the new object is renamed Land02.
		GameObject land = Instantiate(Resources.Load<GameObject>("Land/Land"+map.ToString("D2"))) as GameObject;
		land.name = "Land"+map.ToString("D2");
		land.transform.parent = GameObject.Find("Anchor").transform;
		land.transform.position = Vector3.zero;
		land.transform.localScale = Vector3.one;
		// Lets Button_Map destroy this land when the player returns to the world map.
		Button_Map btn = GameObject.Find("MapButton").GetComponent<Button_Map>();
		btn.lastLand = land;
		GameObject scr_mainmenu = GameObject.Find("SCR_MAINMENU");
		Controller_MainMenu controller = scr_mainmenu.GetComponent<Controller_MainMenu>();
		controller.updateStageJson(map);
		
		// The new land is named with its two-digit number, so Find("Land") still returns the world
		// map's own Land object, which is then hidden.
		this.land = GameObject.Find("Land");
		this.land.SetActive(false);
	}
	
	/// <summary>
	/// Writes the label as count/max, red below 11 stars and green from 11 up, and shows the
	/// perfect marker once the count reaches MaxStar. Example: 10 gives a red "10/21", and 21 gives
	/// a green "21/21" with perfect.
	/// </summary>
	public void ShowStar(int nStar)
	{
		Star = nStar;
		label.text = string.Format("{0}/{1}", Star, MaxStar);
		if(Star < 11)
			label.color = Color.red;
		else
			label.color = Color.green;
			
		if(perfect!=null)
		{
			if(Star >= MaxStar)
				perfect.gameObject.SetActive(true);
			else
				perfect.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Flags every map below the player's current one. Example: usermap 3 flags maps 1 and 2 but
	/// not map 3.
	/// </summary>
	public void ShowFlag(int usermap)
	{
		if(map<usermap)
			flag.gameObject.SetActive(true);
		else
			flag.gameObject.SetActive(false);
	}
	
	public void ShowNew(bool bShow)
	{
		textnew.gameObject.SetActive(bShow);
	}
	
	/// <summary>
	/// Loads a land like OnClick for an arbitrary map, without the tutorial or pointer steps. It
	/// looks up the menu buttons by name and activates only those that are found.
	/// </summary>
	public void OnClickClone(int cloneMap)
	{
		adsBtn = GameObject.Find("Ads");
		notiBtn = GameObject.Find("NotiButton");
		redeemBtn = GameObject.Find("RedeemButton");
		// Taken before the new land exists, so this is the world map's Land object that gets
		// hidden below.
		this.land = GameObject.Find("Land");
		mapBG = GameObject.Find("MapBG");
		advBtn = GameObject.Find("AdvButton");
		
		UITexture uiTexture = mapBG.GetComponent<UITexture>();
		uiTexture.mainTexture = Resources.Load<Texture>("Stage/GG_UI_LAND"+cloneMap.ToString("D2"));
		GameObject land = Instantiate(Resources.Load<GameObject>("Land/Land"+cloneMap.ToString("D2"))) as GameObject;
		land.name = "Land"+cloneMap.ToString("D2");
		land.transform.parent = GameObject.Find("Anchor").transform;
		land.transform.position = Vector3.zero;
		land.transform.localScale = Vector3.one;
		Button_Map btn = GameObject.Find("MapButton").GetComponent<Button_Map>();
		btn.lastLand = land;
		GameObject scr_mainmenu = GameObject.Find("SCR_MAINMENU");
		Controller_MainMenu controller = scr_mainmenu.GetComponent<Controller_MainMenu>();
		controller.updateStageJson(cloneMap);

		this.land.SetActive(false);
		if(notiBtn!=null)
			notiBtn.SetActive(true);
		if(redeemBtn!=null)
			redeemBtn.SetActive(true);
		if(adsBtn!=null)
			adsBtn.SetActive(true);
		if(advBtn!=null)
			advBtn.SetActive(true);
	}
}

/*
 * Switches directly from one land to another. Start keeps the button active only if the player's
 * map has reached this map. A click shows a loading popup and swaps in this map's background and
 * land prefab. It records the land on MapButton for Button_Map to destroy, and requests star data
 * for the controller. Finally it destroys the button's grandparent.
 */
using UnityEngine;

public class Button_MapChange : MonoBehaviour {
	public GameObject mapBG;
	public Controller_MainMenu controller;
	public int map;
	
	// Use this for initialization
	void Start () {
		mapBG = GameObject.Find("MapBG");
		controller = GameObject.Find("SCR_MAINMENU").GetComponent<Controller_MainMenu>();
		// The controller is given map-1 here, while Button_MapSelect passes map unchanged.
		controller.updateStageJson(map-1);
		if(controller.userMap >= map)
		{
			gameObject.SetActive(true);
		}
		else
			gameObject.SetActive(false);
	}
	
	void OnClick()
	{
		GameObject pop_loading = Instantiate(Resources.Load<GameObject>("Screens/POP_LOADING")) as GameObject;
		pop_loading.transform.parent = GameObject.Find("Camera").transform;
		pop_loading.transform.localScale = Vector3.one;
		UITexture uiTexture = mapBG.GetComponent<UITexture>();
		// D2 pads the number to two digits, so map 3 loads Stage/GG_UI_LAND03 and Land/Land03.
		uiTexture.mainTexture = Resources.Load<Texture>("Stage/GG_UI_LAND"+map.ToString("D2"));
		GameObject land = Instantiate(Resources.Load<GameObject>("Land/Land"+map.ToString("D2"))) as GameObject;
		land.name = "Land"+map.ToString("D2");
		land.transform.parent = GameObject.Find("Anchor").transform;
		land.transform.position = Vector3.zero;
		land.transform.localScale = Vector3.one;
		Button_Map btn = GameObject.Find("MapButton").GetComponent<Button_Map>();
		btn.lastLand = land;
		controller.selectedMap = map;
		// selectedMap and refresh are set before GetStarStage so the controller's star update
		// applies to this map.
		controller.refresh = true;
		ClientManagement.GetInstance().RequestRetry("GetStarStage", null, null, controller.updateStarStage, controller.updateStarStage);
		Destroy(this.transform.parent.parent.gameObject);
	}
}

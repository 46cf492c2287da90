/*
 * A stage button on the main menu map. Start builds a JSON of this button's map and stage and
 * finds the menu controllers. Update waits until the adventure controller reports the player's
 * stage, then hides this button's star on map 0 if the stage is not yet reached. A click sends a
 * CheckStamina request with the stage JSON. On success the stage rule popup opens, plus a story
 * popup chosen by language for certain stages.
 */
using UnityEngine;
using System.Xml.Serialization;

public class Button_MainMenuStage : MonoBehaviour {
	public int map;
	public int stage;
	private int userStage;
	private ScreenManagement sc;
	private Controller_MainMenu_Adv mainMenu;
	/// <summary>
	/// Filled once in Start and reused as the CheckStamina payload and the stage rule popup data.
	/// </summary>
	private JSONObject stageJson = new JSONObject();
	
	// Use this for initialization
	void Start () {
		sc = GameObject.Find("_Interface").GetComponent(typeof(ScreenManagement)) as ScreenManagement;
		stageJson.AddField("map", map);
		stageJson.AddField("stage", stage);
		mainMenu = GameObject.FindObjectOfType<Controller_MainMenu_Adv>();
	}
	
	// Update is called once per frame
	void Update () {
		if(mainMenu != null)
		{
			// advStage stays 0 until the controller has its data, so this check repeats each frame
			// until then. Clearing mainMenu afterwards makes it run only once. Example: advStage 3
			// and stage 5 on map 0 hides star00.
			if(mainMenu.advStage != 0)
			{
				userStage = mainMenu.advStage;
				if(stage > userStage)
				{
					if(map == 0)
						transform.FindChild("star00").gameObject.SetActive(false);
				}
				mainMenu = null;
			}
		}
	}
	
	private void OnClick()
	{
		// sc is set in Start; without it no popup could be shown, so the click is ignored.
		if(sc == null) return;
		ClientManagement cm = GameObject.Find("_Client").GetComponent(typeof(ClientManagement)) as ClientManagement;
		// Success goes to checkStaminaCallback; a failed request goes to failedStaminaCallback,
		// which does nothing.
		cm.Request("CheckStamina", null, stageJson, checkStaminaCallback, failedStaminaCallback);	
	}
		
	private void checkStaminaCallback(JSONObject json)
	{
		
		// A "stamina error" status shows an error popup with the server's status and message,
		// closed by popping it. Any other reply counts as success.
		if(json.HasField("status") && json["status"].str == "stamina error")
		{
			GameObject popup = sc.PushPopupScreen("POP_ERROR", null, true);
			Controller_Error error = popup.GetComponent(typeof(Controller_Error)) as Controller_Error;
			error.UpdateDialog(json["status"].str, json["message"].str, delegate() {
				sc.PopPopupScreen();
			});
		}
		else
		{
			#region story
			// In every language branch the stage rule popup is pushed first and the story is
			// instantiated on top of it. Stories play only on stage 1 of maps 0 to 7, or on stage
			// 4 of map 1. Example: map 1, stage 4 in English loads
			// Screens/Story_EN/POP_STORY_01_EN.
			if(ClientManagement.language == Language_Const.Language.Thai)
			{
				sc.PushPopupScreen("POP_STAGERULE", stageJson, true);
				if(stage==1 && map==0)
				{
					// The map 0 adventure story uses the same prefab in all languages.
					InstantiateStory("Screens/Story/Adventure/POP_STORY_01_ADV");
				}
				else if(stage==1 && map==1)
					InstantiateStory("Screens/Story/POP_STORY_00");
				else if(stage==4 && map==1)
					InstantiateStory("Screens/Story/POP_STORY_01");
				else if(stage==1 && map==2)
					InstantiateStory("Screens/Story/POP_STORY_02");
				else if(stage==1 && map==3)
					InstantiateStory("Screens/Story/POP_STORY_03");
				else if(stage==1 && map==4)
					InstantiateStory("Screens/Story/POP_STORY_04");
				else if(stage==1 && map==5)
					InstantiateStory("Screens/Story/POP_STORY_05");
				else if(stage==1 && map==6)
					InstantiateStory("Screens/Story/POP_STORY_06");
				else if(stage==1 && map==7)
					InstantiateStory("Screens/Story/POP_STORY_07");
			}
			else if(ClientManagement.language == Language_Const.Language.Myanmar)
			{
				// Myanmar uses the Story_MY folder with the _MY suffix.
				sc.PushPopupScreen("POP_STAGERULE", stageJson, true);
				//adventure
				if(stage==1 && map==0)
					InstantiateStory("Screens/Story/Adventure/POP_STORY_01_ADV");
				//mainmenu
				else if(stage==1 && map==1)
					InstantiateStory("Screens/Story_MY/POP_STORY_00_MY");
				else if(stage==4 && map==1)
					InstantiateStory("Screens/Story_MY/POP_STORY_01_MY");
				else if(stage==1 && map==2)
					InstantiateStory("Screens/Story_MY/POP_STORY_02_MY");
				else if(stage==1 && map==3)
					InstantiateStory("Screens/Story_MY/POP_STORY_03_MY");
				else if(stage==1 && map==4)
					InstantiateStory("Screens/Story_MY/POP_STORY_04_MY");
				else if(stage==1 && map==5)
					InstantiateStory("Screens/Story_MY/POP_STORY_05_MY");
				else if(stage==1 && map==6)
					InstantiateStory("Screens/Story_MY/POP_STORY_06_MY");
				else if(stage==1 && map==7)
					InstantiateStory("Screens/Story_MY/POP_STORY_07_MY");
			}
			else
			{
				// Every language other than Thai and Myanmar falls through to the English stories.
				sc.PushPopupScreen("POP_STAGERULE", stageJson, true);
				if(stage==1 && map==0)
				{
					InstantiateStory("Screens/Story/Adventure/POP_STORY_01_ADV");
				}
				else if(stage==1 && map==1)
					InstantiateStory("Screens/Story_EN/POP_STORY_00_EN");
				else if(stage==4 && map==1)
					InstantiateStory("Screens/Story_EN/POP_STORY_01_EN");
				else if(stage==1 && map==2)
					InstantiateStory("Screens/Story_EN/POP_STORY_02_EN");
				else if(stage==1 && map==3)
					InstantiateStory("Screens/Story_EN/POP_STORY_03_EN");
				else if(stage==1 && map==4)
					InstantiateStory("Screens/Story_EN/POP_STORY_04_EN");
				else if(stage==1 && map==5)
					InstantiateStory("Screens/Story_EN/POP_STORY_05_EN");
				else if(stage==1 && map==6)
					InstantiateStory("Screens/Story_EN/POP_STORY_06_EN");
				else if(stage==1 && map==7)
					InstantiateStory("Screens/Story_EN/POP_STORY_07_EN");
			}
			#endregion
		}
	}
	
	/// <summary>
	/// Loads the prefab from Resources by path and parents it under the object named Camera. It is
	/// parented before being placed at the local origin and given the camera's local scale, so both
	/// values are relative to the camera.
	/// </summary>
	private void InstantiateStory(string popStory)
	{
		Object obj	= Resources.Load(popStory);
		var prefab	= (GameObject)Instantiate(obj);
		prefab.transform.parent = GameObject.Find("Camera").transform;
		prefab.transform.localPosition = Vector3.zero;
		prefab.transform.localScale = GameObject.Find("Camera").transform.localScale;
	}
	
	private void failedStaminaCallback(JSONObject json)
	{
		
	}
	
}

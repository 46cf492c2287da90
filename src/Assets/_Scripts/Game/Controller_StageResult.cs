/*
 * Shows the end-of-stage result screen. Active copies the result JSON into fields, fills the
 * labels and stars, and asks the server for the user's opened map; when that reply arrives,
 * CheckSuccess decides whether the next button gets NextStage. FixedUpdate counts the shown score
 * up toward finalScore and keeps restarting IconCoroutine so the stage conditions cycle. OnClose,
 * Replay and NextStage each pop the music and switch to the normal menu, or to the adventure menu
 * when map is 0. They then open follow-up popups based on flags in the stored JSON.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SelrenexMENU;

public class Controller_StageResult : Controller
{
    /// <summary>
    /// Highest map number. NextStage never rolls over past it, and CheckSuccess withholds the next
    /// button at stage 7 of this map.
    /// </summary>
    public const int mapLimit = 7;

    public UILabel coinLabel;
    public UILabel bonusPercent;
    public UILabel bonusCoinLabel;
    public UILabel finalScoreLabel;

    public Button_Delegate playButton;
    public Button_Delegate nextButton;

    public UISprite nextBtnSprite;
    public UIProgressBar missionProgress;


	public Controller_MainMenu controller = new Controller_MainMenu();
    /// <summary>
    /// Assigned only by the first Active call, so later calls keep using the first result object.
    /// OnClose, Replay, NextStage and IconCoroutine all read this stored object as well.
    /// </summary>
    private JSONObject json;

    /// <summary>
    /// A map of 0 marks the adventure flow, which uses SCR_MAINMENUADV. mapOpened is filled in
    /// later by the GetUser reply in Active.
    /// </summary>
    public int coin, bonusCoin, score, star, map, mapOpened;
    public int stage;
    public float bonus;
    public float displayScore = 0;
    public int finalScore;
    public bool bSuccess;

	/// <summary>
	/// Each FixedUpdate step adds 4% of the remaining gap, but never less than increaseMin. For
	/// example, with finalScore 1000 the first step goes from 0 to 40; once the gap drops below 25,
	/// the score rises by 1 per step.
	/// </summary>
	private float increaseRate = 0.04f;
	private float increaseMin = 1f;

	public GameObject iconCondition;
	public GameObject textCondition;
	public int iconCount;
	public GameObject[] conMarbles = new GameObject[3];
	public string[] conKeys = new string[10];
	public string[] conValue = new string[10];
	/// <summary>
	/// While true, the next FixedUpdate starts a new IconCoroutine pass. The coroutine sets it back
	/// to true when it ends, so the condition icons loop for as long as the screen runs.
	/// </summary>
	public bool iconCo = true;

	/// <summary>
	/// True when PlayerPrefs holds "EnterAdv". When it is false, leaving map 1 stage 4 goes
	/// straight to the main menu and skips every later step of the exit methods.
	/// </summary>
	public bool IsEnteredAdv;

	public GameObject land;
	public GameObject mapBG;

	public override string GetBGM()
    {
        return "GG_BGM_Stage_item_shop_01";
    }

    public override void Active(JSONObject inputJson)
    {
        // Only the first input is kept. inputJson is ignored on any later activation.
        if (json == null) json = inputJson;

        // The gift popup, like every popup here, is parented under the "Camera" object and takes
        // that camera's local scale.
        if(json["IsShowEffect"].b)
        {
            UnityEngine.Object prefab = UnityEngine.Resources.Load("Screens/POP_GIFT");
			GameObject obj = (GameObject)Instantiate(prefab);
            obj.transform.parent = GameObject.Find("Camera").transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = GameObject.Find("Camera").transform.localScale;
        }
		IsEnteredAdv = PlayerPrefs.HasKey ("EnterAdv");

		// All three marbles stay hidden until IconCoroutine shows them for a "color" condition.
		conMarbles [0].SetActive (false);
		conMarbles [1].SetActive (false);
		conMarbles [2].SetActive (false);

		// The arrays are replaced with the stage's own arrays, so the ten-slot arrays created at
		// declaration are discarded.
		conKeys = Gameplay_Stage.GetInstance().conKeys;
		conValue = Gameplay_Stage.GetInstance ().conValue;
		iconCount = Gameplay_Stage.GetInstance().iconCount;
        
        coin = Convert.ToInt32(json["coinReceived"].n);
        score = Convert.ToInt32(json["score"].n);
        star = Convert.ToInt32(json["star"].n);
        map = Convert.ToInt32(json["map"].n);
        stage = Convert.ToInt32(json["stage"].n);

        displayScore = 0f;
        bonus = json["bonus"].n;
        bonusCoin = (int)json["coinBonus"].n;
        finalScore = Convert.ToInt32(json["finalScore"].n);
        bSuccess = json["success"].n > 0;
        // A successful adventure run (map 0) always shows three stars, whatever star count the
        // JSON holds.
        if (map == 0 && bSuccess)
        {
            star = 3;
        }

        SetLabels();

        SetStars();

        // Only the play button is wired here. The next button's action is assigned only in
        // CheckSuccess.
        playButton.action = Replay;

        ClientManagement cm = ClientManagement.GetInstance();
        // CheckSuccess runs only after GetUser replies, so the next button stays in its prior
        // state until mapOpened is known.
        cm.Request("GetUser", null, null, (resultJson) =>
        {
            mapOpened = (int)resultJson["map"].n;
            CheckSuccess();
        } , null);
    }

    public override void Inactive()
    {

    }

	private void FixedUpdate()
	{
		if (iconCo) 
		{
			iconCo = false;
			StartCoroutine (IconCoroutine ());
		
		}
		
		// Math.Min clamps the last step so displayScore ends exactly at finalScore. The mission
		// bar fills in step with the score only on success. If finalScore is 0 or less, this block
		// never runs.
		if (displayScore < finalScore)
		{
			float offset = finalScore - displayScore;
			displayScore = Math.Min(finalScore, displayScore + Math.Max(increaseMin, offset * increaseRate));
			finalScoreLabel.text = Convert.ToInt32( displayScore).ToString();
            if (bSuccess) missionProgress.value = displayScore / finalScore;
		}
	}

    private void SetLabels()
    {
        coinLabel.text = coin.ToString();
        // A bonus of 0.25 becomes "[25%]", since "N0" rounds to no decimals.
        bonusPercent.text = "[" + (bonus * 100).ToString("N0") + "%]";
        // The bonus coin label gets a fixed text, and only when bonusCoin is non-zero; otherwise
        // it keeps whatever it already shows.
        if (bonusCoin != 0) bonusCoinLabel.text = "[50%]";
        finalScoreLabel.text = displayScore.ToString();
        missionProgress.value = 0f;
    }

    private void SetStars()
    {
        // Stars are looked up by name. Any count other than 1, 2 or 3 takes the default branch and
        // hides all three.
        GameObject star01 = GameObject.Find("starResult01");
        GameObject star02 = GameObject.Find("starResult02");
        GameObject star03 = GameObject.Find("starResult03");
        switch (star)
        {
            default:
                star01.SetActive(false);
                star02.SetActive(false);
                star03.SetActive(false);
                break;
            case 1:
                star02.SetActive(false);
                star03.SetActive(false);
                break;
            case 2:
                star03.SetActive(false);
                break;
            case 3:
                break;
        }
		// The "COMPLETE" object is hidden only for a zero-star result.
		if(star == 0 && GameObject.Find("COMPLETE")!=null)
        	GameObject.Find("COMPLETE").SetActive(false);
        
    }

    public void OnClose()
    {   
		SoundManagement sm = SoundManagement.GetInstance();
		sm.PopBGM ();
        ScreenManagement sc = ScreenManagement.GetInstance();

		// This early return also skips DisableButtons and both bonus popups below.
		if (map == 1 && stage == 4 && !IsEnteredAdv) 
		{
			sc.ChangeScreen ("SCR_MAINMENU", null);
			return;
		}

        if (map != 0)
        {
            sc.ChangeScreen("SCR_MAINMENU", null);
            // GameObject.Find only returns active objects, so these lookups depend on the new
            // screen being active right after ChangeScreen.
            GameObject.Find("SCR_MAINMENU").GetComponent<Controller_MainMenu>().fromResult = true;
			GameObject.Find("SCR_MAINMENU").GetComponent<Controller_MainMenu>().map = map;
			GameObject.Find("SCR_MAINMENU").GetComponent<Controller_MainMenu>().selectedMap = map;
        }
        else
        {
			sc.ChangeScreen("SCR_MAINMENUADV", null);
			GameObject.Find("SCR_MAINMENUADV").GetComponent<Controller_MainMenu_Adv>().fromResult = true;
			GameObject.Find("SCR_MAINMENUADV").GetComponent<Controller_MainMenu_Adv>().map = 0;
			GameObject.Find("SCR_MAINMENUADV").GetComponent<Controller_MainMenu_Adv>().selectedMap = 0;

        }
        sc.DisableButtons();
        // Adds "FreeSpin" to the nested bonus-stage result and passes that object to the spin
        // popup's Active.
        if (json.HasField("IsSpinBonusStage") && json["IsSpinBonusStage"].b)
        {
            JSONObject bsResultJson = json["BonusStageResult"];
            bsResultJson.AddField("FreeSpin", true);

            UnityEngine.Object prefab = UnityEngine.Resources.Load("Screens/POP_SPINFREE");
			GameObject obj = (GameObject)Instantiate(prefab);
            obj.transform.parent = GameObject.Find("Camera").transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = GameObject.Find("Camera").transform.localScale;
            obj.GetComponent<Controller>().Active(bsResultJson);

        }
        if(json.HasField("IsShowPerfectStar") && json["IsShowPerfectStar"].b)
        {
            UnityEngine.Object prefab = UnityEngine.Resources.Load("Screens/POP_PERFECT");
			GameObject obj = (GameObject)Instantiate(prefab);
            obj.transform.parent = GameObject.Find("Camera").transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = GameObject.Find("Camera").transform.localScale;

            // The perfect-star popup shows the diamonds received, read from the stored result.
            obj.GetComponent<Controller_Perfect>().SetDiamondLabel((int)json["diamondReceived"].n);
        }
    }

    /// <summary>
    /// Behaves like OnClose but does not set selectedMap. If stamina allows, it then pushes the
    /// in-game shop popup for the same map and stage.
    /// </summary>
    private void Replay()
    {
		SoundManagement sm = SoundManagement.GetInstance();
		sm.PopBGM ();
        ScreenManagement sc = ScreenManagement.GetInstance();

		if (map == 1 && stage == 4 && !IsEnteredAdv) 
		{
			sc.ChangeScreen ("SCR_MAINMENU", null);
			return;
		}

        if (map != 0)
        {
            sc.ChangeScreen("SCR_MAINMENU", null);
            GameObject.Find("SCR_MAINMENU").GetComponent<Controller_MainMenu>().fromResult = true;
            GameObject.Find("SCR_MAINMENU").GetComponent<Controller_MainMenu>().map = map;
        }
        else
        {
            sc.ChangeScreen("SCR_MAINMENUADV", null);
            GameObject.Find("SCR_MAINMENUADV").GetComponent<Controller_MainMenu_Adv>().fromResult = true;
            GameObject.Find("SCR_MAINMENUADV").GetComponent<Controller_MainMenu_Adv>().map = 0;
        }

        bool isEnoughStamina = false;
        bool isEnoughStaminaAdv = false;
        // Stamina counts as enough when the menu's stamina label does not start with "0". So
        // "5/10" passes and "0/10" fails. An empty label would make Substring throw.
        if (sc.screen.GetComponent<Controller_MainMenu>() != null)
        {
            isEnoughStamina = !sc.screen.GetComponent<Controller_MainMenu>().staminaLabel.text.Substring(0, 1).Equals("0", StringComparison.Ordinal);
        }
        else
        {
            isEnoughStaminaAdv = !sc.screen.GetComponent<Controller_MainMenu_Adv>().staminaLabel.text.Substring(0, 1).Equals("0", StringComparison.Ordinal);
        }
        if (isEnoughStamina || isEnoughStaminaAdv)
        {
            JSONObject infoJSON = new JSONObject();
            infoJSON.AddField("map", Convert.ToInt32(json["map"].n));
            infoJSON.AddField("stage", Convert.ToInt32(json["stage"].n));
            sc.PushPopupScreen("POP_SHOP_INGAME", infoJSON, true);
            sc.DisableButtons();
        }
        if (json.HasField("IsSpinBonusStage") && json["IsSpinBonusStage"].b)
        {
            JSONObject bsResultJson = json["BonusStageResult"];
            bsResultJson.AddField("FreeSpin", true);

            UnityEngine.Object prefab = UnityEngine.Resources.Load("Screens/POP_SPINFREE");
			GameObject obj = (GameObject)Instantiate(prefab);
            obj.transform.parent = GameObject.Find("Camera").transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = GameObject.Find("Camera").transform.localScale;
            obj.GetComponent<Controller>().Active(bsResultJson);

        }
        if (json.HasField("IsShowPerfectStar") && json["IsShowPerfectStar"].b)
        {
            UnityEngine.Object prefab = UnityEngine.Resources.Load("Screens/POP_PERFECT");
			GameObject obj = (GameObject)Instantiate(prefab);
            obj.transform.parent = GameObject.Find("Camera").transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = GameObject.Find("Camera").transform.localScale;

            obj.GetComponent<Controller_Perfect>().SetDiamondLabel((int)json["diamondReceived"].n);
        }
    }

    /// <summary>
    /// Behaves like the other exits but moves map and stage on to the next stage first. If stamina
    /// allows, it opens the stage rule popup for that stage and any story popup tied to it.
    /// </summary>
    private void NextStage()
    {
		SoundManagement sm = SoundManagement.GetInstance();
		sm.PopBGM ();
        ScreenManagement sc = ScreenManagement.GetInstance();

		if (map == 1 && stage == 4 && !IsEnteredAdv) 
		{
			sc.ChangeScreen ("SCR_MAINMENU", null);
			return;
		}

        if (map != 0)
        {
            sc.ChangeScreen("SCR_MAINMENU", null);
            GameObject.Find("SCR_MAINMENU").GetComponent<Controller_MainMenu>().fromResult = true;
            // Moving past stage 7 opens the next map: map 2 stage 7 becomes map 3 stage 1. On
            // mapLimit the stage just increments, but CheckSuccess never assigns NextStage at
            // stage 7 there.
            if (stage == 7 && map != mapLimit)
            {
                map += 1;
                stage = 1;
            }
            else
            {
                stage++;
            }
            GameObject.Find("SCR_MAINMENU").GetComponent<Controller_MainMenu>().map = map;
        }
        else
        {
            sc.ChangeScreen("SCR_MAINMENUADV", null);
            GameObject.Find("SCR_MAINMENUADV").GetComponent<Controller_MainMenu_Adv>().fromResult = true;
			
			// Adventure stages just increment, with no upper bound in this code.
			stage++;
			
			GameObject.Find("SCR_MAINMENUADV").GetComponent<Controller_MainMenu_Adv>().map = 0;
        }
        bool isEnoughStamina = false;
        bool isEnoughStaminaAdv = false;
        if (sc.screen.GetComponent<Controller_MainMenu>() != null)
        {
            isEnoughStamina = !sc.screen.GetComponent<Controller_MainMenu>().staminaLabel.text.Substring(0, 1).Equals("0", StringComparison.Ordinal);
        }
        else
        {
            isEnoughStaminaAdv = !sc.screen.GetComponent<Controller_MainMenu_Adv>().staminaLabel.text.Substring(0, 1).Equals("0", StringComparison.Ordinal);
        }
        if (isEnoughStamina || isEnoughStaminaAdv)
        {
            JSONObject infoJSON = new JSONObject();
					// These are the already advanced map and stage, unlike Replay, which re-reads
					// them from the JSON.
					infoJSON.AddField("map", map); 
					infoJSON.AddField("stage", stage);
					sc.PushPopupScreen("POP_STAGERULE", infoJSON, true);
					sc.DisableButtons ();
					
					// Story popups open on map 1 stages 1 and 4 and on stage 1 of maps 2 to 7. The
					// prefab folder is chosen by language: Thai, Myanmar, and English for any
					// other language.
					if(ClientManagement.language == Language_Const.Language.Thai)
					{
						if(stage==1&&map==1)
						{
							InstantiateStory("Screens/Story/POP_STORY_00");
						}
						else if(stage==4&&map==1)
						{
							InstantiateStory("Screens/Story/POP_STORY_01");
						}
						else if(stage==1&&map==2)
						{
							InstantiateStory("Screens/Story/POP_STORY_02");
						}

						else if(stage==1&&map==3)
						{
							InstantiateStory("Screens/Story/POP_STORY_03");
						}
						else if(stage==1&&map==4)
						{
							InstantiateStory("Screens/Story/POP_STORY_04");
						}
						else if(stage==1&&map==5)
						{
							InstantiateStory("Screens/Story/POP_STORY_05");
						}
						else if(stage==1&&map==6)
						{
							InstantiateStory("Screens/Story/POP_STORY_06");
						}
						else if(stage==1&&map==7)
						{
							InstantiateStory("Screens/Story/POP_STORY_07");
						}
					}
			else if (ClientManagement.language == Language_Const.Language.Myanmar) {
				if (stage == 1 && map == 1) {
					InstantiateStory ("Screens/Story_MY/POP_STORY_00_MY");
				} else if (stage == 4 && map == 1) {
					InstantiateStory ("Screens/Story_MY/POP_STORY_01_MY");
				} else if (stage == 1 && map == 2) {
					InstantiateStory ("Screens/Story_MY/POP_STORY_02_MY");
				} else if (stage == 1 && map == 3) {
					InstantiateStory ("Screens/Story_MY/POP_STORY_03_MY");
				} else if (stage == 1 && map == 4) {
					InstantiateStory ("Screens/Story_MY/POP_STORY_04_MY");
				} else if (stage == 1 && map == 5) {
					InstantiateStory ("Screens/Story_MY/POP_STORY_05_MY");
				} else if (stage == 1 && map == 6) {
					InstantiateStory ("Screens/Story_MY/POP_STORY_06_MY");
				} else if (stage == 1 && map == 7) {
					InstantiateStory ("Screens/Story_MY/POP_STORY_07_MY");
				}
			} else {
				if (stage == 1 && map == 1) {
					InstantiateStory ("Screens/Story_EN/POP_STORY_00_EN");
				} else if (stage == 4 && map == 1) {
					InstantiateStory ("Screens/Story_EN/POP_STORY_01_EN");
				} else if (stage == 1 && map == 2) {
					InstantiateStory ("Screens/Story_EN/POP_STORY_02_EN");
				} else if (stage == 1 && map == 3) {
					InstantiateStory ("Screens/Story_EN/POP_STORY_03_EN");
				} else if (stage == 1 && map == 4) {
					InstantiateStory ("Screens/Story_EN/POP_STORY_04_EN");
				} else if (stage == 1 && map == 5) {
					InstantiateStory ("Screens/Story_EN/POP_STORY_05_EN");
				} else if (stage == 1 && map == 6) {
					InstantiateStory ("Screens/Story_EN/POP_STORY_06_EN");
				} else if (stage == 1 && map == 7) {
					InstantiateStory ("Screens/Story_EN/POP_STORY_07_EN");
				}	
			}
        }
        if (json.HasField("IsSpinBonusStage") && json["IsSpinBonusStage"].b)
        {
            JSONObject bsResultJson = json["BonusStageResult"];
            bsResultJson.AddField("FreeSpin", true);

            UnityEngine.Object prefab = UnityEngine.Resources.Load("Screens/POP_SPINFREE");
			GameObject obj = (GameObject)Instantiate(prefab);
            obj.transform.parent = GameObject.Find("Camera").transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = GameObject.Find("Camera").transform.localScale;
            obj.GetComponent<Controller>().Active(bsResultJson);
        }
        if (json.HasField("IsShowPerfectStar") && json["IsShowPerfectStar"].b)
        {
            UnityEngine.Object prefab = UnityEngine.Resources.Load("Screens/POP_PERFECT");
			GameObject obj = (GameObject)Instantiate(prefab);
            obj.transform.parent = GameObject.Find("Camera").transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = GameObject.Find("Camera").transform.localScale;

            obj.GetComponent<Controller_Perfect>().SetDiamondLabel((int)json["diamondReceived"].n);
        }
    }
    /// <summary>
    /// Loads a prefab by its Resources path and attaches it under the camera at the camera's scale,
    /// like the other popups.
    /// </summary>
    private void InstantiateStory(string popStory)
    {
        UnityEngine.Object StoryPop = UnityEngine.Resources.Load(popStory);
		GameObject storyObj = (GameObject)Instantiate(StoryPop);
        storyObj.transform.parent = GameObject.Find("Camera").transform;
        storyObj.transform.localPosition = Vector3.zero;
        storyObj.transform.localScale = GameObject.Find("Camera").transform.localScale;
    }

	/// <summary>
	/// Shows each of the first iconCount conditions for 1.5 seconds, then sets iconCo so
	/// FixedUpdate starts another pass. With iconCount 0 it ends at once and restarts on every
	/// FixedUpdate.
	/// </summary>
	private IEnumerator IconCoroutine()
	{
		for(int i=0; i<iconCount; i++)
		{
			if(conKeys[i] == "color")
			{
				iconCondition.GetComponent<UISprite>().spriteName = ConditionIcon.GetSprite(conKeys[i]);
				// For a value of "red,blue", marbles 0 and 1 get the sprites GG_OBJ_CYS_RED and
				// GG_OBJ_CYS_BLUE. The condition text is cleared while marbles are shown.
				string[] colors = conValue[i].Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				for(int j=0; j<colors.Length; j++)
				{
					if(colors[j] != null &&conMarbles[j] != null)
					{
						conMarbles[j].GetComponent<UISprite>().spriteName = ("GG_OBJ_CYS_" + colors[j].ToString().ToUpper());
						conMarbles[j].SetActive(true);
						textCondition.GetComponent<UILabel>().text = string.Empty;
					}
				}
				yield return new WaitForSeconds(1.5f);
				// All three marbles are hidden again before the next condition shows.
				for(int j=0; j<3; j++)
					conMarbles[j].SetActive(false);
			}
			else
			{
				iconCondition.GetComponent<UISprite>().spriteName = ConditionIcon.GetSprite(conKeys[i]);
				textCondition.GetComponent<UILabel>().text = "X " + conValue[i];
                // On success the count text is replaced by "CLEAR" for every non-color condition.
                if (json["success"].n > 0)
                {
                    textCondition.GetComponent<UILabel>().text = "CLEAR";
                }

				yield return new WaitForSeconds(1.5f);
			}
		}

		iconCo = true;
	}

    /// <summary>
    /// Withholds the next button at stage 7 of the highest opened map or of mapLimit. For example,
    /// with mapOpened 3, map 3 stage 7 gets no next button, while map 2 stage 7 does if it earned
    /// at least one star.
    /// </summary>
    private void CheckSuccess()
    {
        if (map == mapOpened || map == mapLimit)
        {
            if (stage == 7) return;
        }

        if (star > 0)
        {
            // Once wired, the button also gets the active next sprite and a confirm sound. Without
            // a star it keeps its earlier state.
            nextButton.action = NextStage;
            nextBtnSprite.spriteName = "GG_UI_NEXT_BUTTON01";
            nextButton.GetComponent<UIPlaySound>().audioClip = Resources.Load<AudioClip>("Sounds/SFX/GG_SFX_Yes_Ok_01");
        }
    }
}

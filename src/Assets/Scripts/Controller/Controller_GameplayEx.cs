/*
 * Launches a stage built from a prefab chosen by StageFactory and hands play over to its
 * Gameplay_Stage. Active stores the stage JSON and requests the team list. Whether that request
 * succeeds or fails, Success calls StartGame, which reads the stage effects and map, creates
 * stage_object and activates its Gameplay_Stage with this controller attached, then passes the
 * team reply to Gameplay_Stage.GetInstance when one arrived. If the created object has no
 * Gameplay_Stage, a zero-score FinishStage is sent instead, and OnDestroy removes stage_object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/**
 * 
 * @desc Gameplay Extended Controller.
 **/

public class Controller_GameplayEx : Controller
{
    public GameObject marbleParent;
    public GameObject startAnimation;
    public GameObject endStage;
    public GameObject timer;
    public GameObject scoreBar;
    public GameObject coinBar;
    public GameObject marblePrefab;
    public GameObject monsterPrefab;
    public GameObject link;
    public GameObject comboBar;
    public GameObject textureBG;
    public GameObject timeup;
    public GameObject iconCondition;
    public GameObject textCondition;
    public GameObject[] conMarbles = new GameObject[3];
    public string[] conKeys = new string[10];
    public string[] conValue = new string[10];

    public  bool    iconCo = true;
    private int     maxCoin;
    private int     currentCoin;
    private JSONObject  stageJson;
    private int     maxChain = 0;
    private int     maxCombo = 0;
    private int     currentCombo = 0;

    public int iconCount = 0;
    public int map = 0;
    public int stage = 0;

    private List<GameObject>    marbleScene = new List<GameObject>();
    private Stack<GameObject>   marbleSelected = new Stack<GameObject>();
    private List<GameObject>    marblePossible = new List<GameObject>();
    private Stack<GameObject>   links = new Stack<GameObject>();

    public SoundManagement sc;

    private float range = 0.25f;
    private float timeDestroy = 0.05f;
    private int maxMarble = 30;
    private float bonus = 0.1f;

    private string spritePrefix = "GG_OBJ_GALTAVEL_";

    private Dictionary<string, float> colorProbability = new Dictionary<string, float>();
    private Dictionary<int, int> enemyCount = new Dictionary<int, int>();
    private Dictionary<int, int> enemyProbability = new Dictionary<int, int>();

    private Dictionary<int, int> powerUpCount = new Dictionary<int, int>();
    private Dictionary<int, int> powerUpProbability = new Dictionary<int, int>();

    private float maxComboInterval = 0.5f;              // The maximum time between combo kills.
    private float lastComboTime = -1f;                  // Track the time of the last combo kill.

    public GameObject stage_object = null;

    public Controller_GameplayEx()
    {

    }

    public override void Active(JSONObject inputJson)
    {
        if (inputJson == null)
            return;

        stageJson = inputJson;
		ClientManagement.GetInstance().Request("GetTeamList", null, null, Success, Failed);

        // map and stage keep values already set on the component and are only taken from the JSON
        // while still 0.
        if( map == 0 )
            map = (int)stageJson["map"].n;

        if( stage == 0 )
            stage = (int)stageJson["stage"].n;
    }

    public void Failed(JSONObject json)
    {
        // A failed team request still starts the stage, passing its reply on as if it had
        // succeeded.
        Success(json);
    }

    public void Success(JSONObject json)
    {
		// StartGame runs before SetTeam, so the stage is active before the team arrives.
		StartGame();
		if (json != null) {
			Gameplay_Stage stage = Gameplay_Stage.GetInstance();
			stage.SetTeam( json );
		}
	}
        

    private void StartGame()
    {
        // stage_object doubles as a started flag, so repeat calls do nothing once a stage exists.
        if (stage_object == null &&
            stageJson != null)
        {
            sc = SoundManagement.GetInstance();

            Gameplay_Stage stage = null;
            Gameplay_Constants.StageEffect effect = Gameplay_Constants.StageEffect.Stage_Effect_None;
			List<int> effect_list = new List<int>();
            List<int> value_list = new List<int>();
			if( stageJson.HasField( "effect" ) && !stageJson["effect"].IsNull )
			{
				// effect is a list of single-key objects such as [{"3":2},{"5":1}], giving effect
				// ids 3 and 5 with values 2 and 1 in parallel lists.
				foreach( JSONObject item in stageJson["effect"].list )
				{
					foreach( string key in item.keys )
					{
                        float value = item[key].n;
                        effect_list.Add(Convert.ToInt32(key));
                        value_list.Add(Convert.ToInt32(value));
                    }
				}
			}
			
			if( stageJson.HasField("debug_effect") )
            {
                // debug_effect adds an id with no matching value, so effect_list can be one longer
                // than value_list.
                effect_list.Add(Convert.ToInt32(stageJson["debug_effect"].n));
            }

            // This local map, defaulting to 1, is what StageFactory uses; it hides the map field.
            int map = 1;

            if (stageJson.HasField("map"))
		    {
			    map = Convert.ToInt32(stageJson["map"].n);
		    }

            stage_object = StageFactory.Create(map, effect_list, value_list);

            stage = stage_object.GetComponent<Gameplay_Stage>();
            if (stage != null)
            {
                stage.controller = this;
                stage.Active(stageJson);
            }
            else
            {
                // Without a Gameplay_Stage the stage ends straight away with every result set to
                // 0.
                EndStage();
                stage_object = null;
            }
        }
    }

    public override void Inactive()
    {
    }

    public void OnDestroy()
    {
        if (stage_object != null)
        {
            GameObject.Destroy(stage_object);
            stage_object = null;
        }
    }

    private void EndStage()
    {
        JSONObject t = new JSONObject();
        t.AddField("score", 0);
        t.AddField("finalScore", 0);
        t.AddField("coinReceived", 0);
        t.AddField("chain", 0);
        t.AddField("combo", 0);
        t.AddField("turn", 0);

        ClientManagement clientManage = GameObject.Find("_Client").GetComponent(typeof(ClientManagement)) as ClientManagement;
        // Both callbacks merge the stage data and bonus into the reply and show the end-stage
        // panel.
        clientManage.RequestRetry("FinishStage", null, t, (json) =>
        {
            json.Merge(stageJson);
            json.AddField("bonus", bonus);
            this.endStage.GetComponent<Gameplay_EndStage>().EndStage(json);
        }, (json) =>
        {
            json.Merge(stageJson);
            json.AddField("bonus", bonus);
            this.endStage.GetComponent<Gameplay_EndStage>().EndStage(json);
        });
    }
}

/*
 * Runs one play session of a marble-chaining stage. Active reads the stage JSON and takes the UI
 * parts from the controller. It feeds colour, item, enemy and coin odds into MarbleManagement,
 * builds the end-stage conditions, then sets STATE_INITSTAGE. The stage then passes through init
 * (music, loading popup removal, start animation), ready (effects, timer, first marble drop) and
 * play. During play, each frame mouse input builds or trims a chain, marbles and stage effects
 * update, and end conditions are polled. On end, a result JSON goes to ClientManagement, and its
 * reply reaches the end-stage screen after the time-up banner.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TelleTiaDigitalSocket;

/// <summary>
/// Most gameplay entry points are virtual so a derived stage can change input, destruction and end
/// checks. The controller name SCR_GAMEPLAYADV switches turn and combo handling inside Active.
/// Moving between phases is done by assigning currentState. The methods named
/// STATE_&lt;name&gt;_EnterState and STATE_&lt;name&gt;_Update hold each phase's work.
/// </summary>
public class Gameplay_Stage : StateMachineBase
{
	// Depenency Injection
	//--- Controller ---//
	public Controller_GameplayEx controller;

	//--- ScreenManagement ---//
	public ScreenManagement screenManagement;

	//---- Sound Ctrl ----//
	public SoundManagement sc;

	// Parent of All marble in this state
	public GameObject marbleParent;
	protected float range = 0.25f;
	protected float timeDestroy = 0.05f;
	/// <summary>
	/// Cap on marbles on the board. DropMarble refuses any drop that would push Currentmarble past
	/// it, and STATE_READY drops exactly this many to fill the board at the start.
	/// </summary>
	protected int maxMarble = 45;

	//Prop
	public Gameplay_EndStage endStage;
	public Gameplay_Timer timer;
	public Gameplay_Score scoreBar;
	public Gameplay_Coin coinBar;
	public Gameplay_Combo comboBar;
	public GameObject background;

	// Helper
	public Gameplay_DestroyEffects destroyEffects;
	public Gameplay_LightEffects lightEffects;
	public ShakeObject shakeObject;
	public GameObject iconCondition;
	public GameObject textCondition;
	/// <summary>
	/// Replaced in Active by the controller's array. Active and IconCoroutine index entries 0 to 2,
	/// so the array needs at least three marbles.
	/// </summary>
	public GameObject[] conMarbles =  new GameObject[3] ;
	public string conShow;
	public int iconCount = 0;
	/// <summary>
	/// conKeys and conValue are parallel. Slots 0 to iconCount-1 hold the conditions shown in the
	/// HUD, in the order they appear in the stage JSON.
	/// </summary>
	public string[] conKeys = new string[10];
	public string[] conValue = new string[10];
	/// <summary>
	/// Filled by IconCoroutine from a turn or limitturn condition. STATE_PLAY_Update uses it for
	/// the remaining-turn label.
	/// </summary>
	public int maxTurn;

	// Marble Controller
	public MarbleManagement marbleManagement = new MarbleManagement();

	//For Listening Input
	public Vector2 LastClick = Vector2.zero;
	/// <summary>
	/// Both points are in world space. Each held frame, the segment from CurrentClick back to
	/// LastClick is linecast, so a fast drag still hits a marble it passed over between frames.
	/// </summary>
	public Vector2 CurrentClick = Vector2.zero;
	public bool bMouseDown = false;
	protected List<GameObject> marbleNearSelected = new List<GameObject>();
	/// <summary>
	/// Set once by BeforeEnd so the end sequence is started only once, even though IsEndStage stays
	/// true on later frames.
	/// </summary>
	public bool ended = false;

	//First Selected
	protected GameObject firstSelected;

	// Info
	protected JSONObject stageJson;

	// Score Prefix
	protected string spritePrefix = "GG_OBJ_CYS_";

	// EnemyList
	protected Dictionary<int, int> enemyCount = new Dictionary<int, int>();
	protected Dictionary<int, int> enemyProbability = new Dictionary<int, int>();

	// PowerUpList
	protected Dictionary<int, int> powerUpCount = new Dictionary<int, int>();
	protected Dictionary<int, int> powerUpProbability = new Dictionary<int, int>();

	// End stage condition
	public List<EndStage_Condition_Base> endstageCondition = new List<EndStage_Condition_Base>();

	/// Combo
	public int count=0;

	// combo time interval
	protected float maxComboInterval = 0.5f;	// Maximum interval in second
	protected float lastComboTime = -1;			// Record time of last combo in second

	//  Bonus & Coin
	public int coinBonus = 0;
	/// <summary>
	/// Fraction summed by AddScoreBouns. The end score is score * (1 + bonus); for example, bonuses
	/// of 0.1 and 0.2 turn 1000 into 1300.
	/// </summary>
	protected float bonus = 0;

	// Last Minute Effect
	protected int maxCoin;
	protected int currentCoin;
	/// <summary>
	/// Latch so the last-minute effect is spawned only once. ResetLastMinute clears it so the
	/// effect can be spawned again.
	/// </summary>
	protected bool bLastMinute = false;
	/// <summary>
	/// Holds the spawned last-minute effect so DestroyLastMinute can remove it at stage end or when
	/// this object is destroyed.
	/// </summary>
	protected GameObject lastMinute = null;

	// Background
	public string stageBGM = "GG_BGM_Gameplay_01";

	/// <summary>
	/// Resources path loaded as the background texture in Active.
	/// </summary>
	public string stageBackground = string.Empty;

	// State
	public string debgCurrentState = string.Empty;

	// for stage command
	public bool alreadyEnded;
	/// <summary>
	/// Makes SetTeam do its work only on its first call.
	/// </summary>
	public bool alreadyDisablePrincess = false;
	
	// singleton
	protected static Gameplay_Stage _instance=null;

	// Enable icon condition
	public bool iconCo = true;

	/// <summary>
	/// The pause popup is pushed only while this is null, so resuming twice does not stack popups.
	/// </summary>
	public GameObject popPause = null;

	/// <summary>
	/// Declared in the order a session runs: idle, init, ready, play, then end. Pause can be
	/// entered from play via Pause and left via Resume.
	/// </summary>
	public enum STAGE_STATE
	{
		STATE_IDLE = 0,
		STATE_INITSTAGE,
		STATE_READY,
		STATE_PLAY,
		STATE_PAUSE,
		STATE_ENDSTAGE
	}

	/// Effect
	public List<Stage_Effect_Base> stage_effect=new List<Stage_Effect_Base>();
	public List<string> debugeffect=new List<string>();

	// Time UP
	private bool timeUpShowed = true;

	/// <summary>
	/// Static slot shared by all code that calls GetInstance; the last stage to run Awake wins.
	/// </summary>
	public static void InitInstance(Gameplay_Stage currentStage)
	{
		_instance=currentStage;
	}

	/// <summary>
	/// Returns null until some stage's Awake has run.
	/// </summary>
	public static Gameplay_Stage GetInstance()
	{
		return _instance;
	}

	/// <summary>
	/// Registers in Awake, which Unity runs before any Start, so other components can find this
	/// stage from their Start.
	/// </summary>
	private void Awake()
	{
		InitInstance(this);
	}

	// Use this for initialization
	public void Start ()
	{
		// Start Bgm
		SoundManagement.GetInstance().StartBGM(stageBGM, true, 1f);
	}
	
	// Update is called once per frame
	public void FixedUpdate ()
	{
		// The state name is copied as text because OnApplicationPause compares it against
		// "STATE_PLAY".
		if(this.currentState!=null)
		{
			this.debgCurrentState = this.currentState.ToString();
		}
  		this.DoFixedUpdate();		
	}

	public virtual void InitialStage()
	{
		// A constant seed makes the UnityEngine.Random sequence repeat the same way after every
		// call.
		UnityEngine.Random.seed = 1;
	}

	/// <summary>
	/// Called every frame the left button is held during play, not only on the press.
	/// </summary>
	public virtual void OnMouseDown()
	{
		if (!this.bMouseDown)
		{
			// On the first held frame both points are the same, so the linecast below tests a
			// single point.
			this.bMouseDown = true;
			this.CurrentClick = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			this.LastClick = this.CurrentClick;
		}
		else
		{
			this.CurrentClick = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		}

		// Untagged colliders are ignored so only tagged objects take part in chaining.
		RaycastHit2D r = Physics2D.Linecast(this.CurrentClick, this.LastClick);
		if (r.collider == null || r.collider.gameObject.tag == "Untagged")
		{
			return;
		}

		Gameplay_Marble m=r.collider.gameObject.GetComponent<Gameplay_Marble>();
		if(m!=null && m.CanHit())
		{
			// With no chain yet the marble starts one. An unselected marble is appended unless
			// CheckLastMarble rejects it. A marble already in the chain goes to RevertBack instead
			// of being added twice.
			if (!this.marbleManagement.HasSelectedChain())
			{
				this.marbleManagement.NewChain(m);
			}
			else if (!this.marbleManagement.IsSelected(m.gameObject))
			{
				//SelectMonster Bug.
				if(m!=null && !this.marbleManagement.CheckLastMarble(m))
				{
					this.marbleManagement.AddToChain(m);
				}
			}
			else
			{
				this.marbleManagement.RevertBack(m);
			}
		}
		// Updated even on a miss so the next frame's segment starts where this one ended.
		LastClick = this.CurrentClick;
	}

	/// <summary>
	/// The chain length is stored in count before ResetMarbleState runs, and the reset runs whether
	/// or not the chain was destroyed.
	/// </summary>
	public virtual void OnMouseUp()
	{
		bMouseDown = false;
		count = this.marbleManagement.CountChain();

		if (this.marbleManagement.CanDestroy())
		{
			this.marbleManagement.DestroyChain();
		}
		this.marbleManagement.ResetMarbleState();
	}

	// Use for reset all marble's selected state
	public void ResetSelected()
	{
		this.marbleManagement.ResetMarbleState();
	}

	/// <summary>
	/// Reached from STATE_PLAY_Update whenever the gyro option is on and acceleration.z exceeds
	/// 0.8, so it repeats on every frame the device stays tilted. Each call also counts a turn.
	/// </summary>
	public void OnShake()
	{
		sc.StartSFX("GG_SFX_Stage_Crystal_01", false, 1);

		Shake(500);
		this.marbleManagement.ResetMarbleState();
		this.marbleManagement.CountTurn();
	}

	public void ShakeScreen(float fTime)
	{
		shakeObject.Shake(fTime);
	}

	/// <summary>
	/// Must run before the state machine leaves idle; it ends by setting STATE_INITSTAGE only after
	/// every part below is in place.
	/// </summary>
	public virtual void Active(JSONObject inputJson)
	{
		conMarbles = controller.conMarbles;
		// The three condition marbles start hidden; IconCoroutine shows them only for a colour
		// condition.
		conMarbles[0].SetActive(false);
		conMarbles[1].SetActive(false);
		conMarbles[2].SetActive(false);

		// Values set in the inspector are kept; the controller's objects are used only when these
		// are empty.
		if(iconCondition == null){
			iconCondition = controller.iconCondition;
		}
		if(textCondition == null)
		{
			textCondition = controller.textCondition;
		}
		screenManagement = ScreenManagement.GetInstance();
        // Buttons stay off until STATE_PLAY_EnterState turns them back on.
        screenManagement.DisableButtons();

		this.stageJson = inputJson;

		// Init Stage
		this.sc = this.controller.sc;
		this.marbleParent = this.controller.marbleParent;
		this.endStage = this.controller.endStage.GetComponent<Gameplay_EndStage>();
		this.timer = this.controller.timer.GetComponent<Gameplay_Timer>();
		this.scoreBar = this.controller.scoreBar.GetComponent<Gameplay_Score>();
		this.coinBar = this.controller.coinBar.GetComponent<Gameplay_Coin>();
		this.comboBar = this.controller.comboBar.GetComponent<Gameplay_Combo>();
		this.destroyEffects = this.controller.GetComponent<Gameplay_DestroyEffects>();
		this.lightEffects = this.controller.GetComponent<Gameplay_LightEffects>();
		this.shakeObject = this.controller.GetComponent<ShakeObject>();

		// Set Background
		this.controller.textureBG.GetComponent<UITexture>().mainTexture=Resources.Load(this.stageBackground) as Texture;

		// pass score
		this.scoreBar.passScore = System.Convert.ToInt32(inputJson["minScore"].n);

		// Timer
		this.timer.SetStageDuration(System.Convert.ToInt32(inputJson["duration"].n));

		// Hidden Coin
		this.maxCoin = System.Convert.ToInt32(inputJson["hiddenCoin"].n);

		// Factory
		MarbleFactory.InitFactory(this.controller.marblePrefab, this.controller.monsterPrefab, this.controller.marbleParent);

		// Probability
		this.marbleManagement.colorProbability.Add("Red", inputJson["red"].f);
		this.marbleManagement.colorProbability.Add("Yellow", inputJson["yellow"].f);
		this.marbleManagement.colorProbability.Add("Green", inputJson["green"].f);
		this.marbleManagement.colorProbability.Add("Blue", inputJson["blue"].f);
		this.marbleManagement.colorProbability.Add("Purple", inputJson["purple"].f);

		// item
		int key = 0;
		int value = 0;
		marbleManagement.DefaultScoreColor();
		// item==> {"itemList":[{"1":"2"},{"2":"28"},{"12":"2"},{"16":"2"},{"17":"2"}]}
		if (inputJson.HasField("marbleItem") && !inputJson["marbleItem"].IsNull)
		{
			foreach (JSONObject obj in inputJson["marbleItem"].list)
			{
				foreach (string sta in obj.keys)
				{
					string val = obj[sta].str;
					key = int.Parse(sta);
					value = int.Parse(val);
					marbleManagement.marbleRandom.AddItem(key, value);
				}
			}
		}
		// Enemy --> {"enemyList":[{"9":"5"}, {"7":"5"}]}
		if (inputJson.HasField("enemy") && !inputJson["enemy"].IsNull)
		{
			foreach (JSONObject obj in inputJson["enemy"].list)
			{
				foreach (string sta in obj.keys)
				{
					string val = obj[sta].str;
					key = int.Parse(sta);
					value = int.Parse(val);
					marbleManagement.marbleRandom.AddEnemy(key, value);
				}
			}
		}
		// Coin
		this.marbleManagement.marbleRandom.AddCoin(1, this.maxCoin);

		// ItemList
		ItemShop_Management itemShop = ItemShop_Management.getInstance();
		// Cleared before the chosen item ids are applied so a previous stage's items do not carry
		// over.
		itemShop.Reset();
		if (inputJson.HasField("itemid") && inputJson["itemid"].IsArray)
		{
			foreach (JSONObject obj in inputJson["itemid"].list)
			{
				itemShop.Use((int)obj.n);
			}
		}

		// Condition
		if (inputJson.HasField("condition") && inputJson["condition"].IsArray)
		{
			int count=0;
			for (int i = 0; i< inputJson["condition"].Count; i++)
			{
				foreach (string key1 in inputJson["condition"][i].keys)
				{
					JSONObject jsonValue = inputJson["condition"][i][key1];	
					EndStage_Condition_Base endstageCondition = CreateCondition(key1, jsonValue);

					if(key1 == "limitturn" && controller.name=="SCR_GAMEPLAYADV")
					{
						this.timer.SetTurn(System.Int32.Parse(jsonValue.str));
					}
					else if(key1 == "score" && controller.name=="SCR_GAMEPLAYADV")
					{
						// no action
					}
					else
					{
						this.conKeys[count] = key1;
						this.conValue[count] = jsonValue.str;
						count =count+1;
						this.iconCount = iconCount +1;
						// The icon and text are overwritten for every HUD condition, so the last
						// one stays visible until IconCoroutine starts cycling.
						this.iconCondition.GetComponent<UISprite>().spriteName = ConditionIcon.GetSprite(key1);
						this.textCondition.GetComponent<UILabel>().text = "X " + jsonValue.str;
						// Input number mon by JSON
						if(key1 == "monster"){
							MarbleFactory.monNum = System.Int32.Parse(jsonValue.str);
						}
					}
					// CreateCondition returns null for unknown keys, so such a key can show in the
					// HUD without ever ending the stage.
					if(endstageCondition!=null){
						this.endstageCondition.Add(endstageCondition);
					}
				}
			}
		}
	    // Combos get a 3-second window and display time on the normal controller, and none on
	    // SCR_GAMEPLAYADV.
	    if (controller.name!="SCR_GAMEPLAYADV"){
			  comboBar.fShowTime = 3f;
			  marbleManagement.SetComboTime(3f);
		}else {
			  comboBar.fShowTime = 0f;
			  marbleManagement.SetComboTime(0f);
		}
		this.currentState=Gameplay_Stage.STAGE_STATE.STATE_INITSTAGE;
	}

	/// <summary>
	/// Maps a condition key to its condition class. Unknown keys return null, and a matched
	/// condition receives the raw JSON value through SetValue.
	/// </summary>
	public EndStage_Condition_Base CreateCondition(string condition, JSONObject value)
	{
		EndStage_Condition_Base endstageCondition = null;
		switch (condition)
		{
			case "color":
				endstageCondition = new EndStage_Condition_Color();
				break;
			case "score":
				endstageCondition = new EndStage_Condition_Score();
				break;
			case "turn":
				endstageCondition = new EndStage_Condition_Turn();
				break;
			case "chain":
				endstageCondition = new EndStage_Condition_Chain();
				break;
			case "combo":
				endstageCondition = new EndStage_Condition_Combo();
				break;
			case "tutorial":
				endstageCondition = new EndStage_Condition_Tutorial();
				break;
			case "limitturn":
				endstageCondition = new EndStage_Condition_LimitTurn();
				break;
			case "limitchain":
				endstageCondition = new EndStage_Condition_LimitChain();
				break;
			case "limitcombo":
				endstageCondition = new EndStage_Condition_LimitCombo();
				break;
			case "monster":
				endstageCondition = new EndStage_Condition_Monster();
				break;
		}
		if (endstageCondition != null)
		{
			endstageCondition.SetValue(value);
		}
		return endstageCondition;
	}

	public void PlayStageSound(string sound)
	{
	}

	// Use this to add time to the stage
	public virtual void AddTime(float fAddTime)
	{
		if (timer != null)
		{
			timer.AddTime(fAddTime);
		}
	}

	/// <summary>
	/// An empty chain changes nothing. Otherwise the score grows by the chain length, and the chain
	/// and its neighbours are processed. The combo is counted only if the chain allows it, then the
	/// chain feedback runs, and the turn is counted last, again only if the chain allows it.
	/// </summary>
	public virtual void DestroyMarbleChain(MarbleChain objlist)
	{
		if (objlist.Count == 0)
		{
			return;
		}
		scoreBar.IncreaseScore(objlist.Count);
		this.marbleManagement.AddDestroyChain(objlist);
		this.marbleManagement.ExecuteNearMarbleBeDestroyed(objlist.ToArray());
		if (objlist.countCombo)
		{
			this.marbleManagement.ChainCombo();
		}
		this.OnDestroyChain();

		if (objlist.countTurn)
		{
			this.marbleManagement.CountTurn();
		}
	}

	/// <summary>
	/// Null is ignored; the star effect is spawned from the object before it is handed to marble
	/// management.
	/// </summary>
	public virtual void DestroyMarble(GameObject removeObject)
	{
		if (removeObject != null)
		{
			destroyEffects.LittleStar(removeObject);
			this.marbleManagement.DestroyMarble(removeObject);
		}
	}

	public virtual void ClearColor(int color)
	{
		this.marbleManagement.ClearColor(color);
	}

	public virtual void AddScoreBouns(float _bonus)
	{
		bonus += _bonus;
	}

	public virtual void StartSFX(string name, bool loop, float vol){
		if(this.sc!=null){
			this.sc.StartSFX(name,loop, vol);
		}
	}

	/// <summary>
	/// A drop that would exceed the cap is skipped whole, not trimmed. For example, with 40 on the
	/// board, a drop of 10 gives 50 &gt; 45, so nothing falls. The drop itself runs as a coroutine
	/// on this component.
	/// </summary>
	public virtual void DropMarble(int nDrop)
	{
		//check maxmarble;
		if (this.marbleManagement.Currentmarble + nDrop <= maxMarble)
		{
			StartCoroutine(this.marbleManagement.DropMarbles(nDrop));
		}
	}

	public virtual void Shake(float value)
	{
		this.marbleManagement.Shake(value);
	}

	public int MaxMarble
	{
		get
		{
			return this.maxMarble;
		}
		set
		{
			this.maxMarble = value;
		}
	}

	public int Currentmarble
	{
		get
		{
			return this.marbleManagement.Currentmarble;
		}
	}

	public void TogglePause()
	{
	}

	// Marble Chain
	/// show when chain
	public virtual void OnDestroyChain()
	{
		this.marbleManagement.OnDestroyChain();
		this.scoreBar.IncreaseSuccessBar();
	}

	public int MaxCombo()
	{
		return this.marbleManagement.MaxCombo;
	}

	public int MaxChain()
	{
		return this.marbleManagement.MaxChain;
	}

	/// <summary>
	/// Always returns 0; the work is the call into marble management.
	/// </summary>
	public int SetScoreColor(int color)
	{
		this.marbleManagement.ScoreColor(color);
		return 0;
	}

	public int Turn()
	{
		return this.marbleManagement.Turn;
	}

	/// <summary>
	/// Spawns an effect prefab under the current screen at local (0, 0, -20). A few prefabs are
	/// recognised by the "(Clone)" name Unity gives instantiated copies and placed at fixed
	/// positions instead. A value of 0 or less becomes 10. A prefab without Stage_Effect_Base is
	/// destroyed right away.
	/// </summary>
	public void AddStageEffect(GameObject pref,int value)
	{
		if(pref!=null)
		{
			GameObject newObject=GameObject.Instantiate(pref)	 as GameObject;
			newObject.transform.parent= ScreenManagement.GetInstance().screen.transform;
			newObject.transform.localPosition= new Vector3(0,0,-20f);
			if (newObject.name == "Stage_Effect_Collider_Side(Clone)")
			{
				newObject.transform.localPosition = new Vector3(-73.26867f, 41.52175f, 0f );
			}
			else if (newObject.name == "Stage_Effect_Collider_Bot02(Clone)")
			{
				newObject.transform.localPosition = new Vector3(0, -243f, 0);
			}
			else if (newObject.name == "Stage_Effect_Collider_Bot03(Clone)")
			{
				newObject.transform.localPosition = new Vector3(0, -245f, 0);
			}
			else if (newObject.name == "Stage_Effect_Collider_Net01(Clone)")
			{
				newObject.transform.localPosition = new Vector3(194f, 0, -20f);
			}
			else if (newObject.name == "Stage_Effect_Collider_Net02(Clone)")
			{
				newObject.transform.localPosition = new Vector3(0, 50f, -20f);
			}
			newObject.transform.localScale= Vector3.one;
			Stage_Effect_Base newEffect=newObject.GetComponent<Stage_Effect_Base>();
			if(newEffect!=null)
			{
				newEffect.value=value>0?value:10;
				this.stage_effect.Add(newEffect);
				this.debugeffect.Add(newEffect.name);
			}else
			{
				Destroy(newObject);
			}
		}
	}
	/// <summary>
	/// Only empties the list; the effect objects stay in the scene.
	/// </summary>
	public void ClearStageEffect()
	{
		this.stage_effect.Clear();
	}
	/// <summary>
	/// Effects are started here at STATE_READY, ticked by UpdateStageEffect each play frame, and
	/// finished by EndStageEffect at stage end.
	/// </summary>
	public void InitStageEffect()
	{
		foreach(Stage_Effect_Base e in this.stage_effect)
		{
			e.Init();
		}
	}
	public void UpdateStageEffect()
	{
		foreach(Stage_Effect_Base e in this.stage_effect)
		{
			e.Do();
		}
	}
	public void EndStageEffect()
	{
		foreach(Stage_Effect_Base e in this.stage_effect)
		{
			e.End();
		}
	}
	/// <summary>
	/// Runs the intro in sequence: set gravity, wait a frame, start the item shop and music, then
	/// remove the loading popup after 0.5 s. After another 0.5 s it shows the start animation
	/// (destroyed after 4 s) with the Ready sound, plays Go after 1 s, and enters STATE_READY 0.8 s
	/// later, about 2.8 s in total.
	/// </summary>
	protected IEnumerator STATE_INITSTAGE_EnterState()
	{
		// Init Gravity
		Physics2D.gravity = new Vector2(0, -9.8f);

		yield return new WaitForEndOfFrame();

		ItemShop_Management.getInstance().BeginGame();

		// Sound
		sc.StartBGM(stageBGM, true, 1f);
		// On map 0, listed stage numbers start a boss or battle track right after the stage BGM.
		if (controller.map == 0)
		{
			if (controller.stage == 4 || controller.stage == 5 || controller.stage == 14 || controller.stage == 19)
			{
				SoundManagement.GetInstance().StartBGM("BGM_Battle_Boss", true, 1f);
			}
			else if (controller.stage == 10 || controller.stage == 15 || controller.stage == 20)
			{
				SoundManagement.GetInstance().StartBGM("BGM_Battle_01", true, 1f);
			}
		}

		yield return new WaitForSeconds(0.5f);
		// Delete PopLoading.
		GameObject popLoad = GameObject.Find("POP_LOADING(Clone)");
		if (popLoad != null)
		{
			Destroy(popLoad);
		}
		yield return new WaitForSeconds(0.5f);
		// Show Animation
		GameObject startAnimation = Instantiate(controller.startAnimation) as GameObject;
		startAnimation.SetActive(true);
		Destroy(startAnimation, 4f);
		sc.StartSFX("GG_SFX_Ready_01", false, 1f);
        
		yield return new WaitForSeconds(1f);
		sc.StartSFX("GG_SFX_Go_01", false, 1f);
		yield return new WaitForSeconds(0.8f);

		this.currentState=STAGE_STATE.STATE_READY;
	}

	/// <summary>
	/// Effects are initialised and the timer started before the board is filled. After one frame
	/// the stage enters play.
	/// </summary>
	protected IEnumerator STATE_READY_EnterState()
	{
		// Prepare StageEffect
		InitStageEffect();

		this.timer.StartTimer();

		// Drop Marble
		this.DropMarble(this.maxMarble);

		yield return null;

		// Transit to STATE_PLAY
		this.currentState=STAGE_STATE.STATE_PLAY;
	}

	/** FSM Function **/
	protected void STATE_INITSTAGE_Update()
	{
	}

	protected IEnumerator STATE_PLAY_EnterState()
	{
		screenManagement.EnableButtons();
		screenManagement.EnablePrincess();
		yield return null;
	}


	/// <summary>
	/// The iconCo flag lets only one IconCoroutine run at a time, and IconCoroutine sets it back
	/// when it finishes, so the cycle restarts.
	/// </summary>
	protected void STATE_PLAY_Update()
	{
	 	if(iconCo)
		{
			iconCo = false;
			StartCoroutine(IconCoroutine());
		}
		// While the destroy-mission icon is shown, its label is rewritten every frame as maxTurn
		// minus the turns used so far.
		if(iconCondition.GetComponent<UISprite>().spriteName == "GG_UI_MISSION_DESTROY01")
		{
			textCondition.GetComponent<UILabel>().text = "X " + (maxTurn-this.marbleManagement.Turn).ToString();
		}

		// GetMouseButton is true on every held frame. The else branch therefore fires only on the
		// release frame, and all input is ignored once the stage has ended.
		if (Input.GetMouseButton(0) && !IsEndStage())
		{
			this.OnMouseDown();
		}
		else if (Input.GetMouseButtonUp(0) && !IsEndStage())
		{
			this.OnMouseUp();
		}
		this.marbleManagement.Update(Time.deltaTime);
		this.marbleManagement.CheckMarbleIsOutOfRange();
		this.UpdateStageEffect();

        if (OptionSetting.IsGyroOn())
        {
            if (Input.acceleration.z > 0.8f)
            {
                this.OnShake();
            }
        }

		// With a timed stage, the last-minute effect is spawned once when under 10 seconds remain.
		if (!IsTimeInfinite() && timer.timeRemaining < 10 && !bLastMinute)
		{
			bLastMinute = true;
			lastMinute = destroyEffects.LastMinute();
		}

		if (this.IsEndStage() && !ended)
		{
			StartCoroutine(this.BeforeEnd());
		}
	}

	protected void STATE_PAUSE_Update()
	{
	}

	/// <summary>
	/// Ends the session: marks the client as disconnected, stops all sound effects, removes the
	/// last-minute effect, and waits a frame. It then closes the item shop and effects, adds the
	/// combo score, and only then reads the score and coins.
	/// </summary>
	protected IEnumerator STATE_ENDSTAGE_EnterState()
	{
		ClientManagement.GetInstance().client.connected= false;
		sc.StopAllSFX();

		DestroyLastMinute();

		yield return new WaitForEndOfFrame();

		ItemShop_Management.getInstance().EndGame();

		EndStageEffect();

		this.marbleManagement.ComboScore();

		this.marbleManagement.ResetMarbleState();

		int score = this.scoreBar.currentScore;
		int coin = this.coinBar.currentCoin;

		
		JSONObject resultJson = new JSONObject();

		// For example, score 1234 with bonus 0.15 gives 1419.1, sent as 1419. coinReceived also
		// includes coinBonus.
		float finalScore=score*(1+bonus);
		resultJson.AddField("score", score);
		resultJson.AddField("finalScore", (int)Mathf.Round(finalScore));
		resultJson.AddField("coinReceived", coin + coinBonus);
		resultJson.AddField("chain", this.marbleManagement.MaxChain);
		resultJson.AddField("combo", this.marbleManagement.MaxCombo);
		resultJson.AddField("turn", this.marbleManagement.Turn);
		// cn and se carry the arrays built by AddEncryptCoin and AddEncryptScore; each stays null
		// until its method has been called once.
		resultJson.AddField("cn", jsonCoins);
		resultJson.AddField("se", jsonScores);

		screenManagement.DisablePrincess();
		screenManagement.DisableButtons();

		alreadyEnded = true;

		StartCoroutine(ShowTimeUp());

		// Send package here
		ClientManagement controller = (ClientManagement)(GameObject.Find("_Client").GetComponent(typeof(ClientManagement)));
		// The success and failure callbacks both run CallFinishStage, so the end screen appears
		// either way.
		controller.RequestRetry("FinishStage", null, resultJson, (JSONObject json) => {
			StartCoroutine(CallFinishStage(json));
		}, (JSONObject json) => {
			StartCoroutine(CallFinishStage(json));
		});

		yield return null;
	}

	/// <summary>
	/// timeUpShowed starts true, so CallFinishStage waits through the whole banner: 1 s delay, 2 s
	/// shown, then 0.3 s more, about 3.3 s after the stage ends.
	/// </summary>
	private IEnumerator ShowTimeUp()
	{
		yield return new WaitForSeconds(1f);
		controller.timeup.SetActive(true);
		timeUpShowed = true;
		yield return new WaitForSeconds(2f);
		controller.timeup.SetActive(false);
		yield return new WaitForSeconds(0.3f);
		timeUpShowed = false;
	}

	/// <summary>
	/// The server reply is merged with the stage JSON and the bonus fields, then waits for the
	/// time-up banner. It then opens the end screen and clears the marbles only when the reply's
	/// success value is above 0.
	/// </summary>
	private IEnumerator CallFinishStage(JSONObject json)
	{
		json.Merge(stageJson);
		json.AddField("bonus", bonus);
		json.AddField("coinBonus", coinBonus);

		while (this.timeUpShowed)
			yield return 0;

		// Show Screen
		endStage.EndStage(json);

		// Succeed !!! Then Delete All marbles !
		if (json["success"].n > 0)
		{
			this.marbleManagement.Clear();
		}
	}

	/// <summary>
	/// A duration of 0 marks a stage with no time limit.
	/// </summary>
	public bool IsTimeInfinite()
	{
		return this.timer.StageDuration == 0;
	}

	public bool IsTimeEnd()
	{
		if(IsTimeInfinite())
		{
			// determine that the stage has no timer
			return false;
		}
		return !this.timer.IsTimeRemain();
	}

	/// <summary>
	/// The stage ends when any condition reports an end, or when a timed stage runs out of time;
	/// with no conditions, only the timer can end it.
	/// </summary>
	public virtual bool IsEndStage()
	{
        foreach (EndStage_Condition_Base condition in this.endstageCondition)
        {
			if (condition.IsEnd())
            {
                return true;
            }
        }

        return IsTimeEnd();
    }

	/// <summary>
	/// All conditions must succeed, and the first failure is logged and returned; with no
	/// conditions the result is true.
	/// </summary>
	public virtual bool IsSuccess()
	{
		foreach (EndStage_Condition_Base condition in this.endstageCondition)
		{
			if (!condition.IsSuccess())
			{
				Debug.Log(condition.GetType().ToString() + " Failed ");
				return false;
			}
			Debug.Log(condition.GetType().ToString() + " Success ");
		}
		return true;
	}

	/// <summary>
	/// Runs once per stage. It first hides every princess button, including inactive ones, then
	/// activates one per list entry. slot_order is 1-based, so slot 1 maps to index 0, and
	/// out-of-range slots are skipped. Each skill id appends its effect prefabs to the princess
	/// effect list in order. Unknown ids add nothing.
	/// </summary>
	public void SetTeam(JSONObject json)
	{
		if (!alreadyDisablePrincess)
		{
			Button_Princess[] buttonArray = controller.GetComponentsInChildren<Button_Princess>(true);
			foreach (Button_Princess button in buttonArray)
			{
				button.gameObject.SetActive(false);
			}

			if (json.HasField("princess_list") && !json["princess_list"].IsNull && json["princess_list"].IsArray)
			{
				Gameplay_PrincessEffect princessEffect = controller.GetComponent<Gameplay_PrincessEffect>();
				
				foreach (JSONObject obj in json["princess_list"].list)
				{
					int slot = Convert.ToInt32(obj["slot_order"].n) - 1;
					if (slot >= 0 && slot < buttonArray.Length)
					{
						Princess pri = new Princess();
						pri.Set(obj);
						buttonArray[slot].InitPrincess(pri);
						buttonArray[slot].gameObject.SetActive(true);

						// Init Princess
						switch (pri.skill_id)
						{
							case "atk10001":
							case "atk10002":
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Effect_Princess_Skill_DestoryCircle"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/DestoryCircle"));
								break;
							case "atk10003":
							case "atk10004":
							case "atk10005":
							case "atk10006":
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Effect_Princess_Skill_DestoryCircle2"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/DestoryCircle"));
								break;
							case "atk10007":
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Effect_Princess_Skill_DestoryCircle3"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/DestoryCircle"));
								break;

							case "atk20001":
							case "atk20002":
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Effect_Princess_Skill_DestoryLine"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/DestoryLine"));
								break;
							case "atk20003":
							case "atk20004":
							case "atk20005":
							case "atk20006":
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Effect_Princess_Skill_DestoryLine2"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/DestoryLine"));
								break;
							case "atk20007":
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Effect_Princess_Skill_DestoryLine3"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/DestoryLine"));
								break;

							case "atk30001":
							case "atk30002":
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Effect_Princess_Skill_RemoveIce"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/DestroyEnemy"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/DestroyEnemy_Circle"));
								break;
							case "atk30003":
							case "atk30004":
							case "atk30005":
							case "atk30006":
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Effect_Princess_Skill_RemoveIce2"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/DestroyEnemy"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/DestroyEnemy_Circle"));
								break;
							case "atk30007":
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Effect_Princess_Skill_RemoveIce3"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/DestroyEnemy"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/DestroyEnemy_Circle"));
								break;

							case "atk40001":
							case "atk40002":
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Effect_Princess_Skill_RemoveEnemy"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/DestroyEnemy"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/DestroyEnemy_Circle"));
								break;
							case "atk40003":
							case "atk40004":
							case "atk40005":
							case "atk40006":
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Effect_Princess_Skill_RemoveEnemy2"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/DestroyEnemy"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/DestroyEnemy_Circle"));
								break;
							case "atk40007":
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Effect_Princess_Skill_RemoveEnemy3"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/DestroyEnemy"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/DestroyEnemy_Circle"));
								break;

							case "atk50001":
							case "atk50002":
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Effect_Princess_Skill_DestoryRandom"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/DestoryRandom"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/DestroyRandom_Circle"));
								break;
							case "atk50003":
							case "atk50004":
							case "atk50005":
							case "atk50006":
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Effect_Princess_Skill_DestoryRandom2"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/DestoryRandom"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/DestroyRandom_Circle"));
								break;
							case "atk50007":
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Effect_Princess_Skill_DestoryRandom3"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/DestoryRandom"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/DestroyRandom_Circle"));
								break;

							case "atk60001":
							case "atk60002":
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Effect_Princess_Skill_DestoryHorizontal"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/DestoryHorizontal"));
								break;
							case "atk60003":
							case "atk60004":
							case "atk60005":
							case "atk60006":
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Effect_Princess_Skill_DestoryHorizontal2"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/DestoryHorizontal"));
								break;
							case "atk60007":
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Effect_Princess_Skill_DestoryHorizontal3"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/DestoryHorizontal"));
								break;

							case "slw10001":
							case "slw10002":
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Effect_Princess_Skill_StopTime"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/StopTime"));
								break;
							case "slw10003":
							case "slw10004":
							case "slw10005":
							case "slw10006":
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Effect_Princess_Skill_StopTime2"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/StopTime"));
								break;
							case "slw10007":
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Effect_Princess_Skill_StopTime3"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/StopTime"));
								break;

							case "sch20001":
							case "sch20002":
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Effect_Princess_Skill_AddCoin"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Addcoin"));
								break;
							case "sch20003":
							case "sch20004":
							case "sch20005":
							case "sch20006":
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Effect_Princess_Skill_AddCoin2"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Addcoin"));
								break;
							case "sch20007":
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Effect_Princess_Skill_AddCoin3"));
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Addcoin"));
								break;

							case "chg10001":
							case "chg10002":
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Effect_Princess_Skill_ChangeColorRandom"));
								break;
							case "chg10003":
							case "chg10004":
							case "chg10005":
							case "chg10006":
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Effect_Princess_Skill_ChangeColorRandom2"));
								break;
							case "chg10007":
								princessEffect.effect_pref.Add((GameObject)Resources.Load("Effects/Effect_Princess_Skill_ChangeColorRandom3"));
								break;
						}
					}
				}
				// Called after all prefabs are appended, so it sees the full list.
				princessEffect.StoreInDict();
			}
			
			// The princess buttons are kept disabled here; STATE_PLAY_EnterState enables them.
			ScreenManagement.GetInstance().DisablePrincess();
			alreadyDisablePrincess = true;
		}
	}

	public void Pause()
	{
		timer.Pause(true);
		currentState=STAGE_STATE.STATE_PAUSE;
	}

	public void Resume()
	{
		timer.Pause(false);
		// Always returns to play, whatever state was active before Pause.
		currentState=STAGE_STATE.STATE_PLAY;
	}

	/// <summary>
	/// Safe to call repeatedly because the field is nulled after the destroy.
	/// </summary>
	private void DestroyLastMinute()
	{
		// Destroy LastMinute Effect
		if (lastMinute != null)
		{
			Destroy(lastMinute);
			lastMinute = null;
		}
	}

	private void OnDestroy()
	{
		DestroyLastMinute();
	}

	/// <summary>
	/// Each marble in the chain that carries a coin adds 2, so three coin marbles give 6. The sound
	/// and coin-bar call run even when the total is 0, but a value is recorded only when the total
	/// is above 0.
	/// </summary>
	public void IncreaseCoin(MarbleChain marblelist)
	{
		int hiddenCoin = 0;
		foreach (GameObject obj in marblelist)
		{
			if (obj != null)
			{
				Gameplay_Marble marble = obj.GetComponent<Gameplay_Marble>();
				if (marble != null && marble.hasCoin)
				{
					hiddenCoin += 2;
				}
			}
		}

		this.StartSFX("GG_SFX_Item_Coin_01", false, 0.5f);
		this.coinBar.IncreaseCoin(hiddenCoin);

		if (hiddenCoin > 0)
		{
			AddEncryptCoin(hiddenCoin);
		}
	}

	/// <summary>
	/// Cycles the HUD through the stored conditions. A colour condition shows up to three marble
	/// icons for 2 s, and any other condition shows its icon and text for 1.5 s. Remaining turns
	/// are clamped to 0: a limit of 20 after 23 turns shows "X 0". Score, chain or combo targets
	/// already reached show "Clear!".
	/// </summary>
	IEnumerator IconCoroutine()
	{
		int i = 0;
		while (i < iconCount)
		{
			if (conKeys[i] == "color")
			{
				iconCondition.GetComponent<UISprite>().spriteName = ConditionIcon.GetSprite(conKeys[i]);
				// The value is split on commas and empty pieces are dropped. Each colour becomes a
				// sprite name, so "red,blue" gives GG_OBJ_CYS_RED and GG_OBJ_CYS_BLUE on the first
				// two condition marbles.
				string[] colors = conValue[i].Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				for (int j = 0; j < colors.Length; j++)
				{
					if (colors[j] != null && conMarbles[j] != null)
					{
						conMarbles[j].GetComponent<UISprite>().spriteName = "GG_OBJ_CYS_" + colors[j].ToString().ToUpper();
						conMarbles[j].SetActive(true);
						textCondition.GetComponent<UILabel>().text = string.Empty ;
					}
				}
				yield return new WaitForSeconds(2f);
				for (int j = 0; j < 3; j++)
				{
					conMarbles[j].SetActive(false);
				}
			}
			else{
				iconCondition.GetComponent<UISprite>().spriteName = ConditionIcon.GetSprite(conKeys[i]);
				if(conKeys[i] == "turn" || conKeys[i] == "limitturn"  )
				{
					maxTurn = Convert.ToInt32(conValue[i]);
					string conShow=(Convert.ToInt32(conValue[i])-this.marbleManagement.Turn).ToString();
					if(Convert.ToInt32(conValue[i]) - this.marbleManagement.Turn<0)
					{
						conShow = "0";
					}
					textCondition.GetComponent<UILabel>().text = "X " + conShow;
				}

				else if (conKeys[i] == "score" && int.Parse(conValue[i]) <= scoreBar.currentScore)
				{
					textCondition.GetComponent<UILabel>().text = "Clear!" ;
				}
				else if(conKeys[i] == "chain" && int.Parse(conValue[i]) <= MaxChain())
				{
					textCondition.GetComponent<UILabel>().text = "Clear!" ;
				}
				else if(conKeys[i] == "combo" && int.Parse(conValue[i]) <= MaxCombo())
				{
					textCondition.GetComponent<UILabel>().text = "Clear!" ;
				}
				else{textCondition.GetComponent<UILabel>().text = "X " + conValue[i];}
				yield return new WaitForSeconds(1.5f);
			}i++;
		}
		// Re-arms STATE_PLAY_Update to start a new cycle; with iconCount 0 this happens on every
		// frame.
		iconCo = true;
	}

    /// <summary>
    /// Waits 0.14 s per chained marble plus 0.8 s so the last chain can finish, for example 2.2 s
    /// for a chain of 10. Map 0 adds 3 s more before entering STATE_ENDSTAGE.
    /// </summary>
    IEnumerator BeforeEnd()
	{
         ended = true;
		
		 yield return new WaitForSeconds(0.14f * this.marbleManagement.CountChain() + 0.8f);
		 if(controller.map == 0){
			 yield return new WaitForSeconds(3f);
		 }

		 currentState = STAGE_STATE.STATE_ENDSTAGE;
	}

	public void ResetLastMinute()
	{
		bLastMinute = false;
	}


	/// <summary>
	/// Unity passes true when the app is paused and false when it resumes. The pause popup is
	/// therefore pushed on resume, only during play, and only if none is open.
	/// </summary>
	private void OnApplicationPause(bool focus)
	{
		if (!focus)
		{
			if ((debgCurrentState == "STATE_PLAY") && popPause==null)
			{
				popPause = screenManagement.PushPopupScreen("POP_PAUSE", null, true);
			}
		}
	}

	/// <summary>
	/// Both counters start at 1 and go up by one on each recorded value.
	/// </summary>
	int coinNo = 1;
	int scoreNo = 1;
	JSONObject jsonCoins;
	JSONObject jsonScores;

	List<string> coinsEncrypted = new List<string>();
	List<string> scoresEncrypted = new List<string>();
	string decryptedCoins;
	string decryptedScores;

	/// <summary>
	/// Entry n is n * (coin - 5). For example, a first coin of 2 gives 2*1 - 1*5 = -3, and a second
	/// coin of 4 gives 4*2 - 2*5 = -2.
	/// </summary>
	public void AddEncryptCoin(int coin)
	{
		if (jsonCoins == null)
		{
			jsonCoins = new JSONObject(JSONObject.Type.ARRAY);
		}
		int encryptedInt = (coin * coinNo) - (coinNo * 5);
		coinNo++;
		jsonCoins.Add(encryptedInt);
	}

	/// <summary>
	/// Same scheme as AddEncryptCoin with its own counter: a third score of 100 gives 300 - 15 =
	/// 285.
	/// </summary>
	public void AddEncryptScore(int scoreToEn)
	{
		if (jsonScores == null)
		{
			jsonScores = new JSONObject(JSONObject.Type.ARRAY);
		}
		int encryptedInt = (scoreToEn * scoreNo) - (scoreNo * 5);
		scoreNo++;
		jsonScores.Add(encryptedInt);
	}

	public void DecryptString()
	{
	}
}

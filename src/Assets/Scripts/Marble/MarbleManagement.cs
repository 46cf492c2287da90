/*
 * Tracks the marbles on the board, the chain the player is building, and destroyed chains that are
 * still animating, along with combo, turn and score-color state. Selection runs through
 * CheckLastMarble as a gate (false means the marble may be appended), then NewChain, AddToChain
 * and RevertBack, which keep marbleSelected, links and the highlighted marblePossible set in step.
 * DestroyChain scores a chain, hands its marbles to destroyChain, and advances combo and turn.
 * Update then steps those chains, refills the board through the stage once a chain empties, and
 * pays out the combo when ComboTime lapses. DropMarbles spawns marbles using colorProbability
 * weights and the capped enemy, item and coin picks of MarbleRandom.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;
public class MarbleManagement
{
	/// <summary>
	/// Current combo count, raised by ChainCombo and reset to 0 by ComboScore.
	/// </summary>
	public int Combo;
	/// <summary>
	/// Seconds allowed between two destructions for the combo to continue; SetComboTime replaces
	/// it.
	/// </summary>
	private float ComboTime = 3f;

	/// <summary>
	/// Centre distance within which two marbles count as neighbours for chaining and highlighting;
	/// ExecuteNearMarbleBeDestroyed uses 0.6 of it.
	/// </summary>
	private float _range = 0.2f;
	public float Range
	{
		get
		{
			return _range;
		}
		set
		{
			this._range = value;
		}
	}

	private int turn;
	public int Turn
	{
		get
		{
			return this.turn;
		}
	}

	/// <summary>
	/// Combo value after the last increment, so ContinueCombo can restore it after ComboScore has
	/// zeroed Combo.
	/// </summary>
	private int lastCombo;
	private float lastDestroyTime;

	/// <summary>
	/// Snapshot of the selected chain taken by RevertBack and read by CheckDestroy2.
	/// </summary>
	private GameObject[] marbleCheck = new GameObject[50];
	private List<GameObject> marbleScene = new List<GameObject>();
	/// <summary>
	/// The chain being built; its top is the most recently added marble.
	/// </summary>
	private MarbleChain marbleSelected = new MarbleChain();
	/// <summary>
	/// One link object per adjacent pair in the chain, so Link keeps its count at one less than the
	/// chain length.
	/// </summary>
	private Stack<GameObject> links = new Stack<GameObject>();
	private List<GameObject> marblePossible = new List<GameObject>();
	private List<MarbleChain> destroyChain = new List<MarbleChain>(); 
	private int maxChain = 0;
	private int maxCombo = 0;
	public MarbleRandom marbleRandom = new MarbleRandom();
	/// <summary>
	/// Relative color weights; they need not sum to 1 because RandomColor scales by their total.
	/// </summary>
	public Dictionary<String, float> colorProbability = new Dictionary<string, float>();
	public void ResetComboTime()
	{
		lastDestroyTime = Time.time;
	}
	/// <summary>
	/// Setting Combo one below lastCombo and resetting the timer makes ChainCombo's check pass
	/// immediately, e.g. lastCombo 5 gives 4 and then 5 again.
	/// </summary>
	public void ContinueCombo()
	{
		this.Combo = lastCombo - 1;
		lastDestroyTime = Time.time;
		ChainCombo();
	}
	public int MaxCombo
	{
		get
		{
			return maxCombo;
		}
	}

	public int MaxChain
	{
		get
		{
			return maxChain;
		}
	}

	public bool HasSelectedChain()
	{
		return (marbleSelected.Count > 0);
	}
	public bool IsSelected(GameObject marble)
	{
		return marbleSelected.Contains(marble);
	}
	private int lastChain;
	private int plus = 0;
	/// <summary>
	/// Returns false only when gpmarble can extend the chain. It returns true for an empty chain,
	/// for the current top itself, for a color mismatch with the top or with any selected marble,
	/// and for a distance over Range. As a side effect it sets lastMarble and firstMarble.
	/// </summary>
	public bool CheckLastMarble(Gameplay_Marble gpmarble)
	{
		// Check for selected
		if (marbleSelected.Count == 0 || marbleSelected == null)
		{
			return true;
		}

		// Check for differet marble.
		if (marbleSelected.Peek() != null)
		{
			lastMarble = marbleSelected.Peek().GetComponent<Gameplay_Marble>();
		}
		if (gpmarble == lastMarble)
		{
			return true;
		}

		// Check for same kind color.
		if (!gpmarble.IsSameColor(lastMarble))
		{
			return true;
		}
		
		// Check for last kind color.
		foreach (GameObject marble in marbleSelected)
		{
			if (marble != null)
			{
				firstMarble = marble.GetComponent<Gameplay_Marble>();
				if (!firstMarble.IsSameColor(gpmarble))
				{
					return true;
				}
			}
		}

		// Distance is measured in 2D, so any z offset between marbles is ignored.
		if (Vector2.Distance(gpmarble.gameObject.transform.position, lastMarble.gameObject.transform.position) > this.Range)
		{
			return true;
		}
		
		// Clear all possible marbles and regenerate
		if (lastMarble.Color == "None")
		{

			if (marblePossible.Count > 0)
			{
				foreach (var i in marblePossible)
				{
					i.GetComponent<Gameplay_Marble>().Highlight(false);
				}
			}

			marblePossible.Clear();
			// When the top marble's color is "None", highlights are rebuilt from the candidate, so
			// the reachable set follows the candidate's color instead.
			DeterminePossibilities(gpmarble.gameObject, gpmarble.gameObject);
		}

		return false;
	}

	/// <summary>
	/// Depth-first flood fill that highlights and records every hittable marble reachable through
	/// neighbours within Range that match both this marble's and rootMarble's color. The Contains
	/// check stops marbles from being revisited, so the recursion ends. The method does not clear
	/// marblePossible; callers clear it when they need a fresh set.
	/// </summary>
	private void DeterminePossibilities(GameObject marble, GameObject rootMarble)
	{

		if (marble == null)
		{
			return;
		}
		Gameplay_Marble gp = marble.GetComponent<Gameplay_Marble>();
		Gameplay_Marble gp2 = rootMarble != null ? rootMarble.GetComponent<Gameplay_Marble>() : null;
		
		// Produce all marbles in range around this marble.
		Collider2D[] marbleColliders = Physics2D.OverlapCircleAll(marble.transform.position, this.Range);

		for (int i = 0; i < marbleColliders.Length; ++i)
		{
			// OverlapCircleAll also returns colliders that only touch the circle, so marbles whose
			// centres lie beyond Range are filtered out here.
			if (Vector3.Distance(marbleColliders[i].transform.position, marble.transform.position) > this.Range)
			{
				continue;
			}

			Gameplay_Marble marble2 = marbleColliders[i].GetComponent<Gameplay_Marble>();

			if (marble2 == null)
			{
				continue;
			}
		
			if (!gp.IsSameColor(marble2))
			{
				continue;
			}
			if (gp2 != null && !gp2.IsSameColor(marble2))
			{
				continue;
			}

			if (marblePossible.Contains(marble2.gameObject))
			{
				continue;
			}

			if (!marble2.CanHit())
			{
				continue;
			}

			// Set highlight this marble.
			marble2.Highlight(true);

			// Add marble to the list of possibilities
			marblePossible.Add(marble2.gameObject);
	
			// Repeat the process for the marble that was just added to the list.
			DeterminePossibilities(marble2.gameObject, rootMarble);
		}
	}

	/// <summary>
	/// Disables collision and untags every board marble so it stops taking part in play, destroys
	/// each one after 2 seconds, and forgets them at once.
	/// </summary>
	public void Clear()
	{
		foreach (var marble in this.marbleScene)
		{
			marble.GetComponent<PolygonCollider2D>().enabled = false;
			marble.tag = "Untagged";
			GameObject.Destroy(marble,2);
		}
		this.marbleScene.Clear();
	}

	/// <summary>
	/// Removes every link and unselects the marbles from top to bottom, passing the chain count at
	/// each step, then clears all highlights.
	/// </summary>
	public void ResetMarbleState()
	{
		while (links.Count > 0)
		{
			GameObject.Destroy(links.Pop());
		}

		while (marbleSelected.Count > 0)
		{
			GameObject marble = marbleSelected.Peek();
			if (marble != null)
			{
				marble.GetComponent<Gameplay_Marble>().Select(false, marbleSelected.Count);
				marble.GetComponent<Gameplay_Marble>().DisplayChainLength(0);
				marble.GetComponent<Gameplay_Marble>().Highlight(false);
			}
			marbleSelected.Pop();
		}

		foreach (var marble in marblePossible)
		{
			if (marble != null)
			{
				marble.GetComponent<Gameplay_Marble>().Highlight(false);
			}
		}

		marblePossible.Clear();
	}

	/// <summary>
	/// With a previous marble and a chain of at least two, this draws a link from that marble to
	/// the new top at the top's depth. Otherwise it pops links until there is at most one less than
	/// the chain length; for example, 5 links and a chain of 3 leave 2 links.
	/// </summary>
	public void Link(GameObject lastMarble)
	{
		Gameplay_Stage stage = Gameplay_Stage.GetInstance();
		if (lastMarble != null && marbleSelected.Count > 1)
		{
			GameObject marble = marbleSelected.Peek();
			GameObject link = GameObject.Instantiate(stage.controller.link) as GameObject;
			link.transform.parent = stage.marbleParent.transform;
			link.transform.localScale = new Vector3(1, 1, 1);
			link.GetComponent<Gameplay_MarbleLink>().SetLink(lastMarble, marble, marble.GetComponent<Gameplay_Marble>().marble.depth);
			links.Push(link);
		}
		else
		{
			while (links.Count + 1 > marbleSelected.Count)
			{
				GameObject.Destroy(links.Pop());
			}
		}
	}

	private Gameplay_Marble firstMarble;
	private Gameplay_Marble lastMarble;
	private int scoreColor;
	private bool rePossible;
	/// <summary>
	/// Starts a chain with one marble and highlights everything reachable from it.
	/// </summary>
	public void NewChain(Gameplay_Marble gpmarble)
	{
		marbleSelected.Color = gpmarble.Color;
		marbleSelected.Push(gpmarble.gameObject);
		
		gpmarble.Select(true, marbleSelected.Count);
		gpmarble.DisplayChainLength(marbleSelected.Count);
		
		DeterminePossibilities(gpmarble.gameObject, gpmarble.gameObject);
		gpmarble.SelectMarble();
		
		Gameplay_Stage.GetInstance().StartSFX("ContactCrystal", false, 1f);
	}
	/// <summary>
	/// Pushes the marble, moves the length label from the old top to the new one and links the two.
	/// rePossible tells a later RevertBack on a single marble to recompute highlights.
	/// </summary>
	public void AddToChain(Gameplay_Marble gpmarble)
	{
		// The chain's color becomes the color of the latest marble.
		marbleSelected.Color = gpmarble.Color;

		GameObject selectedMarble = marbleSelected.Peek();
		Gameplay_Marble marble = selectedMarble.GetComponent<Gameplay_Marble>();
		marbleSelected.Push(gpmarble.gameObject);
		
		gpmarble.Select(true, marbleSelected.Count);
		marble.DisplayChainLength(0);
		gpmarble.DisplayChainLength(marbleSelected.Count);
		
		gpmarble.SelectMarble();
		Link(selectedMarble);
		Gameplay_Stage.GetInstance().StartSFX("ContactCrystal", false, 1f);
		rePossible = true;
	}
	public void RevertBack(Gameplay_Marble marble)
	{
		// With fewer than two marbles there is nothing to pop; highlights are recomputed once if
		// the chain was extended since the last recompute.
		if (marbleSelected.Count < 2)
		{
			if (rePossible)
			{
				rePossible = false;
				DeterminePossibilities(marble.gameObject, marble.gameObject);
			}
			return;
		}

		// Remove chain
		lastChain = marbleSelected.Count;
		GameObject selectedMarble = marbleSelected.Peek();
		// Marbles are matched by name, not by reference; a marble is popped only while the given
		// marble is not the top and its name matches marbleSelected.PrevMarble().
		while (selectedMarble.name != marble.name && marble.name == marbleSelected.PrevMarble().name)
		{
			Gameplay_Marble gpmarble = selectedMarble.GetComponent<Gameplay_Marble>();
			gpmarble.Select(false, marbleSelected.Count);


			gpmarble.DisplayChainLength(0);
			marbleSelected.Pop();
			selectedMarble = marbleSelected.Peek();

			marble.DisplayChainLength(marbleSelected.Count);
		}
		marbleCheck = new GameObject[50];
		marbleSelected.CopyTo(marbleCheck, 0);
		Link(null);
	}
	
	/// <summary>
	/// Counts a combo step when this destruction falls within ComboTime of the previous one, and
	/// then always moves the reference time to now. For example, with ComboTime 3 and destructions
	/// at 10s and 12.5s the combo rises; a third at 16s does not.
	/// </summary>
	public void ChainCombo()
	{
		Gameplay_Stage stage = Gameplay_Stage.GetInstance();
		fDestroyTime = Time.time;
		if (fDestroyTime- lastDestroyTime <= ComboTime)
		{
			this.Combo++;
			lastCombo = Combo;
			if (this.Combo > this.maxCombo)
			{
				this.maxCombo = this.Combo;
			}
			stage.comboBar.Combo(this.Combo);
		}
		lastDestroyTime = fDestroyTime;

	}

	/// <summary>
	/// The turn display is updated only when the controller's name is "SCR_GAMEPLAYADV"; deTurn and
	/// ResetTurn follow the same rule.
	/// </summary>
	public void CountTurn()
	{
		this.turn++;
		if (Gameplay_Stage.GetInstance().controller.name == "SCR_GAMEPLAYADV")
		{
			Gameplay_Stage.GetInstance().controller.timer.GetComponent<Gameplay_Timer>().SetTurn(turn);
		}
	}

	public void deTurn()
	{
		this.turn--;
		if (Gameplay_Stage.GetInstance().controller.name == "SCR_GAMEPLAYADV")
		{
			Gameplay_Stage.GetInstance().controller.timer.GetComponent<Gameplay_Timer>().SetTurn(turn);
		}
	}
	public void ResetTurn()
	{
		this.turn = 0;
		if (Gameplay_Stage.GetInstance().controller.name == "SCR_GAMEPLAYADV")
		{
			Gameplay_Stage.GetInstance().controller.timer.GetComponent<Gameplay_Timer>().SetTurn(turn);
		}
	}
	List<GameObject> marbleNearSelected = new List<GameObject>();
	/// <summary>
	/// Gathers each collider within 0.6 × Range of any destroyed marble, for example 0.12 with
	/// Range 0.2. It skips marbles in the list and duplicates, then notifies each one that has a
	/// Gameplay_Marble.
	/// </summary>
	public void ExecuteNearMarbleBeDestroyed(GameObject[] mablesList)
	{
		marbleNearSelected.Clear();
		
		foreach (GameObject go in mablesList)
		{
			if (go != null)
			{
				Collider2D[] marbleColliders = Physics2D.OverlapCircleAll(go.transform.position, this.Range * 0.6f);
				foreach (var ct in marbleColliders)
				{
					if (Array.IndexOf(mablesList, ct.gameObject) < 0)
					{
						if (!marbleNearSelected.Contains(ct.gameObject))
						{
							marbleNearSelected.Add(ct.gameObject);
						}
					}
				}
			}
		}

		foreach (GameObject go in marbleNearSelected)
		{
			Gameplay_Marble gpMarble = go.GetComponent<Gameplay_Marble>();
			if (gpMarble != null)
			{
				gpMarble.OnNearMarbleBeDestroyed();
			}
		}
	}

	public bool CanDestroy()
	{
		return marbleSelected.Count >= 3;
	}

	public void DefaultScoreColor()
	{
		// 31 has the low five bits set, so CheckScoreColor accepts any color whose number lies
		// within those bits.
		this.scoreColor = 31;
	}

	public void ScoreColor(int color)
	{
		this.scoreColor = color;
	}

	/// <summary>
	/// Bitwise test of the color against the mask; for example, mask 31 with value 4 gives true,
	/// and value 32 gives false.
	/// </summary>
	public bool CheckScoreColor(string color)
	{
		int colorValue = MarbleFactory.GetColorNumber(color);

		return (this.scoreColor & colorValue) > 0;
	}

	/// <summary>
	/// Nothing happens if the stage is missing or its time has ended. Otherwise the chain scores
	/// (when its color passes the mask), pays coins and updates maxChain. Its marbles then move
	/// into a new MarbleChain queued in destroyChain, and neighbours, combo, turn and the stage are
	/// notified in that order.
	/// </summary>
	public void DestroyChain()
	{
		Gameplay_Stage stage = Gameplay_Stage.GetInstance();
		if (stage != null && !stage.IsTimeEnd())
		{

			if (CheckScoreColor(marbleSelected.Color))
			{
				stage.scoreBar.IncreaseScore(marbleSelected.Count);
			}
			stage.IncreaseCoin(marbleSelected);
		
			if (this.maxChain < marbleSelected.Count)
			{
				this.maxChain = marbleSelected.Count;
			}

			// The public chain field is replaced on every call, so it refers to the most recently
			// destroyed chain.
			chain = new MarbleChain();
			foreach (GameObject marble in marbleSelected)
			{
				if (marble != null)
				{
					// Marbles with either of these two enemy sprites keep their tag; all others
					// are untagged.
					if(marble.GetComponent<Gameplay_Marble>().enemySprite.spriteName != "Crystal Chain" 
					&& marble.GetComponent<Gameplay_Marble>().enemySprite.spriteName != "Crystal Rock Break")
						marble.tag = "Untagged";
					chain.Push(marble);
				}
			}

			marbleSelected.Clear();
			
			chain.bDropDestroy2 = chain.Count >= Gameplay_Constants.MAXCHAINDROPDESTROY;
			chain.bDropDestroy4 = chain.Count >= Gameplay_Constants.DESTROY4;

			AddDestroyChain(chain);
			ExecuteNearMarbleBeDestroyed(chain.ToArray());
			ChainCombo();
			CountTurn();
			stage.OnDestroyChain();
		}
	}

	float fDestroyTime = 0f;
	public void SetComboTime(float fComboTime)
	{
		ComboTime = fComboTime;
	}
	/// <summary>
	/// Awards combo score for the current Combo and pops the BGM at 20 or more before resetting the
	/// count. Update calls this on every frame after the window lapses, so it often runs with Combo
	/// 0.
	/// </summary>
	public void ComboScore()
	{
		Gameplay_Stage stage = Gameplay_Stage.GetInstance();
		stage.scoreBar.IncreaseScoreCombo(this.Combo);
		if(Combo>=20){
			SoundManagement.GetInstance().PopBGM();
		}
		this.Combo = 0;
	}

	/// <summary>
	/// Empty chains are gathered in removeChain and removed only after the loop, because removing
	/// from destroyChain during the foreach would throw.
	/// </summary>
	public void Update(float fElapseTime)
	{
		if (Time.time - lastDestroyTime> ComboTime)
		{
			ComboScore();

		}
		foreach (MarbleChain chain in destroyChain)
		{
			if (chain.Count > 0)
			{
				chain.Update(fElapseTime);
			}
			else
			{
				removeChain.Add(chain);		
			}
		}

		if (removeChain.Count > 0)
		{
			Gameplay_Stage stage = Gameplay_Stage.GetInstance();
			// The refill makes up the gap to the stage maximum; for example, MaxMarble 50 with 42
			// on the board drops 8.
			int dropCount = stage.MaxMarble - marbleScene.Count;
			stage.DropMarble(dropCount);
		}
		
		foreach (var chain in removeChain)
		{
			destroyChain.Remove(chain);
		}
		removeChain.Clear();
	}

	public void AddDestroyChain(MarbleChain chain)
	{
		this.destroyChain.Add(chain);
	}
	
	public MarbleChain chain = new MarbleChain();
	private List<MarbleChain> removeChain = new List<MarbleChain>();
	

	/// <summary>
	/// Coroutine that plays one sound, then makes count attempts 0.015 seconds apart and spawns a
	/// marble on each attempt while the board is below MaxMarble.
	/// </summary>
	public IEnumerator DropMarbles(int count)
	{
		
		SoundManagement.GetInstance().StartSFX("GG_SFX_Marble_Drop_01",false, 0.5f);
		for(int i=0; i < count; i++){
			if (marbleScene.Count < Gameplay_Stage.GetInstance().MaxMarble){
				// plus cycles through 1 to 899 and then 0, and is passed to the factory with each
				// new marble.
				plus++;
				if (plus >= 900){
					plus = 0;
				}
				int color = RandomColor();
				int item_id = RandomItem();
				int enemy_id = RandomEnemy();
				bool coin = RandomCoin() > 0;
				GameObject marble = MarbleFactory.CreateMarble(color, plus,item_id, enemy_id, coin);
				marble.rigidbody2D.AddForce(-Vector2.up * 100);
				marbleScene.Add(marble);
			}
			yield return new WaitForSeconds(0.015f);
		}
	}


	/// <summary>
	/// Weighted pick: a uniform value is scaled by the total weight and compared against the
	/// running sum. With weights A=1 and B=3 and rnd 0.5, the target is 2; A's sum of 1 falls short
	/// and B's sum of 4 covers it, so B is chosen. The result is -1 only if the dictionary is
	/// empty.
	/// </summary>
	public int RandomColor()
	{
		float sum = 0, rnd;
		float total =0;

		rnd = Random.Range(0f, 1f);
		foreach(float pt in colorProbability.Values){
			total += pt;
		}
		foreach(string k in colorProbability.Keys){
			float v = colorProbability[k];
			sum += v;
			if(rnd*total <= sum){
				return MarbleFactory.GetColorNumber(k);
			}
		}

		return -1;
	}

	private int RandomEnemy(){
		return marbleRandom.RandomEnemy();
	}
	private int RandomItem(){
		return marbleRandom.RandomItem();
	}
	private int RandomCoin(){
		return marbleRandom.RandomCoin();
	}

	/// <summary>
	/// Pushes up only the marbles at indices 0, 3, 6 and so on.
	/// </summary>
	public void Shake(float value)
	{
		for (int i = 0; i < marbleScene.Count; i ++)
		{
			if (i % 3 == 0)
			{
				marbleScene[i].rigidbody2D.AddForce(Vector2.up * value);
			}
		}
	}

	/// <summary>
	/// Clears the marble's selection visuals and releases its enemy slot so MarbleRandom can spawn
	/// that enemy again. It then removes the marble from the board list and destroys it at once.
	/// </summary>
	public void DestroyMarble(GameObject removeObject)
	{
		if (removeObject != null)
		{
			Gameplay_Marble marble = removeObject.GetComponent<Gameplay_Marble>();
			if (marble != null)
			{
				marble.Select(false, 0);
				marble.Highlight(false);
				marble.DisplayChainLength(0);
				marbleRandom.DecreaseEnemy(marble.GetEnemyId());
				marbleScene.Remove(marble.gameObject);
				GameObject.Destroy(marble.gameObject);
			}
		}
	}

	public int Currentmarble
	{
		get
		{
			return marbleScene.Count;
		}
	}

	public void OnDestroyChain()
	{
		foreach (GameObject marbleObject in marbleScene)
		{
			Gameplay_Marble marble = marbleObject.GetComponent<Gameplay_Marble>();
			if (marble != null)
			{
				marble.OnDestroyChain();
			}
		}
	}
	
	private MarbleChain checkMarble = new MarbleChain();
	
	/// <summary>
	/// Marbles below y = -1000 are collected first and destroyed afterwards, because DestroyMarble
	/// removes entries from marbleScene, which is being enumerated.
	/// </summary>
	public void CheckMarbleIsOutOfRange()
	{
		foreach (GameObject marbleObject in marbleScene)
		{
			if (marbleObject != null)
			{
				if (marbleObject.transform.position.y < -1000.0f)
				{
					checkMarble.Push(marbleObject);
				}
			}
		}
		
		foreach (GameObject marbleObject in checkMarble)
		{
			DestroyMarble(marbleObject);
		}
		checkMarble.Clear();
	}

	/// <summary>
	/// Zeroes the weight of a randomly chosen color key, chosen by counting down a random index
	/// through the keys. If that key is already zero while some weight is still nonzero, it retries
	/// with a new pick; if all weights are zero, nothing changes.
	/// </summary>
	public void ClearColor(int color)
	{
		int ptr = UnityEngine.Random.Range(0,colorProbability.Count);
		Debug.Log(ptr);
		foreach(string k in colorProbability.Keys){
			if((--ptr)< 0){
				Debug.Log("ClearColor "+k);
				if(colorProbability[k] != 0){
					colorProbability[k] = 0;
					break;
				}else if(colorProbability.Values.Any(v => v != 0)){
					ClearColor(color);
					break;
				}
			}
		}
	}	

	public int CountChain()
	{
		return lastChain;
	}

	/// <summary>
	/// True when any marble in the RevertBack snapshot has the same name as goCheck.
	/// </summary>
	public bool CheckDestroy2(GameObject goCheck)
	{
		bool retVal = false;
		foreach (var mb in marbleCheck)
		{
			if (mb != null && mb.name == goCheck.name)
			{
				retVal = true;
			}
		}
		return retVal;
	}

	public void ClearCheckDestroy()
	{
		marbleCheck = new GameObject[30];
	}
}


/// <summary>
/// Keeps a cap and a live count for each registered enemy, item and coin id and makes random picks
/// that respect them. maxMarble here is the denominator of each pick, so an id with cap c succeeds
/// with chance c/30 once it is tried.
/// </summary>
public class MarbleRandom
{
	private int maxMarble = 30;
	/// <summary>
	/// Counter kept between 0 and its cap by Increase and Decrease.
	/// </summary>
	public class MaxMarble
	{
		public int id;
		public int maxMarble;
		public int countMarble;
		public void Increase()
		{
			if(countMarble < maxMarble){
				countMarble++;
			}
		}

		public void Decrease()
		{
			if(countMarble > 0)
				countMarble--;
		}

		public bool IsNotFull()
		{
			return countMarble < maxMarble;
		}
	}

	public Dictionary<int,MaxMarble> enemyMarble = new Dictionary<int, MaxMarble>();
	public Dictionary<int,MaxMarble> itemMarble = new Dictionary<int, MaxMarble>();
	public Dictionary<int,MaxMarble> coinMarble = new Dictionary<int, MaxMarble>();

	private List<GameObject> marbleScene = new List<GameObject>();
	private Stack<GameObject> marbleSelected = new Stack<GameObject>();
	private List<GameObject> marblePossible = new List<GameObject>();

	public void Add(GameObject gameobject)
	{
		marbleScene.Add(gameobject);
	}
	/// <summary>
	/// Dictionary.Add throws if the id is already registered; AddItem and AddCoin behave the same.
	/// </summary>
	public void AddEnemy(int enemy_id,int enemy_max){
		MaxMarble max = new MaxMarble ();
		max.id = enemy_id;
		max.maxMarble = enemy_max;
		max.countMarble = 0;
		enemyMarble.Add(enemy_id,max);
	}

	public void IncreaseEnemy(int enemy_id){
		if(enemyMarble.ContainsKey(enemy_id)){
			enemyMarble[enemy_id].Increase();
		}
	}
	public void DecreaseEnemy(int enemy_id){
		if(enemyMarble.ContainsKey(enemy_id)){
			enemyMarble[enemy_id].Decrease();
		}
	}
	/// <summary>
	/// Chooses one entry uniformly by position. If it is not full, it succeeds with chance cap/30,
	/// because the integer Random.Range excludes 30; a cap of 6 gives 6/30, or 20%. Success
	/// increments the count and returns the id; otherwise the result is -1, including when no enemy
	/// is registered.
	/// </summary>
	public int RandomEnemy()
	{
		int i = 0;
		int rnd;
		rnd = UnityEngine.Random.Range(0, enemyMarble.Count);
		foreach(MaxMarble m in enemyMarble.Values){
			if(i++ == rnd && m.IsNotFull()){
				if(UnityEngine.Random.Range(0,maxMarble) < m.maxMarble){
					m.Increase();
					return m.id;
				}else{
					break;
				}
			}
		}
		return -1;
	}
	///item
	public void AddItem(int item_id,int item_max){
		MaxMarble max = new MaxMarble ();
		max.id = item_id;
		max.maxMarble = item_max;
		max.countMarble = 0;
		itemMarble.Add(item_id,max);
	}
	
	public void IncreaseItem(int item_id){
		if(itemMarble.ContainsKey(item_id)){
			itemMarble[item_id].Increase();
		}
	}
	public void DecreaseItem(int item_id){
		if(itemMarble.ContainsKey(item_id)){
			itemMarble[item_id].Decrease();
		}
	}
	/// <summary>
	/// Only the first entry in enumeration order is tried, with chance cap/30. On success its count
	/// rises, and the result is that entry's id, or 1 or 2 when more than one item is registered.
	/// </summary>
	public int RandomItem()
	{
		int i = 0;
		int rnd;
		rnd = UnityEngine.Random.Range(0, itemMarble.Count);
		foreach(MaxMarble m in itemMarble.Values){
			if(UnityEngine.Random.Range(0,maxMarble) < m.maxMarble){
				m.Increase();
				if(itemMarble.Keys.Count > 1){
					return UnityEngine.Random.Range(1,3);
				}
				return m.id;

			}else{
				break;
			}
		}
		return -1;
	}
	///Coin
	public void AddCoin(int coin_id,int coin_max){
		MaxMarble max = new MaxMarble ();
		max.id = coin_id;
		max.maxMarble = coin_max;
		max.countMarble = 0;
		coinMarble.Add(coin_id,max);
	}
	
	public void IncreaseCoin(int item_id){
		if(coinMarble.ContainsKey(item_id)){
			coinMarble[item_id].Increase();
		}
	}
	public void DecreaseCoin(int item_id){
		if(coinMarble.ContainsKey(item_id)){
			coinMarble[item_id].Decrease();
		}
	}
	/// <summary>
	/// Only the first entry is tried, with chance cap/30, returning its id or -1; DropMarbles
	/// treats any result above 0 as a coin.
	/// </summary>
	public int RandomCoin()
	{
		int i = 0;
		int rnd;
		rnd = UnityEngine.Random.Range(0, coinMarble.Count);
		foreach(MaxMarble m in coinMarble.Values){
			if(UnityEngine.Random.Range(0,maxMarble) < m.maxMarble){
				m.Increase();
				return m.id;
			}else{
				break;
			}
		}
		return -1;
	}
}

/*
 * Runs one marble-chaining stage. Active loads the stage rules from JSON and starts StartSequence,
 * which drops up to 30 marbles and starts the timer; DropMarbles then places hidden coins. While
 * the mouse button is held, Update grows a chain of same-coloured marbles, each within range of
 * the previous one, and draws links between them. On release, a chain of three or more scores,
 * updates the chain and combo records and is destroyed by DestroyChain, which refills the board.
 * marbleScene, marbleSelected, links and marblePossible are the shared state these steps keep in
 * step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class Controller_Gameplay : Controller {
    public GameObject marbleParent;
    public GameObject startAnimation;
    public GameObject endStage;
    public GameObject timer;
    public GameObject scoreBar;
    public GameObject coinBar;
    public GameObject marblePrefab;
    public GameObject link;
 
    /// <summary>
    /// maxCoin is how many coins the board should hold; currentCoin counts those still hidden in
    /// marbles, and InsertCoins adds the difference.
    /// </summary>
    private int maxCoin;
    private int currentCoin;
    private JSONObject stageJson;
    private int maxChain = 0;

    private int maxCombo = 0;
    private int currentCombo = 0;
        

    private List<GameObject> marbleScene = new List<GameObject>();
    private Stack<GameObject> marbleSelected = new Stack<GameObject>();
    private List<GameObject> marblePossible = new List<GameObject>();
    private Stack<GameObject> links = new Stack<GameObject>();

    private SoundManagement sc;

    /// <summary>
    /// Greatest centre-to-centre distance, in world units, between two marbles that may be chained.
    /// </summary>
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

    void Start()
	{
        // A fixed seed makes UnityEngine.Random give the same sequence of colours, positions and
        // coins every run.
        UnityEngine.Random.seed = 1;

        sc = GameObject.Find("_Interface").GetComponent<SoundManagement>();                   
            
        sc.StartBGM("Stage01", true);                                    
    }

    public override void Active(JSONObject inputJson)
    {
        this.stageJson = inputJson;

        this.scoreBar.GetComponent<Gameplay_Score>().passScore = Convert.ToInt32(inputJson["minScore"].n);
        this.timer.GetComponent<Gameplay_Timer>().StageDuration = Convert.ToInt32(inputJson["duration"].n);
        this.maxCoin = Convert.ToInt32(inputJson["hiddenCoin"].n);
        
        // Color-based Marble Probability Check
        this.colorProbability.Add("Red", inputJson["red"].f);
        this.colorProbability.Add("Yellow", inputJson["yellow"].f);
        this.colorProbability.Add("Green", inputJson["green"].f);
        this.colorProbability.Add("Blue", inputJson["blue"].f);
        this.colorProbability.Add("Purple", inputJson["purple"].f);

        // powerup and powerupQuantity are parallel comma lists: "1,3" with "2,5" gives {1:2, 3:5}.
        // A repeated id makes Add throw, and the quantity list needs at least as many entries as
        // the id list.
        string[] pu = inputJson["powerup"].str.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        string[] maxpu = inputJson["powerupQuantity"].str.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        for(int i=0; i<pu.Length; i++)
        {
            powerUpProbability.Add(int.Parse(pu[i]), int.Parse(maxpu[i]));
        }

        // Enemy
        string[] enm = inputJson["enemy"].str.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        string[] mx = inputJson["enemyQuantity"].str.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < enm.Length; i++)
        {
            enemyProbability.Add(int.Parse(enm[i]), int.Parse(mx[i]));
        }
        StartCoroutine(this.StartSequence());
    }

    public override void Inactive()
    {
    }

    private IEnumerator StartSequence()
    {
        yield return new WaitForSeconds(0.5f);
        this.startAnimation.SetActive(true);

        // The start animation is removed 4 seconds after it appears, independent of the rest of
        // this sequence.
        Destroy(this.startAnimation, 4f);

        // DropMarbles runs as its own coroutine, so the timer starts at once rather than after the
        // last marble lands.
        yield return new WaitForSeconds(1.8f);
        this.StartCoroutine(this.DropMarbles(this.maxMarble));            
        
        this.timer.GetComponent<Gameplay_Timer>().StartTimer();            

        yield return null;
    }

    private IEnumerator DropMarbles(int count)
    {
        // Stops after count marbles or once the board holds maxMarble, whichever comes first; e.g.
        // after a 6-marble chain on a full board, 6 are dropped.
        for (int i = 0; i < count && marbleScene.Count < maxMarble; i++)
        {
            GameObject marble = CreateMarble();

            Vector3 temp = marbleParent.transform.localPosition;

            // Spawn x is uniform in [-200, 200]; the integer Range for y gives 0 to 99.
            temp.x = UnityEngine.Random.Range(-200f, 200f);
            temp.y = UnityEngine.Random.Range(0, 100);

            marble.transform.localPosition = temp;
            marble.transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 359));
            marbleScene.Add(marble);

            yield return new WaitForSeconds(0.015f);
        }

        // Checking for how many coins will be in the stage
        InsertCoins();
    }

    /// <summary>
    /// Returns whether enemy_id is one of the three crystal enemy types, setting the sprite name
    /// only when it is.
    /// </summary>
    private bool SetSpriteName(int enemy_id, UISprite sprite)
    {
        switch (enemy_id)
        {
            case (int)Gameplay_Constants.EnemyType.ENEMY_CHAIN:
                sprite.spriteName = "Crystal Chain";
                return true;
            case (int)Gameplay_Constants.EnemyType.ENEMY_ROCK:
                sprite.spriteName = "Crystal Rock";
                return true;
            case (int)Gameplay_Constants.EnemyType.ENEMY_ICE:
                sprite.spriteName = "Crystal Ice";
                return true;
            default: return false;
        }
    }

    private GameObject CreateMarble()
    {
        // Picks a colour by walking colorProbability and summing weights until the sum reaches the
        // random value: with Red 0.2 and Yellow 0.3, a roll of 0.35 passes 0.2 and stops at 0.5,
        // giving Yellow. If the roll exceeds the total of all weights, no colour, tag or name is
        // set.
        float onLand = UnityEngine.Random.value;
        float probabilityGradient = 0;
        GameObject marble = Instantiate(marblePrefab, marbleParent.transform.position, marblePrefab.transform.rotation) as GameObject;
        marble.transform.parent = marbleParent.transform;

        if (marble == null)
        {
            return null;
        }

        foreach (string currentColor in colorProbability.Keys)
        {
            float currentProbability = colorProbability[currentColor];
            probabilityGradient = probabilityGradient + currentProbability;

            if (onLand <= probabilityGradient)
            {
                marble.GetComponent<UISprite>().spriteName = spritePrefix + currentColor.ToUpper();
                marble.tag = currentColor;
                // Names look like "Red       07": the colour padded to ten characters plus the
                // two-digit board count at creation.
                marble.name = currentColor.PadRight(10, ' ') + marbleScene.Count.ToString("d2");
                break;
            }
        }

        return marble;
    }
 
    private void InsertCoins()
    {
        List<GameObject> chosenMarbles = new List<GameObject>();

        foreach (GameObject possibleMarble in marbleScene)
        {
            if (possibleMarble.GetComponent<Gameplay_Marble>().hasCoin == false)
                chosenMarbles.Add(possibleMarble);
        }

        int coinsNeeded = this.maxCoin - this.currentCoin;
        int possibleMarbles = chosenMarbles.Count;

        // Each coinless candidate gets a coin with probability coinsNeeded / candidates left, so
        // exactly min(coinsNeeded, candidates) coins are placed. With 2 needed among 5, the first
        // marble has chance 2/5; once coinsNeeded equals the candidates left, the chance is 1 and
        // every remaining marble is taken.
        for (int i = 0; i < chosenMarbles.Count; i++)
        {
            if (coinsNeeded == 0) break;

            float randomValue = UnityEngine.Random.value;

            if (randomValue <= ((float)coinsNeeded / (float)possibleMarbles))
            {
                chosenMarbles[i].GetComponent<Gameplay_Marble>().hasCoin = true;
                coinsNeeded--; 
                this.currentCoin++;
            }

            possibleMarbles--;
        }
    }

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            // A zero-direction ray returns the collider under the cursor point.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            
            if (hit.collider == null)
            {
                return;
            }

            // Only the five marble colours are selectable; Untagged marbles waiting to be
            // destroyed are ignored here.
            if (hit.collider.tag != "Red" && hit.collider.tag != "Yellow" && hit.collider.tag != "Green" && hit.collider.tag != "Blue" && hit.collider.tag != "Purple")
            {
                return;
            }

            GameObject marble = hit.collider.gameObject;
            // Starting a chain highlights every same-coloured marble reachable through neighbours
            // within range.
            if (marbleSelected.Count == 0)
            {                
                marbleSelected.Push(marble);
                marble.GetComponent<Gameplay_Marble>().Select(true, marbleSelected.Count);
                marble.GetComponent<Gameplay_Marble>().DisplayChainLength(marbleSelected.Count);
                DeterminePossibilities(marble);

                sc.StartSFX("ContactCrystal", false, 1f);
            }
            else
            {
                GameObject lastMarbleSelected = marbleSelected.Peek();

                // The hovered marble must differ from the chain's end, match its colour and lie
                // within range of it.
                if (marble == lastMarbleSelected) 
                    return;

                if (lastMarbleSelected.tag != marble.tag) 
                    return;

                if (Vector2.Distance(marble.transform.position, lastMarbleSelected.transform.position) > range) 
                    return;                

                // A new marble extends the chain and the chain-length label moves onto it;
                // hovering a marble already in the chain instead cuts the chain back so that
                // marble becomes its end.
                if (!marbleSelected.Contains(marble))
                {
                    marbleSelected.Push(marble);
                    marble.GetComponent<Gameplay_Marble>().Select(true, marbleSelected.Count);
                    lastMarbleSelected.GetComponent<Gameplay_Marble>().DisplayChainLength(0);
                    marble.GetComponent<Gameplay_Marble>().DisplayChainLength(marbleSelected.Count);

                    Link(lastMarbleSelected);
                    sc.StartSFX("ContactCrystal", false, 1f);
                }
                else
                {
                    // Pops from the end until the hovered marble is on top, e.g. with chain
                    // A-B-C-D, hovering B pops D and C, leaving A-B.
                    while (marbleSelected.Count != 0)
                    {
                        GameObject chosenMarble = marbleSelected.Peek();
                        chosenMarble.GetComponent<Gameplay_Marble>().Select(false, marbleSelected.Count);
                        chosenMarble.GetComponent<Gameplay_Marble>().DisplayChainLength(0);
                        marbleSelected.Pop();

                        if (marbleSelected.Peek() == marble)
                        {
                            break;
                        }
                    }

                    marble.GetComponent<Gameplay_Marble>().DisplayChainLength(marbleSelected.Count);
                    // With a null argument Link only trims surplus link objects to match the
                    // shorter chain.
                    Link(null);
                    sc.StartSFX("ContactCrystal", false, 1f);
                }
            }

        }
        else if (Input.GetMouseButtonUp(0))
        {
            // Releasing with fewer than three marbles just clears the selection.
            if (marbleSelected.Count >= 3)
            {
                if (marbleSelected.Count > maxChain)
                {
                    maxChain = marbleSelected.Count;
                }
                    
                // A chain released within maxComboInterval of the previous scoring chain raises
                // the combo; otherwise the combo restarts at 1. lastComboTime starts at -1, so the
                // first chain always begins at 1.
                if (Time.time - lastComboTime > maxComboInterval)
                {
                    currentCombo = 1;
                }
                else
                {
                    currentCombo++;
                }
                                
                lastComboTime = Time.time;

                if (currentCombo > maxCombo)
                {
                    maxCombo = currentCombo;
                }
                
                
                // StartCoroutine runs DestroyChain up to its first yield immediately, so the chain
                // is copied and marbleSelected cleared before ResetMarbleState below; that call
                // then only removes links and highlights.
                StartCoroutine(DestroyChain());
            }

            ResetMarbleState();
        }
    }
    
    private void ResetMarbleState()
    {
        while (links.Count > 0)
        {
            Destroy(links.Pop());
        }

        while (marbleSelected.Count > 0)
        {
            GameObject marble = marbleSelected.Peek();
            marble.GetComponent<Gameplay_Marble>().Select(false, marbleSelected.Count);
            marble.GetComponent<Gameplay_Marble>().DisplayChainLength(0);
            marbleSelected.Pop();
        }

        foreach (GameObject currentMarble in marblePossible)
        {
            // Marbles whose names start with "Monster" keep their highlight state.
            if (currentMarble.name.Substring(0, 7) != "Monster")
            {
                currentMarble.GetComponent<Gameplay_Marble>().Highlight(false);
            }
        }

        marblePossible.Clear();
    }

    // If is placed close to another marble with the same color then it is possible to conduct a chain.
    private void DeterminePossibilities(GameObject marble)
    {
        if (marble == null) return;

        // Recursive flood fill: each same-tag neighbour whose centre is within range is
        // highlighted, added to marblePossible and searched from in turn, and the Contains check
        // stops revisits. The circle query can return colliders whose edge, not centre, is in
        // range, hence the explicit distance check.
        var colliders = Physics2D.OverlapCircleAll(marble.transform.position, this.range);

        for (int i = 0; i < colliders.Length; i++)
        {
            if (Vector3.Distance(colliders[i].transform.position, marble.transform.position) > this.range) continue;
            if (colliders[i].tag != marble.tag || colliders[i].tag == "Untagged") continue;
            if (this.marblePossible.Contains(colliders[i].gameObject)) continue;

            colliders[i].gameObject.GetComponent<Gameplay_Marble>().Highlight(true);
            this.marblePossible.Add(colliders[i].gameObject);
            this.DeterminePossibilities(colliders[i].gameObject);
        }
    }

    private void Link(GameObject lastMarble)
    {
        // Each link joins two consecutive chain marbles, so links should number one less than
        // marbleSelected.
        if (lastMarble != null && marbleSelected.Count > 1)
        {
            GameObject linkObject = Instantiate(link) as GameObject;
            linkObject.transform.parent = marbleParent.transform;
            linkObject.transform.localScale = new Vector3(1, 1, 1);
            linkObject.GetComponent<Gameplay_MarbleLink>().SetLink(lastMarble, marbleSelected.Peek(), marbleSelected.Peek().GetComponent<UISprite>().depth);
            links.Push(linkObject);
        }
        else
        {
            // E.g. after a chain is cut from 5 to 3 marbles, links are popped from 4 down to 2.
            while (links.Count + 1 > marbleSelected.Count)
            {
                Destroy(links.Pop());
            }
        }
    }
    
        
    private IEnumerator DestroyChain()
    {            
        // Score and coins count only before the timer runs out; the chain is removed either way.
        if (timer.GetComponent<Gameplay_Timer>().timesUp == false)
        {
            this.scoreBar.GetComponent<Gameplay_Score>().IncreaseScore(marbleSelected.Count);            
        
            int coins = 0;
            foreach(GameObject m in marbleSelected)
            {
                if (m.GetComponent<Gameplay_Marble>().hasCoin)
                {
                    coins++;
                }
            }
            
            // Collected coins leave currentCoin, so the next InsertCoins places that many new
            // ones.
            this.currentCoin = this.currentCoin - coins;
            this.coinBar.GetComponent<Gameplay_Coin>().IncreaseCoin(coins);
        }
        GameObject[] toBeRemoved = new GameObject[marbleSelected.Count];
        // Stack.CopyTo writes in pop order, so index 0 is the last marble selected.
        marbleSelected.CopyTo(toBeRemoved, 0);
        marbleSelected.Clear();

        foreach (GameObject marble in toBeRemoved)
        {
            if (marble != null)
            {
                // Untagging at once keeps Update and DeterminePossibilities from picking these
                // marbles during the staged removal.
                marble.tag = "Untagged";
            }
        }

        yield return new WaitForEndOfFrame();

        // Walking back from the end destroys the chain in selection order, 0.05 seconds apart, so
        // the last-selected marble gets the large Star effect.
        for (int i = toBeRemoved.Length - 1; i >= 0; i--)
        {
            if (toBeRemoved[i] != null)
            {
				if(i == 0) GetComponent<Gameplay_DestroyEffects>().Star(toBeRemoved[i]); // 별 하나만
				GetComponent<Gameplay_DestroyEffects>().LittleStar(toBeRemoved[i]);
                Destroy(toBeRemoved[i]);
                marbleScene.Remove(toBeRemoved[i]);

                sc.StartSFX("ClearCrystal", false, 1f);

                yield return new WaitForSeconds(this.timeDestroy);
            }
        }

        if (timer.GetComponent<Gameplay_Timer>().timesUp == false)
        {
            // Refills the board up to maxMarble while the stage is still running.
            this.StartCoroutine(this.DropMarbles(this.maxMarble - this.marbleScene.Count));
        }
    }

    // When time is up
    // Execute the EndStage in controller.
    private void EndStage()
    {
        int finalScore = scoreBar.GetComponent<Gameplay_Score>().currentScore;
        int coinReceived = coinBar.GetComponent<Gameplay_Coin>().currentCoin;

        ResetMarbleState();        

        // Disabling colliders and untagging stops further selection while the marbles linger for 2
        // seconds before removal.
        foreach(GameObject marble in marbleScene)
        {
            marble.GetComponent<PolygonCollider2D>().enabled = false;
            marble.tag = "Untagged";
            Destroy(marble, 2f);
        }

        marbleScene.Clear();

        JSONObject t = new JSONObject();
        t.AddField("score", finalScore);
        // finalScore applies the 10% bonus, e.g. 1000 becomes 1100.
        t.AddField("finalScore", finalScore * (1 + bonus));
        t.AddField("coinReceived", coinReceived);
        t.AddField("chain", maxChain);
        t.AddField("combo", maxCombo);

        ClientManagement clientManage = GameObject.Find("_Client").GetComponent(typeof(ClientManagement)) as ClientManagement;
        // Both the success and the failure callback merge the stage data and bonus into the reply
        // and show the end-stage panel, so it opens either way.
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

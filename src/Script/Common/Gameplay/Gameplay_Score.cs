/*
 * Keeps and shows the player's score. IncreaseScore and IncreaseScoreCombo add to currentScore and
 * report the same amount to Gameplay_Stage.AddEncryptScore. Neither adds anything when the stage
 * controller is named SCR_GAMEPLAYADV. FixedUpdate moves displayScore toward currentScore and
 * redraws one digit sprite per character. The score table is requested from ClientManagement at
 * Start, and IncreaseScore needs UpdateScoreTable to have stored it first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Gameplay_Score : MonoBehaviour {

    public GameObject bar;
    public GameObject maskScore;
    public GameObject scoreText;
    public int currentScore;
    /// <summary>
    /// Static, so it is shared across instances: it holds the last count passed to IncreaseScore.
    /// </summary>
    public static int marbleNum;
    private float displayScore = 0;
    private JSONObject scoreTable = null;

    private string spritePrefix = "GG_NUM2_";
    private float offSet = 20f;
    private float increaseRate = 0.05f;
    private float increaseMin = 0.1f;
    public int passScore = 1000;
    private string stringScore;
    List<GameObject> textScore = new List<GameObject>();

    public int baseComboScore = 100;
    public float baseComboSlope = 1.1f;

    void Start() {
        if(scoreTable == null) {
            ClientManagement.GetInstance().Request("GetAll", "ScoreTable", this.scoreTable, this.UpdateScoreTable, null);
        }
        bar.GetComponent<UIProgressBar>().value = 0f;
        stringScore = Convert.ToInt32(displayScore).ToString();
        // displayScore starts at 0, so one digit sprite is created and shown as "0".
        AddDigits();
        textScore[0].GetComponent<UISprite>().spriteName = spritePrefix + '0';

        ClientManagement go = GameObject.Find("_Client").GetComponent(typeof(ClientManagement)) as ClientManagement;

    }

    private void UpdateScoreTable(JSONObject json) {

        this.scoreTable = json;
        // The same table is also handed to Gameplay_DestroyEffects on whichever gameplay screen
        // object exists.
        if (GameObject.Find("SCR_GAMEPLAY") == null) {
            GameObject.Find("SCR_GAMEPLAYADV").GetComponent<Gameplay_DestroyEffects>().scorePoint = json;
        } else {
            GameObject.Find("SCR_GAMEPLAY").GetComponent<Gameplay_DestroyEffects>().scorePoint = json;
        }


    }
    void FixedUpdate() {

        // Each step adds the larger of 0.1 and 5% of the gap. A gap of 1000 adds 50, while a gap
        // of 1 adds 0.1, so the last unit takes about ten steps.
        if (Convert.ToInt32(displayScore) != currentScore) {
            float diff = currentScore - displayScore;
            displayScore += Math.Max(increaseMin, diff * increaseRate);
            stringScore = Convert.ToInt32(displayScore).ToString();

            // Digit sprites are added as the number grows longer and are never removed.
            if (stringScore.Length > textScore.Count) {
                AddDigits();
            }
            for (int i = 0; i < stringScore.Length; ++i) {
                // AddDigits places sprite i further left by 20 * i, so the last list entry is
                // leftmost. For "123", '1' goes to textScore[2] at -40 and '3' to textScore[0] at
                // 0.
                textScore[textScore.Count - 1 - i].GetComponent<UISprite>().spriteName = spritePrefix + stringScore[i];
            }
        }

    }

    /// <summary>
    /// Static; holds the total_point value of the last table row used.
    /// </summary>
    static public int damage = 0;
    public void IncreaseScore(int count) {
        marbleNum = count;
        // count is a 1-based row index, so count 3 reads list[2]. A count of 0, or one beyond the
        // table's length, adds nothing.
        if (scoreTable.list.Count >= count && count != 0) {

            JSONObject temp = scoreTable.list[count-1];
            float tmpScore = temp["total_point"].n;
            float tmpDmg = temp["point"].n;
            int tmpInteger = System.Convert.ToInt32(tmpScore);
            damage = tmpInteger;

            if (Gameplay_Stage.GetInstance().controller.name != "SCR_GAMEPLAYADV") {
                currentScore += tmpInteger;
                Gameplay_Stage.GetInstance().AddEncryptScore(tmpInteger);
            }

        }
    }

    public void IncreaseScoreCombo(int Combo)
    {
        if(Combo > 1 && Gameplay_Stage.GetInstance().controller.name != "SCR_GAMEPLAYADV")
        {
            // With the defaults, Combo 2 gives round(2^1.1 × 100) = 214; a combo of 1 or less adds
            // nothing.
            int comboScore = (int)Mathf.Round(Mathf.Pow(Combo,baseComboSlope) * baseComboScore);
            currentScore += comboScore;
            Gameplay_Stage.GetInstance().AddEncryptScore(comboScore);
        }
    }

    private void AddDigits() {
        
        for (int i = textScore.Count; i < stringScore.Length; ++i) {
            textScore.Add(Instantiate(scoreText) as GameObject);
            textScore[i].transform.parent = maskScore.transform.parent;
            textScore[i].transform.localScale = maskScore.transform.localScale;

            textScore[i].transform.localPosition = maskScore.transform.localPosition + Vector3.left * (offSet * i);
        }
    }

    /// <summary>
    /// The bar is set full if the stage reports success and empty otherwise, with no partial
    /// values.
    /// </summary>
    public void IncreaseSuccessBar() {
        Gameplay_Stage stage = Gameplay_Stage.GetInstance();
        if(stage.IsSuccess()){
            UIProgressBar progress = this.bar.GetComponent<UIProgressBar>();
        progress.value = 1f;
        }else{
            UIProgressBar progress = this.bar.GetComponent<UIProgressBar>();
            progress.value = 0f;
        }
    }
}

/*
 * Shows the current combo count as up to three digit sprites, plus a rank banner from 10 upward
 * and a dimmed stage with cycling flower sprites from 20 upward. A caller sets the public combo
 * field; the next Update forwards it to the stage's marble manager, draws it through Combo and
 * clears the field. Each Combo call restarts a fShowTime countdown. When the countdown runs out,
 * Update resets the display and deactivates the object, which also stops Update until Combo
 * activates it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Gameplay_Combo : MonoBehaviour {
    public UISprite[] number = new UISprite[3];

    public UISprite comboRank;
    public GameObject flower;
    public GameObject dimStage;

    public int combo;
    /// <summary>
    /// Seconds left before the display hides. ResetComboTime(time) sets it to fShowTime plus time.
    /// </summary>
    public float _showtime;
    public float fShowTime = 3.0f;
    public TweenScale tween;

    /// <summary>
    /// These thresholds bound the rank sprite ranges in GetComboRankSpriteName. Combo also compares
    /// against them for exact equality to pick banner width and sounds.
    /// </summary>
    public const int nGood = 10;
    public const int nExellence = 15;
    public const int nFantastic = 20;

    private UISprite[] allFlowersSprite;
    private bool alreadyStartFlower = false;

    void Start()
    {
    }

    void Update()
    {
        // The countdown runs before the combo check. A combo arriving on the frame the timer
        // expires still calls Combo, which reactivates the object and restarts the timer.
        _showtime -= Time.deltaTime;
        if (_showtime <= 0)
        {
            ResetComob();
            gameObject.SetActive(false);

        }


        if (combo != 0)
        {
            Gameplay_Stage.GetInstance().marbleManagement.Combo = combo;
            Combo(combo);
            combo = 0;

        }
    }


    /// <summary>
    /// Clears every digit to zero and hides the rank and flowers. Stopping coroutines and clearing
    /// alreadyStartFlower lets the next combo of 20 or more start a fresh flower loop.
    /// </summary>
    public void ResetComob()
    {
        // big combo number cball
        for (int i = 0; i < number.Length; i++)
        {
            number[i].spriteName = "GG_NUM_0";
        }

        comboRank.gameObject.SetActive(false);
        flower.SetActive(false);

        StopAllCoroutines();
        dimStage.SetActive(false);
        alreadyStartFlower = false;
    }

    public void ResetComboTime()
    {
        _showtime = fShowTime;
    }
    public void ResetComboTime(float time)
    {
        _showtime = fShowTime + time;
    }
    public void Combo(int nCombo)
    {
        gameObject.SetActive(true);
        _showtime = fShowTime;

        tween.ResetToBeginning();
        tween.PlayForward();


        // big combo number cball
        bool isZeroBegin = true;

        // Pads to three digits and hides leading zeros. For example, 7 becomes "007", which hides
        // the first two sprites and shows "7" on the third; 0 hides all three.
        char[] number3 = string.Format("{0:000}", nCombo).ToCharArray();
        for (int i = 0; i < number3.Length; i++)
        {
            if (number3[i] == '0' && isZeroBegin)
            {
                number[i].gameObject.SetActive(false);
            }
            else
            {
                isZeroBegin = false;
                number[i].gameObject.SetActive(true);
                number[i].spriteName = "GG_NUM_" + number3[i];
            }
        }


        // good, execllence, fantastic
        string comboRankSpriteName = GetComboRankSpriteName(nCombo);
        
        // The banner shows for every combo of 10 or more. Width, sound and the fever music are set
        // only when the count equals a threshold exactly, so a combo of 12 keeps the width set at
        // 10.
        if (comboRankSpriteName != "NO_RANK")
        {
            comboRank.gameObject.SetActive(true);
            comboRank.spriteName = comboRankSpriteName;

            if (nCombo == nGood)
            {
                comboRank.width = 146;
                SoundManagement.GetInstance().StartSFX("GG_SFX_Good_01");
            }
            if (nCombo == nExellence)
            {
                comboRank.width = 292;
                SoundManagement.GetInstance().StartSFX("GG_SFX_Excellenct_01");
            }
            if (nCombo == nFantastic)
            {
                comboRank.width = 292;
                SoundManagement.GetInstance().StartSFX("GG_SFX_Fantastic_01");
                SoundManagement.GetInstance().PushBGM("GG_BGM_Gameplay_Fever", true);
            }

            // At exactly 10 or 15, the banner parent's scale tween restarts from the beginning
            // before playing. At other counts, PlayForward continues from wherever the tween
            // currently is.
            switch(nCombo)
            {
                case nGood:
                case nExellence:
                    comboRank.gameObject.transform.parent.GetComponent<TweenScale>().ResetToBeginning();
                    break;
            }
            comboRank.gameObject.transform.parent.GetComponent<TweenScale>().PlayForward();

        }        


        // alreadyStartFlower ensures only one flower coroutine runs while later combos stay at 20
        // or more.
        if (nCombo >= nFantastic)
        {
            dimStage.SetActive(true);
            flower.SetActive(true);

            if (!alreadyStartFlower)
            {
                alreadyStartFlower = true;
                StartCoroutine(StartFlowerEffect());
            }
        }
    }

    /// <summary>
    /// Below 10 gives no rank, 10–14 good, 15–19 excellent, and 20 or more fantastic.
    /// </summary>
    string GetComboRankSpriteName(int nCombo)
    {
        if (nCombo < nGood)             return "NO_RANK";
        if (nCombo < nExellence)        return "GG_OBJ_EFX_GOOD01";
        if (nCombo < nFantastic)        return "GG_OBJ_EFX_EXCELLENT01";

        return "GG_OBJ_EFX_FANTASTIC01";
    }

    /// <summary>
    /// Every 0.1 s, moves each flower sprite one step through the cycle 01→02→03→04→01; sprites
    /// with other names are left alone. Children, including inactive ones, are collected once. The
    /// loop runs until StopAllCoroutines in ResetComob or until the object is deactivated.
    /// </summary>
    public IEnumerator StartFlowerEffect()
    {
        while (true)
        {
            if (allFlowersSprite == null)
            {
                allFlowersSprite = flower.GetComponentsInChildren<UISprite>(true);
            }

            foreach (UISprite flowerSprite in allFlowersSprite)
            {
                switch (flowerSprite.spriteName)
                {
                    case "GG_OBJ_EFX_FLOWER01":
                        flowerSprite.spriteName = "GG_OBJ_EFX_FLOWER02";
                        break;

                    case "GG_OBJ_EFX_FLOWER02":
                        flowerSprite.spriteName = "GG_OBJ_EFX_FLOWER03";
                        break;

                    case "GG_OBJ_EFX_FLOWER03":
                        flowerSprite.spriteName = "GG_OBJ_EFX_FLOWER04";
                        break;

                    case "GG_OBJ_EFX_FLOWER04":
                        flowerSprite.spriteName = "GG_OBJ_EFX_FLOWER01";
                        break;
                }
            }

            yield return new WaitForSeconds(0.1f);
        }
    }
}

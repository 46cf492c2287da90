/*
 * Shows a coin total as a row of digit sprites that counts up toward currentCoin instead of
 * jumping. IncreaseCoin only moves the target. FixedUpdate steps displayCoin toward the target and
 * redraws the digits, and AddDigits adds sprites whenever the number gains a digit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Gameplay_Coin : MonoBehaviour {

    public GameObject maskCoin;
    public GameObject coinText;

    List<GameObject> textCoin = new List<GameObject>();


    public int currentCoin;
    float displayCoin;
    string stringCoin;
    string spritePrefix = "GG_NUM2_";
    float offSet = 20.0f;
    float increaseRate = 0.05f;
    float increaseMin = 0.1f;

	void Start () 
    {
        currentCoin = 0;
        displayCoin = 0.0f;

        stringCoin = Convert.ToInt32(displayCoin).ToString();

        AddDigits();

        textCoin[0].GetComponent<UISprite>().spriteName = spritePrefix + '0';
	}

    void FixedUpdate()
    {
        if (Convert.ToInt32(displayCoin) != currentCoin)
        {
            // Each step adds 5% of the remaining gap, but never less than 0.1. A gap of 100 adds
            // 5, while a gap of 1 adds 0.1. The loop ends once the rounded displayCoin equals
            // currentCoin.
            float diff = currentCoin - displayCoin;
            displayCoin += Math.Max(increaseMin, diff*increaseRate);

            stringCoin = Convert.ToInt32(displayCoin).ToString();

            if (stringCoin.Length > textCoin.Count)
                AddDigits();

            for (int i = 0; i < stringCoin.Length; i++)
            {
                // stringCoin[0] is the most significant digit and lands on the last sprite, which
                // sits furthest left. When Count equals the string length, each digit lines up
                // with its place.
                textCoin[textCoin.Count - 1 - i].GetComponent<UISprite>().spriteName = spritePrefix + stringCoin[i];
            }
        }

    }

    public void IncreaseCoin(int coin)
    {
        currentCoin+=coin;
    }


    /// <summary>
    /// Creates sprites only for missing positions, from the current Count up to the string length.
    /// Sprite i goes under maskCoin's parent, offSet*i units left of maskCoin, so index 0 is the
    /// rightmost digit.
    /// </summary>
    void AddDigits()
    {


        for (int i = textCoin.Count; i < stringCoin.Length; i++)
        {
            textCoin.Add( Instantiate(coinText) as GameObject);
            textCoin[i].transform.parent = maskCoin.transform.parent;
            textCoin[i].transform.localScale = maskCoin.transform.localScale;
            textCoin[i].transform.localPosition = maskCoin.transform.localPosition + Vector3.left * (offSet * i);
        }
    }
}

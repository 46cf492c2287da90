/*
 * Shows one daily-reward slot: SetData takes the icon's sprite name from imgPrize, rewinds and
 * disables the icon's rotation tween, then writes the count label.
 */
using UnityEngine;

public class DailyReward : MonoBehaviour {

public UISprite image;
public UILabel text;
public UISprite get;

public void SetData(int reward, int amount)
{

 image.spriteName = imgPrize(reward);
 image.gameObject.GetComponent<TweenRotation>().ResetToBeginning();
image.gameObject.GetComponent<TweenRotation>().enabled = false;	
// Reward 4 always reads x01 whatever the amount; other amounts pad to two digits, so 5 becomes
// x05.
if (reward != 4)
	{
	text.text = "x" + amount.ToString("D2");
	}
	else
	{
	text.text = "x01";
	}
}

public string imgPrize(int reward)
{
	string tempName;
	
	if (reward == 1)
	{
		tempName = "GG_UI_DIAMOND_ICON01";
	}
	else if (reward == 2)
	{
		tempName = "GG_UI_COIN_ICON01";
	}
	else if (reward == 3)
	{
		tempName = "GG_UI_STM_ICON01";
	}
	else if (reward == 4)
	{
		tempName = "GG_UI_CROWN_ICON01";
	}
	else
	{
		tempName = string.Empty;
	}
	
	return tempName;
}
}

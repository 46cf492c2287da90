/*
 * Holds one prize's name, image URL, description, number and amount, together with its reward
 * image and amount label; it has no logic.
 */
using UnityEngine;

public class Prize : MonoBehaviour
{
	//-- variables

	public string		prizeName;
	public string		prizeImgUrl;
	public string		prizeDesc;
	public int			prizeNo;
	public int			amount;

	//-- components

	public Component_SpinRewardImg	ComponentSpinReward;
	public	UILabel					amountLabel;
}

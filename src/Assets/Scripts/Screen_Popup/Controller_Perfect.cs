/*
 * Appends a diamond amount to the label's current text on each call.
 */
using System.Timers;
using UnityEngine;

public class Controller_Perfect : Controller
{    
    public UILabel diamondLabel;

	public void SetDiamondLabel (int diamondAmount)
    {
        this.diamondLabel.text += diamondAmount.ToString();
	}
}

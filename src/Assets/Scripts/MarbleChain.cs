/*
 * Holds a matched chain of marbles as a stack and destroys them one per interval, starting from
 * the top, with star and score effects. On the chain's last marble it may drop a special item
 * instead of destroying the marble.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MarbleChain : Stack<GameObject> 
{
	public bool		countCombo = true;
	public bool		countTurn = true;
	
	public bool		bDropDestroy2 = false;
	public bool		bDropDestroy4 = false;
	
	private bool	isFirstMarble = true;
	
	private	float	fTime = 0f;
	
	private int		scoreNum = 0;
	
	private string _color = "None";
	
	private Vector3	firstPos = Vector3.zero;
	private Vector3	secondPos = Vector3.zero;
	
	public string	Color
	{
		get
		{
			return _color;
		}
		
		set
		{
			if (value != "None")
				_color = value;
		}
	}
	
	public string	chainColor = "None";
	
	public float	fDestoryChain = 0.1f;
	
	/// <summary>
	/// Pops one marble each time the accumulated time passes fDestoryChain. scoreNum counts up 0,
	/// 1, 2 and so on for each marble, and resets after the last one, when Count reaches 0.
	/// </summary>
	public void Update (float fElaspedTime)
	{
		fTime += fElaspedTime;
		
		if (fTime > fDestoryChain)
		{
			fTime = 0;
			
			Gameplay_Stage gStage = Gameplay_Stage.GetInstance();
		
			GameObject Marble = Pop();
		
			if (Marble != null)
			{
				gStage.destroyEffects.LittleStar(Marble);
				gStage.destroyEffects.Score(Marble, scoreNum);
				scoreNum++;
				
				if (isFirstMarble)
				{
					isFirstMarble = false;
					
					firstPos = Marble.transform.localPosition;
				}
					
				if (Count == 0)
				{
					secondPos = Marble.transform.localPosition;
					
					gStage.destroyEffects.Star(Marble);
					scoreNum = 0;
				}
				
				Gameplay_Marble component = Marble.GetComponent<Gameplay_Marble>();
				
				if (component != null)
				{
					component.Select(false, 0);
					component.Highlight(false);
					
					component.DisplayChainLength(0);
					
					if (component.DestroyMarble())
					{
						if (component.Color != "None")
							chainColor = component.Color;
						
						if (bDropDestroy4 && Count == 0)
							component.DropItem(Gameplay_Marble.marbleType.Item_Destroy_All);
						else if (bDropDestroy2 && Count == 0)
						{
							// This is the distance from the first popped marble to the last popped
							// one, in local units. For example, (0,0) to (300,0) gives 300, which
							// drops an L item, while (0,0) to (100,0) gives 100, which drops a T
							// item.
							if (Vector2.Distance(firstPos, secondPos) >= 225)
								component.DropItem(Gameplay_Marble.marbleType.Item_Destroy_L);
							else
								component.DropItem(Gameplay_Marble.marbleType.Item_Destroy_T);
						}
						else
							gStage.DestroyMarble(Marble);
					}
					gStage.StartSFX("GG_SFX_Marble_Break_01", false, 0.4f);
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the marble below the top, because CopyTo writes in pop order. With fewer than two
	/// marbles it returns the top marble itself.
	/// </summary>
	public GameObject PrevMarble()
	{
		GameObject[]	tempArray = new GameObject[30];
		
		CopyTo(tempArray, 0);
				
		if (Count < 2)
			return Peek();
				
		return tempArray[1];
	}
}

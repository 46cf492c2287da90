/*
 * Shows or hides one map's stage buttons and the dots joining them according to progress, and sets
 * how many stars are lit for one stage.
 */
using UnityEngine;
using System.Collections.Generic;

public class Button_Land_Config : MonoBehaviour {
	public int Button_Map;
	public List<GameObject> Land = new List<GameObject>();
	public List<GameObject> Dot = new List<GameObject>();
	public List<Button_Land_Starstage> starstage = new List<Button_Land_Starstage>();
	public void ShowLand(int map, int stage)
	{
		for(int i = 0; i < Land.Count; i++)
		{
			// Buttons before the reached stage show, and every button shows once play is past this
			// map; e.g. stage 3 shows buttons 0 to 2.
			if(i<stage || this.Button_Map<map)
			{
				Land[i].SetActive(true);
			}
			else if(name == "LandAdv")
			{
				// On LandAdv, locked buttons stay visible but unclickable, with a fixed sprite and
				// no stars.
				Land[i].SetActive(true);
				Land[i].GetComponent<BoxCollider2D>().enabled = false;
				Land[i].transform.FindChild("button").GetComponent<UISprite>().spriteName = "GG_UI_LAND_STAGE00";
				Land[i].transform.FindChild("stagestar").gameObject.SetActive(false);
			}
			else
			{
				Land[i].SetActive(false);
			}
		}
		
		for(int i = 0; i < Dot.Count; i++)
		{
			// There is one dot fewer than buttons, so stage 3 shows dots 0 and 1.
			if(i<stage-1 || this.Button_Map<map)
			{
				Dot[i].SetActive(true);
			}
			else
			{
				Dot[i].SetActive(false);
			}
		}
	}
	
	public void SetStar(int stage, int star)
	{
		foreach(var stageStars in starstage)
		{
			// Sorting by name decides which objects count as the first stars to light.
			stageStars.star.Sort(delegate(GameObject x, GameObject y) {
				return x.name.CompareTo(y.name);
			});
			if(stageStars.stage==stage) 
			{
				for(int i=0; i<stageStars.star.Count; i++)
				{
					if(i<star)
					{
						stageStars.star[i].SetActive(true);
					}
					else
					{
						stageStars.star[i].SetActive(false);
					}
				}
				break;
			}
				
		}
	}
	void Start () {
	
	}
	
	void Update () {
	
	}
}

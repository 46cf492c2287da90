/*
 * Drives a princess skill button: it counts down a cooldown, shows it as a sprite fill and a
 * remaining-use label, and fires skills on click. InitPrincess must run first to set the sprites,
 * the cooldown length and the skill list; each InitSkill call adds to that list, which the AllOut
 * type runs in full. Clicking uses one of three charges and restarts the cooldown; ResetSkillCount
 * restores the charges.
 */
using UnityEngine;
using System.Collections.Generic;

public class Button_Princess : MonoBehaviour {
	public Princess_Const.PRINCESS_SKILL princess_skill;
	public UIProgressBar progress;
	public UISprite princess_sprite;
	public UISprite princess_spriteBG;
	public UILabel useRemain;
	public TweenScale tween;
	/// <summary>
	/// Filled only by InitSkill, and used only when the button's type is AllOut.
	/// </summary>
	private List<Princess_Skill_Base> skills = new List<Princess_Skill_Base>();
	public float value = 0;
	public float timerefresh = 0f;
	public float delaytime = 0f;
	public bool bActive = true;
	public int hitNum = 3;
	
	// Use this for initialization
	void Start () {
		progress = GetComponentInChildren<UIProgressBar>();
	}
	
	// Update is called once per frame
	void Update () {
		if(bActive==false)
		{
			// The cooldown ends on the frame that would pass delaytime, and timerefresh is clamped
			// to it so the fill reads exactly 1; the tween then plays as a ready cue. E.g.
			// delaytime 5, timerefresh 4.99 and a 0.02 frame give ready.
			if(timerefresh+Time.deltaTime>delaytime)
			{
				bActive = true;
				timerefresh = delaytime;
				tween.ResetToBeginning();
				tween.PlayForward();
			}
			else
				timerefresh += Time.deltaTime;
				
		}
		if(princess_sprite!=null)
		{
			// The fill rises from 0 after a click to 1 when ready, and starts full because
			// InitSkill sets timerefresh to delaytime.
			princess_sprite.fillAmount = timerefresh/delaytime;
		}
		if(useRemain!=null)
		{
			useRemain.text = hitNum.ToString();
		}
	}
	
	public void OnClick()
	{
		// Both a finished cooldown and a remaining charge are needed; otherwise a click does
		// nothing.
		if(bActive==true && hitNum > 0)
		{
			hitNum -= 1;
			bActive = false;
			timerefresh = 0;
			//ALl out
			if(princess_skill == Princess_Const.PRINCESS_SKILL.Princess_Skill_AllOut)
			{
				foreach(Princess_Skill_Base s in skills)
				{
					s.Execute();
				}
			}
			else
			{
				// Other types build a new skill on each click, from a blank Princess rather than
				// the one given to InitPrincess.
				Princess_Skill_Base skill = CreateSkill(princess_skill);
				if(skill!=null) 
					skill.Execute();
			}
			
			if(hitNum==0)
			{
				// The sprite stays hidden until ResetSkillCount.
				princess_sprite.enabled = false;
			}
		}
	}
	
	public void ResetSkillCount()
	{
		hitNum = 3;
		princess_sprite.enabled = true;
	}
	
	public void InitPrincess(Princess p)
	{
		string sprite = Princess.GetSprite(p.princess_id);
		princess_sprite.spriteName = sprite;
		princess_spriteBG.spriteName = sprite;
		InitSkill(p);
	}
	
	public void InitSkill(Princess p)
	{
		Princess_Skill_Base skill = CreateSkill(p.skill_id, p);
		if(skill!=null)
		{
			skills.Add(skill);
		}
		this.value = p.skill_value;
		this.delaytime = p.delaytime;
		timerefresh = delaytime;
	}
	
	public Princess_Skill_Base CreateSkill(string skill, Princess p)
	{
		// Only the first four characters are compared, so any id starting with a listed code
		// matches, e.g. "atk1_b" gives the circle skill; an unknown code returns null and
		// InitSkill adds nothing.
		if(string.Compare(skill, 0, "atk1", 0, "atk1".Length) == 0)
		{
			return new Princess_Skill_DestoryCircel(p);
		}
		else if(string.Compare(skill, 0, "atk2", 0, "atk2".Length) == 0)
		{
			return new Princess_Skill_DestoryLine(p);
		}
		else if(string.Compare(skill, 0, "atk6", 0, "atk6".Length) == 0)
		{
			return new Princess_Skill_DestoryHorizontal(p);
		}
		else if(string.Compare(skill, 0, "atk3", 0, "atk3".Length) == 0)
		{
			return new Princess_Skill_RemoveIce(p);
		}
		else if(string.Compare(skill, 0, "atk4", 0, "atk4".Length) == 0)
		{
			return new Princess_Skill_RemoveEnemy(p);
		}
		else if(string.Compare(skill, 0, "atk5", 0, "atk5".Length) == 0)
		{
			return new Princess_Skill_DestoryRandom(p);
		}
		else if(string.Compare(skill, 0, "slw1", 0, "slw1".Length) == 0)
		{
			return new Princess_Skill_StopTime(p);
		}
		else if(string.Compare(skill, 0, "sch2", 0, "sch2".Length) == 0)
		{
			return new Princess_Skill_AddCoin(p);
		}
		else if(string.Compare(skill, 0, "chg1", 0, "chg1".Length) == 0)
		{
			return new Princess_Skill_ChangeColorRandom(p);
		}
		return null;
	}
	
	public Princess_Skill_Base CreateSkill(Princess_Const.PRINCESS_SKILL id)
	{
		Princess p = new Princess();
		switch(id)
		{
			case Princess_Const.PRINCESS_SKILL.Princess_Skill_DestoryCircle:
				return new Princess_Skill_DestoryCircel(p);
			case Princess_Const.PRINCESS_SKILL.Princess_Skill_DestoryLine:
				return new Princess_Skill_DestoryLine(p);
			case Princess_Const.PRINCESS_SKILL.Princess_Skill_DestoryHorizontal:
				return new Princess_Skill_DestoryHorizontal(p);
			case Princess_Const.PRINCESS_SKILL.Princess_Skill_RemoveIce:
				return new Princess_Skill_RemoveIce(p);
			case Princess_Const.PRINCESS_SKILL.Princess_Skill_RemoveEnemy:
				return new Princess_Skill_RemoveEnemy(p);
			case Princess_Const.PRINCESS_SKILL.Princess_Skill_DestoryRandom:
				return new Princess_Skill_DestoryRandom(p);
			case Princess_Const.PRINCESS_SKILL.Princess_Skill_StopTime:
				return new Princess_Skill_StopTime(p);
			case Princess_Const.PRINCESS_SKILL.Princess_Skill_AddCoin:
				return new Princess_Skill_AddCoin(p);
			case Princess_Const.PRINCESS_SKILL.Princess_Skill_ChangeColorRandom:
				return new Princess_Skill_ChangeColorRandom(p);
		}
		return null;
	}
}

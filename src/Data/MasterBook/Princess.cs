/*
 * Holds one princess record loaded from JSON and turns princess ids and skill ids into asset
 * names. Set(JSONObject) fills a record from JSON fields, and Set(Princess) copies one record into
 * another, which PrincessManagement relies on to store and refresh its entries. The three id
 * helpers share one normalisation: the last decimal digit picks a form, so the id is rounded down
 * to its tens and shifted by 0, 100 or 200 before it is matched against
 * Princess_Const.PRINCESS_ID. getPricessGameplayEffect reads the family prefix and level digit of
 * a skill id, and Princess_Skill_Base.PlayPrincess shows its result as a skill's opening effect.
 */
using UnityEngine;
using System;

public class Princess {
	/// <summary>
	/// Level thresholds 3 and 7; the id helpers below repeat the same numbers as literals when they
	/// map a last digit to a form.
	/// </summary>
	public const int lvToEvo1 = 3;
	public const int lvToEvo2 = 7;
	
	public int id;
	public string name;
	public string details;
	public int level;
	public int typeid;
	
	public int princess_id;
	/// <summary>
	/// Eight-character id such as atk10005: the first four characters name the skill family and the
	/// last one the level, as getPricessGameplayEffect reads it.
	/// </summary>
	public string skill_id;
	public int skill_lv;
	/// <summary>
	/// Copied into Princess_Skill_Base.value, and each skill reads it differently: seconds of
	/// special coins, number of recoloured marbles, or ten times the circle radius.
	/// </summary>
	public float skill_value;
	public float delaytime;
	
	/// <summary>
	/// Exp reports levelCount as a fraction of levelup; both come from optional JSON keys and keep
	/// their old values when a key is absent.
	/// </summary>
	public float levelup;
	public float levelCount;
	/// <summary>
	/// Slot order from the JSON; 0 when slot_order is absent or null.
	/// </summary>
	public int slot;
	
	public Princess()
	{
		
	}
	
	/// <summary>
	/// Progress fraction, e.g. levelCount 3 and levelup 12 give 0.25; a levelup of zero or below
	/// returns 0 instead of dividing by zero.
	/// </summary>
	public float Exp {
		get {
			return (levelup > 0f)?(levelCount / levelup) : (0f);
		}
	}
	
	/// <summary>
	/// Copies every field of _p into this instance, so callers holding this reference see the new
	/// values; a null _p leaves the record unchanged.
	/// </summary>
	public void Set(Princess _p)
	{
		if (_p != null) {
			id = _p.id;
			name = _p.name;
			details = _p.details;
			princess_id = _p.princess_id;
			level = _p.level;
			typeid = _p.typeid;
			
			skill_id = _p.skill_id;
			skill_lv = _p.skill_lv;
			skill_value = _p.skill_value;
			delaytime = _p.delaytime;
			
			levelCount = _p.levelCount;
			levelup = _p.levelup;
			slot = _p.slot;
		}
	}
	
	public void Set(JSONObject json)
	{
		// Convert.ToInt32 on the float n rounds to the nearest integer, ties to even, rather than
		// truncating.
		id = Convert.ToInt32(json["p_id"].n);
		name = json["name"].str;
		details = json["details"].str;
		princess_id = Convert.ToInt32(json["princess_id"].n);
		typeid = Convert.ToInt32(json["type_id"].n);
		
		skill_id = json["skill_id"].str;
		skill_lv = Convert.ToInt32(json["skill_lv"].n);
		skill_value = json["skill_value"].n;
		delaytime = json["delay"].n;
		
		// No level key is read; the level is taken from skill_lv.
		level = skill_lv;
		
		// Optional fields: when missing, the previous values stay, so reusing an instance can
		// carry old progress over.
		if (json.HasField("lv_count")) {
			levelCount = json["lv_count"].n;
		}
		if (json.HasField("skill_lvup")) {
			levelup = json["skill_lvup"].n;
		}
		
		// slot_order may be absent or JSON null; both give slot 0.
		if (json.HasField("slot_order") && !json["slot_order"].IsNull) {
			slot = Convert.ToInt32(json["slot_order"].n);
		}
		else {
			slot = 0;
		}
	}
	
	/// <summary>
	/// Maps a princess id to its UI sprite name. Example: 1002 ends in 2 and becomes 1000 (CHAR01);
	/// 1004 becomes 1000 + 100 = 1100 (CHAR01_2); 1007 becomes 1200 (CHAR01_3). Ids ending in 8 or
	/// 9 skip normalisation and keep their raw value.
	/// </summary>
	public static string GetSprite(int princess_id)
	{
		if (princess_id % 10 < 3) {
            princess_id = (princess_id / 10) * 10;
        }
        else if (princess_id % 10 < 7) {
            princess_id = (princess_id / 10) * 10 + 100;
        }
        else if (princess_id % 10 == 7) {
            princess_id = (princess_id / 10) * 10 + 200;
        }
        
		// Only the three forms of characters 01 to 07 have names here; CHAR08, CHAR10, the dialog
		// values and unknown ids fall through to string.Empty.
		switch ((Princess_Const.PRINCESS_ID)princess_id) {
		case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR01:				return "GG_UI_PRINCESS_CHAR01";
		case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR01_2:			return "GG_UI_PRINCESS_CHAR01_2";
		case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR01_3:			return "GG_UI_PRINCESS_CHAR01_3";
		case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR02:				return "GG_UI_PRINCESS_CHAR02";
		case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR02_2:			return "GG_UI_PRINCESS_CHAR02_2";
		case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR02_3:			return "GG_UI_PRINCESS_CHAR02_3";
		case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR03:				return "GG_UI_PRINCESS_CHAR03";
		case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR03_2:			return "GG_UI_PRINCESS_CHAR03_2";
		case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR03_3:			return "GG_UI_PRINCESS_CHAR03_3";
		case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR04:				return "GG_UI_PRINCESS_CHAR04";
		case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR04_2:			return "GG_UI_PRINCESS_CHAR04_2";
		case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR04_3:			return "GG_UI_PRINCESS_CHAR04_3";
		
		case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR05:				return "GG_UI_PRINCESS_CHAR05";
		case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR05_2:			return "GG_UI_PRINCESS_CHAR05_2";
		case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR05_3:			return "GG_UI_PRINCESS_CHAR05_3";
		case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR06:				return "GG_UI_PRINCESS_CHAR06";
		case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR06_2:				return "GG_UI_PRINCESS_CHAR06_2";
		case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR06_3:				return "GG_UI_PRINCESS_CHAR06_3";
		case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR07:				return "GG_UI_PRINCESS_CHAR07";
		case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR07_2:				return "GG_UI_PRINCESS_CHAR07_2";
		case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR07_3:				return "GG_UI_PRINCESS_CHAR07_3";
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Builds a resource path with the same normalisation, e.g. 2005 becomes 2100 and gives
	/// Princess/GG_UI_PRINCESS_CHAR02_2_FULL. An id that matches no enum member is formatted as its
	/// number, so 1008 gives Princess/1008_FULL.
	/// </summary>
	public static string GetSpriteFull(int princess_id)
	{
		if (princess_id % 10 < 3) {
            princess_id = (princess_id / 10) * 10;
        }
        else if (princess_id % 10 < 7) {
            princess_id = (princess_id / 10) * 10 + 100;
        }
        else if (princess_id % 10 == 7) {
            princess_id = (princess_id / 10) * 10 + 200;
        }
        
		return "Princess/" + ((Princess_Const.PRINCESS_ID)princess_id).ToString() + "_FULL";
	}
	
	/// <summary>
	/// Returns the enum name for any character value, including CHAR08 and CHAR10, which GetSprite
	/// does not cover.
	/// </summary>
	public static string GetPrincessSlotChar(int id)
	{
		if (id % 10 < 3) {
            id = (id / 10) * 10;
        }
        else if (id % 10 < 7) {
            id = (id / 10) * 10 + 100;
        }
        else if (id % 10 == 7) {
            id = (id / 10) * 10 + 200;
        }
        
		Princess_Const.PRINCESS_ID pid = (Princess_Const.PRINCESS_ID)id;
        switch (pid) {
        case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR01:
        case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR01_2:
        case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR01_3:
        case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR02:
        case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR02_2:
        case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR02_3:
        case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR03:
        case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR03_2:
        case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR03_3:		
        case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR04:
        case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR04_2:
        case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR04_3:
        
        case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR05:
        case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR05_2:
        case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR05_3:
        case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR06:
        case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR06_2:
        case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR06_3:
        case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR07:
        case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR07_2:
        case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR07_3:
        
        case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR08:
        case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_CHAR10:
        	return pid.ToString();
        }
        pid = (Princess_Const.PRINCESS_ID)id;
		switch (pid) {
		case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_DIALOG01:
		case Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_DIALOG02:
			return pid.ToString();
		}
		// Every id that matched no case above ends here with the DIALOG02 name.
		return Princess_Const.PRINCESS_ID.GG_UI_PRINCESS_DIALOG02.ToString();
	}
	
	/// <summary>
	/// Picks the opening effect for a skill id in two steps: a case-insensitive match of the first
	/// four characters against a family prefix, then a one-character compare at index 7 against
	/// that family's Lv3, Lv6 and Lv7 ids. Digits below 3 get the base effect, 3 to 6 the 2
	/// variant, 7 the 3 variant. Example: atk10005 matches atk1, and 5 is not below 3 but is at
	/// most 6, so the result is Effect_Princess_Skill_DestoryCircle2.
	/// </summary>
	public static string getPricessGameplayEffect(string skill_id)
	{
		// Stays empty when no family prefix matches or the level digit is above 7.
		string effectname = string.Empty;
		
		// The nine prefixes share no leading four characters, so the order of these branches does
		// not change the result.
		if (string.Compare(skill_id, 0, Princess_Const.Skill_DestoryCircle, 0, Princess_Const.Skill_DestoryCircle.Length, true) == 0) {
			if (string.Compare(skill_id, 7, Princess_Const.Skill_DestoryCircleLv3, 7, 1, true) < 0) {
				effectname = "Effect_Princess_Skill_DestoryCircle";
			}
			else if (string.Compare(skill_id, 7, Princess_Const.Skill_DestoryCircleLv6, 7, 1, true) <= 0) {
				effectname = "Effect_Princess_Skill_DestoryCircle2";
			}
			else if (string.Compare(skill_id, 7, Princess_Const.Skill_DestoryCircleLv7, 7, 1, true) == 0) {
				effectname = "Effect_Princess_Skill_DestoryCircle3";
			}
		}
		else if (string.Compare(skill_id, 0, Princess_Const.Skill_DestoryLine, 0, Princess_Const.Skill_DestoryLine.Length, true) == 0) {
			if (string.Compare(skill_id, 7, Princess_Const.Skill_DestoryLineLv3, 7, 1, true) < 0) {
				effectname = "Effect_Princess_Skill_DestoryLine";
			}
			else if (string.Compare(skill_id, 7, Princess_Const.Skill_DestoryLineLv6, 7, 1, true) <= 0) {
				effectname = "Effect_Princess_Skill_DestoryLine2";
			}
			else if (string.Compare(skill_id, 7, Princess_Const.Skill_DestoryLineLv7, 7, 1, true) == 0) {
				effectname = "Effect_Princess_Skill_DestoryLine3";
			}
		}
		else if (string.Compare(skill_id, 0, Princess_Const.Skill_DestoryHorizontal, 0, Princess_Const.Skill_DestoryHorizontal.Length, true) == 0) {
			if (string.Compare(skill_id, 7, Princess_Const.Skill_DestoryHorizontalLv3, 7, 1, true) < 0) {
				effectname = "Effect_Princess_Skill_DestoryHorizontal";
			}
			else if (string.Compare(skill_id, 7, Princess_Const.Skill_DestoryHorizontalLv6, 7, 1, true) <= 0) {
				effectname = "Effect_Princess_Skill_DestoryHorizontal2";
			}
			else if (string.Compare(skill_id, 7, Princess_Const.Skill_DestoryHorizontalLv7, 7, 1, true) == 0) {
				effectname = "Effect_Princess_Skill_DestoryHorizontal3";
			}
		}
		else if (string.Compare(skill_id, 0, Princess_Const.Skill_DestoryRandom, 0, Princess_Const.Skill_DestoryRandom.Length, true) == 0) {
			if (string.Compare(skill_id, 7, Princess_Const.Skill_DestoryRandomLv3, 7, 1, true) < 0) {
				effectname = "Effect_Princess_Skill_DestoryRandom";
			}
			else if (string.Compare(skill_id, 7, Princess_Const.Skill_DestoryRandomLv6, 7, 1, true) <= 0) {
				effectname = "Effect_Princess_Skill_DestoryRandom2";
			}
			else if (string.Compare(skill_id, 7, Princess_Const.Skill_DestoryRandomLv7, 7, 1, true) == 0) {
				effectname = "Effect_Princess_Skill_DestoryRandom3";
			}
		}
		
		else if (string.Compare(skill_id, 0, Princess_Const.Skill_StopTime, 0, Princess_Const.Skill_StopTime.Length, true) == 0) {
			if (string.Compare(skill_id, 7, Princess_Const.Skill_StopTimeLv3, 7, 1, true) < 0) {
				effectname = "Effect_Princess_Skill_StopTime";
			}
			else if (string.Compare(skill_id, 7, Princess_Const.Skill_StopTimeLv6, 7, 1, true) <= 0) {
				effectname = "Effect_Princess_Skill_StopTime2";
			}
			else if (string.Compare(skill_id, 7, Princess_Const.Skill_StopTimeLv7, 7, 1, true) == 0) {
				effectname = "Effect_Princess_Skill_StopTime3";
			}
		}
		else if (string.Compare(skill_id, 0, Princess_Const.Skill_AddCoin, 0, Princess_Const.Skill_AddCoin.Length, true) == 0) {
			if (string.Compare(skill_id, 7, Princess_Const.Skill_AddCoinLv3, 7, 1, true) < 0) {
				effectname = "Effect_Princess_Skill_AddCoin";
			}
			else if (string.Compare(skill_id, 7, Princess_Const.Skill_AddCoinLv6, 7, 1, true) <= 0) {
				effectname = "Effect_Princess_Skill_AddCoin2";
			}
			else if (string.Compare(skill_id, 7, Princess_Const.Skill_AddCoinLv7, 7, 1, true) == 0) {
				effectname = "Effect_Princess_Skill_AddCoin3";
			}
		}
	
		else if (string.Compare(skill_id, 0, Princess_Const.Skill_RemoveIce, 0, Princess_Const.Skill_RemoveIce.Length, true) == 0) {
			if (string.Compare(skill_id, 7, Princess_Const.Skill_RemoveIceLv3, 7, 1, true) < 0) {
				effectname = "Effect_Princess_Skill_RemoveIce";
			}
			else if (string.Compare(skill_id, 7, Princess_Const.Skill_RemoveIceLv6, 7, 1, true) <= 0) {
				effectname = "Effect_Princess_Skill_RemoveIce2";
			}
			else if (string.Compare(skill_id, 7, Princess_Const.Skill_RemoveIceLv7, 7, 1, true) == 0) {
				effectname = "Effect_Princess_Skill_RemoveIce3";
			}
		}
		else if (string.Compare(skill_id, 0, Princess_Const.Skill_RemoveEnemy, 0, Princess_Const.Skill_RemoveEnemy.Length, true) == 0) {
			if (string.Compare(skill_id, 7, Princess_Const.Skill_RemoveEnemyLv3, 7, 1, true) < 0) {
				effectname = "Effect_Princess_Skill_RemoveEnemy";
			}
			else if (string.Compare(skill_id, 7, Princess_Const.Skill_RemoveEnemyLv6, 7, 1, true) <= 0) {
				effectname = "Effect_Princess_Skill_RemoveEnemy2";
			}
			else if (string.Compare(skill_id, 7, Princess_Const.Skill_RemoveEnemyLv7, 7, 1, true) == 0) {
				effectname = "Effect_Princess_Skill_RemoveEnemy3";
			}
		}
		else if (string.Compare(skill_id, 0, Princess_Const.Skill_ChangeColorRandom, 0, Princess_Const.Skill_ChangeColorRandom.Length, true) == 0) {
			if (string.Compare(skill_id, 7, Princess_Const.Skill_ChangeColorRandomLv3, 7, 1, true) < 0) {
				effectname = "Effect_Princess_Skill_ChangeColorRandom";
			}
			else if (string.Compare(skill_id, 7, Princess_Const.Skill_ChangeColorRandomLv6, 7, 1, true) <= 0) {
				effectname = "Effect_Princess_Skill_ChangeColorRandom2";
			}
			else if (string.Compare(skill_id, 7, Princess_Const.Skill_ChangeColorRandomLv7, 7, 1, true) == 0) {
				effectname = "Effect_Princess_Skill_ChangeColorRandom3";
			}
		}		
		return effectname;
	}
}

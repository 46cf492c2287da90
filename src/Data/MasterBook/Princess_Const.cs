/// <summary>
/// Holds the numeric ids of princess characters and skills and the string id of every skill level,
/// which Princess matches against when it builds sprite names and effect names. Character ids are
/// multiples of 1000, with +100 and +200 marking the second and third forms, and skill strings pair
/// a four-character family prefix with a level digit.
/// </summary>
public class Princess_Const {
	public enum PRINCESS_ID : int {
		/// <summary>
		/// Dialog values 1 and 2 sit below any character id.
		/// </summary>
		GG_UI_PRINCESS_DIALOG01 = 1,
		GG_UI_PRINCESS_DIALOG02 = 2,
		
		/// <summary>
		/// Character n starts at n * 1000; Princess turns an id ending in 0-2, 3-6 or 7 into the
		/// base, +100 or +200 form of its value rounded down to tens.
		/// </summary>
		GG_UI_PRINCESS_CHAR01 = 1000,
		GG_UI_PRINCESS_CHAR01_2 = 1100,
		GG_UI_PRINCESS_CHAR01_3 = 1200,
		GG_UI_PRINCESS_CHAR02 = 2000,
		GG_UI_PRINCESS_CHAR02_2 = 2100,
		GG_UI_PRINCESS_CHAR02_3 = 2200,
		GG_UI_PRINCESS_CHAR03 = 3000,
		GG_UI_PRINCESS_CHAR03_2 = 3100,
		GG_UI_PRINCESS_CHAR03_3 = 3200,
		GG_UI_PRINCESS_CHAR04 = 4000,
		GG_UI_PRINCESS_CHAR04_2 = 4100,
		GG_UI_PRINCESS_CHAR04_3 = 4200,

		GG_UI_PRINCESS_CHAR05 = 5000,
		GG_UI_PRINCESS_CHAR05_2 = 5100,
		GG_UI_PRINCESS_CHAR05_3 = 5200,
		GG_UI_PRINCESS_CHAR06 = 6000,
		GG_UI_PRINCESS_CHAR06_2 = 6100,
		GG_UI_PRINCESS_CHAR06_3 = 6200,
		GG_UI_PRINCESS_CHAR07 = 7000,
		GG_UI_PRINCESS_CHAR07_2 = 7100,
		GG_UI_PRINCESS_CHAR07_3 = 7200,
		
		/// <summary>
		/// CHAR08 and CHAR10 have one form each; GetSprite returns string.Empty for them, while
		/// GetPrincessSlotChar and GetSpriteFull use their names.
		/// </summary>
		GG_UI_PRINCESS_CHAR08 = 8000,
		
		GG_UI_PRINCESS_CHAR10 = 10000,
	}
	
    /// <summary>
    /// Numeric skill kinds; the family digit in the string ids below does not follow these numbers,
    /// e.g. RemoveIce is 6 here but atk3 in its strings.
    /// </summary>
    public enum PRINCESS_SKILL : int {
        Princess_Skill_None = 0,
        Princess_Skill_DestoryCircle = 1,
        Princess_Skill_DestoryLine = 2,
        Princess_Skill_DestoryRandom = 3,
        Princess_Skill_StopTime = 4,
        Princess_Skill_AddCoin = 5,
        Princess_Skill_RemoveIce = 6,
        Princess_Skill_RemoveEnemy = 7,
        Princess_Skill_DestoryHorizontal = 8,
        Princess_Skill_ChangeColorRandom = 9,
        Princess_Skill_AllOut = 10,
    }
    
	public const string Skill_None = "";
	/// <summary>
	/// Each level id is eight characters: the family prefix from the end of this class, three
	/// zeros, then the level 1 to 7 at index 7, the only character getPricessGameplayEffect
	/// compares after the prefix.
	/// </summary>
	public const string Skill_DestoryCircleLv1 = "atk10001";
	public const string Skill_DestoryCircleLv2 = "atk10002";
	/// <summary>
	/// Lv3, Lv6 and Lv7 of each family are the thresholds that choose between the three effect
	/// variants.
	/// </summary>
	public const string Skill_DestoryCircleLv3 = "atk10003";
	public const string Skill_DestoryCircleLv4 = "atk10004";
	public const string Skill_DestoryCircleLv5 = "atk10005";
	public const string Skill_DestoryCircleLv6 = "atk10006";
	public const string Skill_DestoryCircleLv7 = "atk10007";
	
	public const string Skill_DestoryLineLv1 = "atk20001";
	public const string Skill_DestoryLineLv2 = "atk20002";
	public const string Skill_DestoryLineLv3 = "atk20003";
	public const string Skill_DestoryLineLv4 = "atk20004";
	public const string Skill_DestoryLineLv5 = "atk20005";
	public const string Skill_DestoryLineLv6 = "atk20006";
	public const string Skill_DestoryLineLv7 = "atk20007";
	
	public const string Skill_RemoveIceLv1 = "atk30001";
	public const string Skill_RemoveIceLv2 = "atk30002";
	public const string Skill_RemoveIceLv3 = "atk30003";
	public const string Skill_RemoveIceLv4 = "atk30004";
	public const string Skill_RemoveIceLv5 = "atk30005";
	public const string Skill_RemoveIceLv6 = "atk30006";
	public const string Skill_RemoveIceLv7 = "atk30007";
	
	public const string Skill_RemoveEnemyLv1 = "atk40001";
	public const string Skill_RemoveEnemyLv2 = "atk40002";
	public const string Skill_RemoveEnemyLv3 = "atk40003";
	public const string Skill_RemoveEnemyLv4 = "atk40004";
	public const string Skill_RemoveEnemyLv5 = "atk40005";
	public const string Skill_RemoveEnemyLv6 = "atk40006";
	public const string Skill_RemoveEnemyLv7 = "atk40007";
	
	public const string Skill_DestoryRandomLv1 = "atk50001";
	public const string Skill_DestoryRandomLv2 = "atk50002";
	public const string Skill_DestoryRandomLv3 = "atk50003";
	public const string Skill_DestoryRandomLv4 = "atk50004";
	public const string Skill_DestoryRandomLv5 = "atk50005";
	public const string Skill_DestoryRandomLv6 = "atk50006";
	public const string Skill_DestoryRandomLv7 = "atk50007";
	
	public const string Skill_DestoryHorizontalLv1 = "atk60001";
	public const string Skill_DestoryHorizontalLv2 = "atk60002";
	public const string Skill_DestoryHorizontalLv3 = "atk60003";
	public const string Skill_DestoryHorizontalLv4 = "atk60004";
	public const string Skill_DestoryHorizontalLv5 = "atk60005";
	public const string Skill_DestoryHorizontalLv6 = "atk60006";
	public const string Skill_DestoryHorizontalLv7 = "atk60007";
	
	/// <summary>
	/// The slw, sch and chg families follow the same eight-character layout with their own letter
	/// codes.
	/// </summary>
	public const string Skill_StopTimeLv1 = "slw10001";
	public const string Skill_StopTimeLv2 = "slw10002";
	public const string Skill_StopTimeLv3 = "slw10003";
	public const string Skill_StopTimeLv4 = "slw10004";
	public const string Skill_StopTimeLv5 = "slw10005";
	public const string Skill_StopTimeLv6 = "slw10006";
	public const string Skill_StopTimeLv7 = "slw10007";
	
	public const string Skill_AddCoinLv1 = "sch20001";
	public const string Skill_AddCoinLv2 = "sch20002";
	public const string Skill_AddCoinLv3 = "sch20003";
	public const string Skill_AddCoinLv4 = "sch20004";
	public const string Skill_AddCoinLv5 = "sch20005";
	public const string Skill_AddCoinLv6 = "sch20006";
	public const string Skill_AddCoinLv7 = "sch20007";
	
	public const string Skill_ChangeColorRandomLv1 = "chg10001";
	public const string Skill_ChangeColorRandomLv2 = "chg10002";
	public const string Skill_ChangeColorRandomLv3 = "chg10003";
	public const string Skill_ChangeColorRandomLv4 = "chg10004";
	public const string Skill_ChangeColorRandomLv5 = "chg10005";
	public const string Skill_ChangeColorRandomLv6 = "chg10006";
	public const string Skill_ChangeColorRandomLv7 = "chg10007";
	
	/// <summary>
	/// Family prefixes, matched case-insensitively against the first four characters of a skill id;
	/// each is the start of its Lv1 to Lv7 ids.
	/// </summary>
	public const string Skill_DestoryCircle = "atk1";
	public const string Skill_DestoryLine = "atk2";
	public const string Skill_RemoveIce = "atk3";
	public const string Skill_RemoveEnemy = "atk4";
	public const string Skill_DestoryRandom = "atk5";
	public const string Skill_DestoryHorizontal = "atk6";
	public const string Skill_StopTime = "slw1";
	public const string Skill_AddCoin = "sch2";
	public const string Skill_ChangeColorRandom = "chg1";
}

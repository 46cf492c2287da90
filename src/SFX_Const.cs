/*
 * Holds the sound effect names as string constants, so callers such as the princess skills pass
 * them to StartSFX instead of writing literals. Every constant's value is exactly its own
 * identifier.
 */
using UnityEngine;

/// <summary>
/// Constants are reached through the type name, such as SFX_Const.GG_SFX_Princess_Appear, so no
/// instance is needed.
/// </summary>
public class SFX_Const  {

	/// <summary>
	/// General cues for messages, the countdown, enemy types, items, marbles, stage effects and
	/// yes/no buttons.
	/// </summary>
	public const string GG_SFX_Alert_Message_01 = "GG_SFX_Alert_Message_01";
	public const string GG_SFX_Countdown_01 = "GG_SFX_Countdown_01";
	public const string GG_SFX_Enemy_Bomb_01 = "GG_SFX_Enemy_Bomb_01";
	public const string GG_SFX_Enemy_Chain_01 = "GG_SFX_Enemy_Chain_01";
	public const string GG_SFX_Enemy_Ice_01 = "GG_SFX_Enemy_Ice_01";
	public const string GG_SFX_Enemy_Rock_01 = "GG_SFX_Enemy_Rock_01";
	public const string GG_SFX_Gacha_01 = "GG_SFX_Gacha_01";
	public const string GG_SFX_Gacha_02 = "GG_SFX_Gacha_02";
	public const string GG_SFX_Go_01 = "GG_SFX_Go_01";
	public const string GG_SFX_Item_Bomb_01 = "GG_SFX_Item_Bomb_01";
	public const string GG_SFX_Item_Coin_01 = "GG_SFX_Item_Coin_01";
	public const string GG_SFX_Item_disable_01 = "GG_SFX_Item_disable_01";
	public const string GG_SFX_Item_select_01 = "GG_SFX_Item_select_01";
	public const string GG_SFX_Item_Time_01 = "GG_SFX_Item_Time_01";
	public const string GG_SFX_Marble_Break_01 = "GG_SFX_Marble_Break_01";
	public const string GG_SFX_Marble_Drop_01 = "GG_SFX_Marble_Drop_01";
	public const string GG_SFX_Marble_Select_01 = "GG_SFX_Marble_Select_01";
	public const string GG_SFX_Normal_Message_01 = "GG_SFX_Normal_Message_01";
	public const string GG_SFX_No_Cancel_01 = "GG_SFX_No_Cancel_01";
	public const string GG_SFX_Ready_01 = "GG_SFX_Ready_01";
	public const string GG_SFX_Stage_Crystal_01 = "GG_SFX_Stage_Crystal_01";
	public const string GG_SFX_Stage_Dark_01 = "GG_SFX_Stage_Dark_01";
	public const string GG_SFX_Stage_Flip_01 = "GG_SFX_Stage_Flip_01";
	public const string GG_SFX_Stage_Light_01 = "GG_SFX_Stage_Light_01";
	public const string GG_SFX_Stage_Marble_01 = "GG_SFX_Stage_Marble_01";
	public const string GG_SFX_Yes_Ok_01 = "GG_SFX_Yes_Ok_01";

	/// <summary>
	/// Result and cheer cues: score submission, game over, rating words and shouts.
	/// </summary>
	public const string GG_SFX_Submit_score_01 = "GG_SFX_Submit_score_01";
	public const string GG_SFX_GameOver_01 = "GG_SFX_GameOver_01";
	public const string GG_SFX_Fantastic_01 = "GG_SFX_Fantastic_01";
	public const string GG_SFX_Excellenct_01 = "GG_SFX_Excellenct_01";
	public const string GG_SFX_Good_01 = "GG_SFX_Good_01";
	public const string GG_SFX_Yahh_01 = "GG_SFX_Yahh_01";
	public const string GG_SFX_Yahoo_01 = "GG_SFX_Yahoo_01";
	public const string GG_SFX_Yeah_01 = "GG_SFX_Yeah_01";

	/// <summary>
	/// Princess cues: the appear sound, which each princess skill with a coroutine plays first, and
	/// the numbered skill sounds. StopTime plays 01, DestoryLine plays 02 and DestoryHorizontal
	/// plays 04.
	/// </summary>
	public const string GG_SFX_Princess_Appear = "GG_SFX_Princess_Appear";
	public const string GG_SFX_Princess_01 = "GG_SFX_Princess_01";
	public const string GG_SFX_Princess_02 = "GG_SFX_Princess_02";
	public const string GG_SFX_Princess_03 = "GG_SFX_Princess_03";
	public const string GG_SFX_Princess_04 = "GG_SFX_Princess_04";
	public const string GG_SFX_Princess_05 = "GG_SFX_Princess_05";
	public const string GG_SFX_Princess_06 = "GG_SFX_Princess_06";
	public const string GG_SFX_Princess_07 = "GG_SFX_Princess_07";

	public const string GG_SFX_Gift_01 = "GG_SFX_Gift_01";
}

/*
 * Holds the shared enums and constants for gameplay: marble colours, enemy and item kinds, stage
 * effects, shop item ids, time change amounts, and sprite, background and music names. It has no
 * state or behaviour of its own.
 */
using UnityEngine;

public class Gameplay_Constants 
{
    /// <summary>
    /// Every colour except NONE is a distinct power of two, so colours can be combined and tested
    /// bitwise. For example, BLUE | RED gives 9.
    /// </summary>
    public enum ColorMarble
        {
            MARBLE_NONE =0,         // 0
            MARBLE_BLUE =1,         // 1
            MARBLE_GREEN =2,        // 2
            MARBLE_PURPLE = 4,      // 4
            MARBLE_RED = 8,        // 8 
            MARBLE_YELLOW = 16,     // 16

        };

       /// <summary>
       /// Numbering starts at 1, so CHAIN is 1 through MONSTER at 5. No member has value 0, and a
       /// default-initialised EnemyType matches no name.
       /// </summary>
       public enum EnemyType
        {
            ENEMY_CHAIN = 1,
            ENEMY_ROCK,
            ENEMY_ICE,
            ENEMY_BOMB,
            ENEMY_MONSTER,
        };

       /// <summary>
       /// ITEM_NONE is 0, and the implicit numbering runs SPCOLOR 1, TIMESTOP 2, DESTROY2 3,
       /// DESTROY_LINE 4, DESTROY4 5.
       /// </summary>
       public enum ItemType
           {
               ITEM_NONE = 0,
               ITEM_SPCOLOR = 1,
               ITEM_TIMESTOP,
               ITEM_DESTROY2,
               ITEM_DESTROY_LINE,
               ITEM_DESTROY4,

           };

    /// <summary>
    /// None, Stage_Effect_None and Stage_Effect_Normal all equal 0 and compare equal. Flip
    /// therefore starts at 1, giving Collider 6 and Stage_Effect_End 7.
    /// </summary>
    public enum StageEffect
    {
        None                = 0,
        Stage_Effect_None   = 0,
        Stage_Effect_Normal = 0,
        Stage_Effect_Flip,
        Stage_Effect_DestroyBottomLine,
        Stage_Effect_Shake,
        Stage_Effect_Light,
        Stage_Effect_Dark,
        Stage_Effect_Collider,
        Stage_Effect_End,

    };
    /// <summary>
    /// The ids are explicit and run 8 to 11 rather than starting at 0.
    /// </summary>
    public enum ItemStage
    {
        ItemShop_Score = 8,
        ItemShop_Coin = 9,
        ItemShop_Time = 10,
        ItemShop_Clear = 11
    };
        
    // advanced Marble
    public const float IncreseTime = 2.0f;
    /// <summary>
    /// The decrease carries its own minus sign, pairing with IncreseTime as +2 and −2.
    /// </summary>
    public const float DecreseTime = -2.0f;
            

    /// <summary>
    /// A shared prefix for crystal sprite names.
    /// </summary>
    public const string spritePrefix = "GG_OBJ_CYS_";

    public const int MAXCHAINDROPDESTROY = 6;
    public const int DESTROY4 = 8;

    //Crystals
    public const string sprite_Crystal_Rock = "Crystal Rock";
    public const string sprite_Crystal_Rock_Break = "Crystal Rock Break";
    public const string sprite_Crystal_Ice = "Crystal Ice";
    public const string sprite_Crystal_Chain = "Crystal Chain";
    public const string sprite_Crystal_Bomb = "Crystal Bomb";

    //Items
    public const string sprite_Item_Destroy2 = "Item Destroy2";
    public const string sprite_Item_Destroy_Line = "Item DestroyLine";
    public const string sprite_Item_Destroy4 = "Item Destroy4";
    public const string sprite_Item_SPColor = "Item SPColor";
    public const string sprite_Item_TimeStop = "Item TimeStop";

    //Monsters
    public const string sprite_Circle_Monster = "GG_OBJ_EFX_DST_CIRCLE2";
    public const string sprite_Monster1 = "GG_MON_01";
    public const string sprite_Monster2 = "GG_MON_02";
    public const string sprite_Monster3 = "GG_MON_03";
    public const string sprite_Monster4 = "GG_MON_04";
    public const string sprite_Monster5 = "GG_MON_05";
    public const string sprite_Monster6 = "GG_MON_06";
    public const string sprite_Monster7 = "GG_MON_07";
    public const string sprite_Monster8 = "GG_MON_08";
    public const string sprite_Monster9 = "GG_MON_09";
    public const string sprite_Monster10 = "GG_MON_10";
    public const string sprite_Monster11 = "GG_MON_11";

    public const string sprite_MonsterBoss1 = "GG_MON_BOSS01";


    //Background images for stages.
    public const string gameplay_background_land00 = "LANDBG/GG_UI_ADVT_BG01";
    /// <summary>
    /// Every background entry is a path under the "LANDBG/" folder. land00 follows a different file
    /// name pattern from land01–land07.
    /// </summary>
    public const string gameplay_background_land01 = "LANDBG/GG_UI_BGLAND01";
    public const string gameplay_background_land02 = "LANDBG/GG_UI_BGLAND02";
    public const string gameplay_background_land03 = "LANDBG/GG_UI_BGLAND03";
    public const string gameplay_background_land04 = "LANDBG/GG_UI_BGLAND04";
    public const string gameplay_background_land05 = "LANDBG/GG_UI_BGLAND05";
    public const string gameplay_background_land06 = "LANDBG/GG_UI_BGLAND06";
    public const string gameplay_background_land07 = "LANDBG/GG_UI_BGLAND07";

    /// <summary>
    /// land00 has separate mid and boss tracks, while land01 through land07 all name the same
    /// track.
    /// </summary>
    public const string gameplay_BGM_land00_mid = "BGM_Battle_Boss";
    public const string gameplay_BGM_land00_boss = "BGM_Battle_01";
    public const string gameplay_BGM_land01 = "GG_BGM_Stage_item_shop_01";
    public const string gameplay_BGM_land02 = "GG_BGM_Stage_item_shop_01";
    public const string gameplay_BGM_land03 = "GG_BGM_Stage_item_shop_01";
    public const string gameplay_BGM_land04 = "GG_BGM_Stage_item_shop_01";
    public const string gameplay_BGM_land05 = "GG_BGM_Stage_item_shop_01";
    public const string gameplay_BGM_land06 = "GG_BGM_Stage_item_shop_01";
    public const string gameplay_BGM_land07 = "GG_BGM_Stage_item_shop_01";



    }

/*
 * Spawns the marbles and monster marbles for a stage under one shared parent and attaches a
 * gameplay behaviour object to each. InitFactory must run first, because every other path reads
 * the static prefabs and parent it stores. CreateMarble can first spawn monsters through
 * CreateMonsterMarble, which picks a sprite and monsterType in MonsterAssignMap and then attaches
 * monster behaviour through CreateEnemy. The normal marble then gets item behaviour from
 * CreateItem or enemy/colour behaviour from CreateEnemy, stored in Gameplay_Marble._marble_Base.
 * The static monNum and monsterType carry state between these calls and across calls.
 */
using System;
using UnityEngine;

public class MarbleFactory
{
    /// <summary>
    /// Prefab for ordinary marbles; CreateMonsterMarble also copies its rotation, so it is needed
    /// even for monsters.
    /// </summary>
    public static GameObject marblePrefab;
    public static GameObject marbleMonsterPrefab;
    public static GameObject marbleParent;
    /// <summary>
    /// Number of monsters still to spawn; each CreateMonsterMarble call lowers it by one, and
    /// MonsterAssignMap and the rotation tween read it to tell the monsters apart.
    /// </summary>
    public static int monNum;
    /// <summary>
    /// Type chosen by the last MonsterAssignMap call; it keeps its old value whenever no stage
    /// branch matches, and CreateEnemy passes it to GGMarble_Monster.
    /// </summary>
    public static int monsterType = 1;
 
    /// <summary>
    /// Stores the references every creation method uses; call it before CreateMarble, since
    /// marbleParent is never null-checked.
    /// </summary>
    public static void InitFactory(GameObject Prefab, GameObject PrefabMon, GameObject Parent)
    {
        marblePrefab = Prefab;
        marbleMonsterPrefab = PrefabMon;
        marbleParent = Parent;
    }

    /// <summary>
    /// Casts the int to ColorMarble and returns its display name; any value with no case returns
    /// string.Empty, which CreateMarble then uses as tag and name prefix.
    /// </summary>
    public static string GetColor(int color)
    {
        Gameplay_Constants.ColorMarble c = (Gameplay_Constants.ColorMarble)color;
        switch (c)
        {
            case Gameplay_Constants.ColorMarble.MARBLE_NONE:    return "None";
            case Gameplay_Constants.ColorMarble.MARBLE_BLUE:    return "Blue";
            case Gameplay_Constants.ColorMarble.MARBLE_GREEN:   return "Green";
            case Gameplay_Constants.ColorMarble.MARBLE_PURPLE:  return "Purple";
            case Gameplay_Constants.ColorMarble.MARBLE_RED:     return "Red";
            case Gameplay_Constants.ColorMarble.MARBLE_YELLOW:  return "Yellow";
        }

        return string.Empty;
    }

    /// <summary>
    /// Case-insensitive inverse of GetColor, e.g. "Blue" becomes "blue" and gives MARBLE_BLUE;
    /// unknown names give MARBLE_NONE, and a null string throws at ToLower.
    /// </summary>
    public static int GetColorNumber(string color)
    {
        switch (color.ToLower())
        {
            case "none":    return (int)Gameplay_Constants.ColorMarble.MARBLE_NONE;
            case "blue":    return (int)Gameplay_Constants.ColorMarble.MARBLE_BLUE;
            case "green":   return (int)Gameplay_Constants.ColorMarble.MARBLE_GREEN;
            case "purple":  return (int)Gameplay_Constants.ColorMarble.MARBLE_PURPLE;
            case "red":     return (int)Gameplay_Constants.ColorMarble.MARBLE_RED;
            case "yellow":  return (int)Gameplay_Constants.ColorMarble.MARBLE_YELLOW;
        }

        return (int)Gameplay_Constants.ColorMarble.MARBLE_NONE;
    }

    /// <summary>
    /// Returns the crystal sprite name for the four obstacle enemies; every other id, monster
    /// included, gives an empty string.
    /// </summary>
    public static string GetSpriteName(int enemy_id)
    {
        string sprName = string.Empty;

        switch (enemy_id)
        {
            case (int)Gameplay_Constants.EnemyType.ENEMY_CHAIN: sprName = "Crystal Chain"; break;
            case (int)Gameplay_Constants.EnemyType.ENEMY_ROCK: sprName = "Crystal Rock"; break;
            case (int)Gameplay_Constants.EnemyType.ENEMY_ICE: sprName = "Crystal Ice"; break;
            case (int)Gameplay_Constants.EnemyType.ENEMY_BOMB: sprName = "Crystal Bomb"; break;
        }

        return sprName;
    }

    /// <summary>
    /// Item sprite names used by CreateMarble for item marbles; unknown ids give an empty string.
    /// </summary>
    public static string GetSpriteItem(int item_id)
    {
        string sprName = string.Empty;

        switch (item_id)
        {
            case (int)Gameplay_Constants.ItemType.ITEM_DESTROY2: sprName = "Item Destroy2"; break;
            case (int)Gameplay_Constants.ItemType.ITEM_DESTROY_LINE: sprName = "Item DestroyLine"; break;
            case (int)Gameplay_Constants.ItemType.ITEM_DESTROY4: sprName = "Item Destroy4"; break;
            case (int)Gameplay_Constants.ItemType.ITEM_SPCOLOR: sprName = "Item SPColor"; break;
            case (int)Gameplay_Constants.ItemType.ITEM_TIMESTOP: sprName = "Item TimeStop"; break;
        }

        return sprName;
    }
    //color = GameObject가 가지고 있는 초기 색상, marbleCount = GameObject의 이름 번호, item_id= 보유 아이템, enemy_id = 보유 몬스터, coin = 코인 보유 여부
    public static GameObject CreateMarble(int color, int marbleCount, int item_id, int enemy_id, bool coin)
    {
        string col = GetColor(color);

        // With no prefab the call returns before any monster is spawned, so monNum is left
        // unchanged.
        if (null == marblePrefab)
        {
            return null;
        }

        //몬스터 생성
        if (3 == monNum && 25 <= marbleCount)
        {
            CreateMonsterMarble();
        }
        // The three checks run in sequence, and each spawn lowers monNum, so they cascade: with
        // monNum 3 and marbleCount 25, the first check spawns and drops it to 2, the second to 1,
        // and the third to 0, giving three monsters before this marble. A marbleCount below 25, or
        // a monNum outside 1 to 3, spawns none.
        if (2 == monNum && 25 <= marbleCount)
            CreateMonsterMarble();
        if (1 == monNum && 25 <= marbleCount)
            CreateMonsterMarble();



        //마블생성 프리팹, 부모 정보, 크기, 회전
        GameObject marble = (GameObject)GameObject.Instantiate(marblePrefab, marbleParent.transform.position, marblePrefab.transform.rotation);
        // Spawned at the parent's world position, then parented so that the local position set
        // below is relative to the parent.
        marble.transform.parent = marbleParent.transform;

        marble.tag = col;
        // The name is the colour padded to ten characters plus an at-least-three-digit count, e.g.
        // "Blue" and 7 give "Blue      007".
        marble.name = col.PadRight(10, ' ') + marbleCount.ToString("d3");

        // Initialises the marble component, then resets item to 0 and applies the coin flag before
        // the branch below picks the behaviour.
        Gameplay_Marble m = marble.GetComponent<Gameplay_Marble>();
        m.CreateMarble();
        m.SetColor(col);
        m.SetItem(0);
        m.SetCoin(coin);

        UISprite sp = m.marble;
       
        //아이템
        if (0 < item_id)
        {
            // Item marbles replace the colour set above with GetColor(0) and show the item sprite
            // instead of a crystal.
            m.SetColor(GetColor(0));
            sp.spriteName = GetSpriteItem(item_id);
            CreateItem(m, item_id);
        }
        //몹
        else
        {
            // The sprite comes from the upper-cased colour, e.g. "Red" gives "GG_OBJ_CYS_RED"; an
            // item_id of 0 or less lands here, and enemy ids without a case get plain colour
            // behaviour.
            sp.spriteName = "GG_OBJ_CYS_" + col.ToUpper();
            CreateEnemy(m, color, enemy_id); 
        }

        //생성될 위치 지정
        Vector3 pos = marbleParent.transform.localPosition; 
        pos = Vector2.zero;
        // Local position is reset to zero, then x is drawn between -200 and 200, so y stays 0
        // relative to the parent.
        pos.x = UnityEngine.Random.Range(-200f, 200f);
        marble.transform.localPosition = pos;
        // The int overload of Random.Range excludes its maximum, so the tilt is 0 to 358 degrees.
        marble.transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 359));
        
        return marble;
    }

    /// <summary>
    /// Builds one monster marble. It names the marble from monNum and calls MonsterAssignMap before
    /// decrementing, because that method branches on the current count. The first monster of a
    /// cascade from 3 is therefore "Monster 3".
    /// </summary>
    private static void CreateMonsterMarble()
    {
        //마블생성 프리팹, 부모 정보, 크기, 회전
        GameObject marbleMon = (GameObject)GameObject.Instantiate(marbleMonsterPrefab, marbleParent.transform.position, marblePrefab.transform.rotation);
        marbleMon.transform.parent = marbleParent.transform;
        marbleMon.name = "Monster "+monNum;

        Gameplay_Marble mm = marbleMon.GetComponent<Gameplay_Marble>();
        mm.CreateMarble();
        mm.SetColor("None");
        mm.SetItem(0);
        mm.SetCoin(false);

        MonsterAssignMap(mm);
        monNum--;

        Vector3 Monpos = marbleParent.transform.localPosition;
        Monpos = Vector2.zero;
        // Ordinary monsters fall in a narrower band than marbles, x between -100 and 100 and y at
        // -20.
        Monpos.x = UnityEngine.Random.Range(-100f, 100f);
        Monpos.y -= 20;

        // Types 9 to 11 get a boss effect in MonsterAssignMap; they are centred at y -370, and
        // being kinematic they are not moved by the physics engine.
        if (9<=monsterType)
        {
            Monpos.x = 0;
            Monpos.y -= 350;
            marbleMon.rigidbody2D.isKinematic = true;
        }

        marbleMon.transform.localPosition = Monpos;

    }

    /// <summary>
    /// Chooses the sprite and monsterType from the controller's stage. Stages 2, 3, 4 and 20 also
    /// branch on monNum, so for example stage 3 gives types 4, 5, 6 for monNum 3, 2, 1. A stage
    /// outside 1 to 20, or a monNum with no branch, leaves the sprite untouched and monsterType at
    /// its previous value.
    /// </summary>
    private static void MonsterAssignMap(Gameplay_Marble gp_marble)
    {
        int stage = Gameplay_Stage.GetInstance().controller.stage;

        UISprite sp = gp_marble.marble;

        if (1 == stage)
        {
            monsterType = 1;
            sp.spriteName = "GG_MON_01";
        }
        else if (2 == stage)
        {
            if (1 == monNum)
            {
                monsterType = 2;
                sp.spriteName = "GG_MON_02";
            }
            else if (2 == monNum)
            {
                monsterType = 3;
                sp.spriteName = "GG_MON_03";
            }
        }
        else if (3 == stage)
        {
            if (3 == monNum)
            {
                monsterType = 4;
                sp.spriteName = "GG_MON_04";
            }
            else if (2 == monNum)
            {
                monsterType = 5;
                sp.spriteName = "GG_MON_05";
            }
            else if (1 == monNum)
            {
                monsterType = 6;
                sp.spriteName = "GG_MON_06";
            }
        }
        else if (4 == stage)
        {
            if (3 == monNum)
            {
                monsterType = 7;
                sp.spriteName = "GG_MON_07";
            }
            else if (2 == monNum)
            {
                monsterType = 1;
                sp.spriteName = "GG_MON_01";
            }
            else if (1 == monNum)
            {
                monsterType = 2;
                sp.spriteName = "GG_MON_02";
            }
        }
        else if (5 == stage)
        {
            monsterType = 8;
            sp.spriteName = "GG_MON_08";
        }
        else if (6 == stage)
        {
            monsterType = 1;
            sp.spriteName = "GG_MON_01";
        }
        else if (7 == stage)
        {
            monsterType = 2;
            sp.spriteName = "GG_MON_02";
        }
        else if (8 == stage)
        {
            monsterType = 4;
            sp.spriteName = "GG_MON_04";
        }
        else if (9 == stage)
        {
            monsterType = 3;
            sp.spriteName = "GG_MON_03";
        }
        else if (10 == stage)
        {
            monsterType = 9;
            sp.spriteName = "GG_MON_09";
        }
        else if (11 == stage)
        {
            monsterType = 1;
            sp.spriteName = "GG_MON_01";
        }
        else if (12 == stage)
        {
            monsterType = 2;
            sp.spriteName = "GG_MON_02";
        }
        else if (13 == stage)
        {
            monsterType = 4;
            sp.spriteName = "GG_MON_04";
        }
        else if (14 == stage)
        {
            monsterType = 7;
            sp.spriteName = "GG_MON_07";
        }
        else if (15 == stage)
        {
            monsterType = 10;
            sp.spriteName = "GG_MON_10";
        }
        else if (16 == stage)
        {
            monsterType = 2;
            sp.spriteName = "GG_MON_02";
        }
        else if (17 == stage)
        {
            monsterType = 2;
            sp.spriteName = "GG_MON_02";
        }
        else if (18 == stage)
        {
            monsterType = 4;
            sp.spriteName = "GG_MON_04";
        }
        else if (19 == stage)
        {
            monsterType = 8;
            sp.spriteName = "GG_MON_08";
        }
        else if (20 == stage)
        {
            if (3 == monNum)
            {
                monsterType = 11;
                sp.spriteName = "GG_MON_11";
            }
            else if (2 == monNum)
            {
                monsterType = 6;
                sp.spriteName = "GG_MON_06";
            }
            else if (1 == monNum)
            {
                monsterType = 6;
                sp.spriteName = "GG_MON_06";
            }

        }
        //오브젝트 픽셀 사이즈로 조정
        sp.MakePixelPerfect();

        // These fixed sizes override the pixel-perfect size just applied; any type without a case
        // keeps the sprite's own size.
        UIWidget uiWid = sp.GetComponent<UIWidget>();

        if (1 == monsterType)
        {
            uiWid.height = 123;
            uiWid.width = 135;
        }
        else if (2 == monsterType || 3 == monsterType || 4 == monsterType || 5 == monsterType || 6 == monsterType)
        {
            uiWid.height = 112;
            uiWid.width = 157;
        }
        else if (7 == monsterType)
        {
            uiWid.height = 117;
            uiWid.width = 141;
            // Types 7 and 8 are enlarged 1.5 times on the whole marble object, not just the
            // widget.
            gp_marble.gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }
        else if (8 == monsterType)
        {
            uiWid.height = 120;
            uiWid.width = 120;
            gp_marble.gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }
        else if (9 == monsterType)
        {
            uiWid.height = 124;
            uiWid.width = 155;
            gp_marble.gameObject.transform.localScale = new Vector3(2, 2, 2);
            // Bosses get a Resources-loaded effect parented to the marble, at local zero and unit
            // scale, so it follows the boss and inherits its 2x scale.
            GameObject bossefx = (GameObject)GameObject.Instantiate(Resources.Load<GameObject>("Effects/BossIce"));
            bossefx.transform.parent = gp_marble.gameObject.transform;
            bossefx.transform.localScale = Vector3.one;
            bossefx.transform.localPosition = Vector3.zero;
        }
        else if (10 == monsterType)
        {
            uiWid.height = 120;
            uiWid.width = 150;
            gp_marble.gameObject.transform.localScale = new Vector3(2, 2, 2);
            GameObject bossefx = (GameObject)GameObject.Instantiate(Resources.Load<GameObject>("Effects/BossEarth"));
            bossefx.transform.parent = gp_marble.gameObject.transform;
            bossefx.transform.localScale = Vector3.one;
            bossefx.transform.localPosition = Vector3.zero;
        }
        else if (11 == monsterType)
        {
            uiWid.height = 124;
            uiWid.width = 150;
            gp_marble.gameObject.transform.localScale = new Vector3(2, 2, 2);
            GameObject bossefx = (GameObject)GameObject.Instantiate(Resources.Load<GameObject>("Effects/BossFire"));
            bossefx.transform.parent = gp_marble.gameObject.transform;
            bossefx.transform.localScale = Vector3.one;
            bossefx.transform.localPosition = Vector3.zero;
        }
        // Rotation timing is staggered by monNum before the decrement, so a cascade of three
        // starts its tweens at 0, 0.3 and 0.6 seconds. Counts outside 1 to 3 leave the tween as
        // configured.
        TweenRotation tr = sp.gameObject.GetComponent<TweenRotation>();
        if (3 == monNum)
        {
            tr.delay = 0.0f;
            tr.duration = 1.0f;
        }
        else if (2 == monNum)
        {
            tr.delay = 0.3f;
            tr.duration = 1.1f;
        }
        if (1 == monNum)
        {
            tr.delay = 0.6f;
            tr.duration = 0.9f;
        }

        // Runs last, so that GGMarble_Monster is built with the monsterType chosen above.
        CreateEnemy(gp_marble, 0, (int)Gameplay_Constants.EnemyType.ENEMY_MONSTER);
    }

    /// <summary>
    /// Creates the behaviour object that matches enemy_id, fills in ID and Color, and stores it in
    /// gpmarble._marble_Base. For obstacle and monster enemies it also sets enemySprite. It returns
    /// the same object it stored, so callers may ignore the return value.
    /// </summary>
    public static GGMarble_Base CreateEnemy(Gameplay_Marble gpmarble, int color, int enemy_id)
    {
        GGMarble_Base ggmarble_base = null;

        switch (enemy_id)
        {
            case (int)Gameplay_Constants.EnemyType.ENEMY_CHAIN:
                ggmarble_base = new GGMarble_Chain();
                //World에 있는 이미지에 color만 초기화 한것이기 때문에 마블이 다 갖고 있음
                ggmarble_base.ID = enemy_id;
                ggmarble_base.Color = color;
                gpmarble._marble_Base = ggmarble_base;
                gpmarble.enemySprite.spriteName = "Crystal Chain";
                break;
            case (int)Gameplay_Constants.EnemyType.ENEMY_ROCK:
                ggmarble_base = new GGMarble_Rock();
                ggmarble_base.gameObject = gpmarble.gameObject;
                ggmarble_base.ID = enemy_id;
                ggmarble_base.Color = color;
                gpmarble._marble_Base = ggmarble_base;
                gpmarble.enemySprite.spriteName = "Crystal Rock";
                break;
            case (int)Gameplay_Constants.EnemyType.ENEMY_ICE:
                ggmarble_base = new GGMarble_Ice();
                ggmarble_base.gameObject = gpmarble.gameObject;
                ggmarble_base.ID = enemy_id;
                ggmarble_base.Color = color;
                gpmarble._marble_Base = ggmarble_base;
                gpmarble.enemySprite.spriteName = "Crystal Ice";
                break;
            case (int)Gameplay_Constants.EnemyType.ENEMY_BOMB:
                ggmarble_base = new GGMarble_Bomb();
                ggmarble_base.gameObject = gpmarble.gameObject;
                ggmarble_base.ID = enemy_id;
                ggmarble_base.Color = color;
                gpmarble._marble_Base = ggmarble_base;
                gpmarble.enemySprite.spriteName = "Crystal Bomb";
                break;

            case (int)Gameplay_Constants.EnemyType.ENEMY_MONSTER:
                ggmarble_base = new GGMarble_Monster(monsterType);
                ggmarble_base.gameObject = gpmarble.gameObject;
                // GetComponentInChildren searches the marble's hierarchy for the HP bar, and the
                // name label is then searched for under that bar.
                ggmarble_base.monsterHp = gpmarble.gameObject.GetComponentInChildren<UIProgressBar>();
                ggmarble_base.monsterName = ggmarble_base.monsterHp.GetComponentInChildren<UILabel>();
                SetMonsterName(ggmarble_base);
                ggmarble_base.ID = enemy_id;
                // A monster's colour is forced to 0 whatever colour is passed in.
                ggmarble_base.Color = 0;
                gpmarble._marble_Base = ggmarble_base;
                gpmarble.enemySprite.spriteName = "GG_OBJ_EFX_DST_CIRCLE2";

                break;

            default:
                // Any other id, including 0, gives plain colour behaviour tagged ITEM_NONE, and
                // enemySprite is left unchanged.
                ggmarble_base = new GGMarble_Color();
                ggmarble_base.gameObject = gpmarble.gameObject;
                ggmarble_base.ID = (int)Gameplay_Constants.ItemType.ITEM_NONE;
                ggmarble_base.Color = color;
                gpmarble._marble_Base = ggmarble_base;
                break;
        }

        return ggmarble_base;
    }

    private static void SetMonsterName(GGMarble_Base ggMarble)
    {
    }

    /// <summary>
    /// Attaches item behaviour to the marble and returns it; ID and Color are not set here. An
    /// unknown item_id returns null and leaves _marble_Base untouched.
    /// </summary>
    public static GGMarble_Base CreateItem(Gameplay_Marble gpmarble, int item_id)
    {
        GGMarble_Base ggmarble_base = null;

        switch (item_id)
        {
            case (int)Gameplay_Constants.ItemType.ITEM_DESTROY2:
                ggmarble_base = new GGMarble_Destroy2();
                ggmarble_base.gameObject = gpmarble.gameObject;
                gpmarble._marble_Base = ggmarble_base;
                break;
            case (int)Gameplay_Constants.ItemType.ITEM_DESTROY_LINE:
                ggmarble_base = new GGMarble_Destroy_Line();
                ggmarble_base.gameObject = gpmarble.gameObject;
                gpmarble._marble_Base = ggmarble_base;
                break;
            case (int)Gameplay_Constants.ItemType.ITEM_DESTROY4:
                ggmarble_base = new GGMarble_Destroy4();
                ggmarble_base.gameObject = gpmarble.gameObject;
                gpmarble._marble_Base = ggmarble_base;
                break;
            case (int)Gameplay_Constants.ItemType.ITEM_SPCOLOR:
                ggmarble_base = new GGMarbel_SPColor();
                ggmarble_base.gameObject = gpmarble.gameObject;
                gpmarble._marble_Base = ggmarble_base;
                break;
            case (int)Gameplay_Constants.ItemType.ITEM_TIMESTOP:
                ggmarble_base = new GGMarble_TimeStop();
                ggmarble_base.gameObject = gpmarble.gameObject;
                gpmarble._marble_Base = ggmarble_base;
                break;
        }

        return ggmarble_base;
    }
}

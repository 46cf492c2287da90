/*
 * Drives one board piece on screen. At Start it sizes the piece and its polygon collider from the
 * main sprite's name and pixel size, records every child sprite's starting size, and hides most
 * children. It then shows or hides child objects by name (Select, Point, Highlight,
 * ChainIndicator) as the piece is selected, highlighted or chained. Game-rule questions such as
 * enemy, item, color and hit checks go to the GGMarble_Base in _marble_Base, which Freeze,
 * IceBreak and DropItem replace through MarbleFactory. Start must run before Select or Enlarge,
 * because both read the sprites array and the initialScale dictionary that Start fills.
 */
using System;
using System.Collections; // required
using System.Collections.Generic; // required for Dictionaries
using UnityEngine;

public class Gameplay_Marble : MonoBehaviour
{
	/// <summary>
	/// When this is null, CanHit returns true, IsEnemy and IsItem return false, and OnDestroyChain
	/// does nothing; DestroyMarble, ClearEnemy, IsIce, SetEnemySprite and the other forwarding
	/// methods need it set.
	/// </summary>
	public GGMarble_Base _marble_Base;
    /// <summary>
    /// HasItem treats any value above zero as an item; DropItem sets this back to 0 once the item
    /// is placed.
    /// </summary>
    public int item_id;
    /// <summary>
    /// Integer copies of three Gameplay_Constants.ItemType values, usable directly wherever an int
    /// item id is compared.
    /// </summary>
    public class marbleType { public const int Item_Destroy_All = (int)Gameplay_Constants.ItemType.ITEM_DESTROY4, Item_Destroy_L = (int)Gameplay_Constants.ItemType.ITEM_DESTROY_LINE, Item_Destroy_T = (int)Gameplay_Constants.ItemType.ITEM_DESTROY2; }
    private bool _hasCoin;
    /// <summary>
    /// Static, so it is shared by every marble: after SetSpecialCoin(true), hasCoin reads true on
    /// all pieces whatever their own flag holds.
    /// </summary>
    private static bool _specialCoin = false;
    public bool hasCoin {
        get {
            return _hasCoin || _specialCoin;
        }
        // Only the per-instance flag is written; setting false does not clear the shared
        // special-coin flag.
        set {
            _hasCoin = value;
        }
    }

    public UISprite enemySprite;
    public UISprite marble;
    public GameObject HPBar;


    /// <summary>
    /// Enlarge grows each sprite to 160% of its recorded size, so a 100×100 sprite peaks at
    /// 160×160.
    /// </summary>
    private float enlargeScale = 1.6f;
    /// <summary>
    /// Each half of Enlarge advances t by deltaTime / 0.4 * 2, so growing and shrinking take about
    /// 0.2 s each.
    /// </summary>
    private float enlargeDuration = 0.4f;
    /// <summary>
    /// Replaced in Start by the main sprite's pixel width and height, which then scale the collider
    /// outline.
    /// </summary>
    private Vector2 baseScale = Vector2.one;
    public UISprite[] sprites;
    public string Color;

    /// <summary>
    /// Casts each component returned by GetComponentsInChildren so Array.ConvertAll can build a
    /// UISprite array.
    /// </summary>
    private static Converter<Component, UISprite> toSprite = (Component item) => (UISprite)item;
    /// <summary>
    /// Keyed by sprite GameObject name; Dictionary.Add throws if two child sprites share a name.
    /// </summary>
    Dictionary<string, Vector2> initialScale = new Dictionary<string, Vector2>();
    void Start() {
        baseScale = new Vector2(marble.width, marble.height);
        // Substring(0, 7) throws if the sprite name is shorter than seven characters.
        if (marble.spriteName.Substring(0,7) == "GG_MON_") {
            
            // The two characters after the prefix are parsed as a number, and Parse throws if they
            // are not digits. The HP bar is shrunk as the piece grows: for 07 the piece is 1.5 and
            // the bar 0.75, so the bar shows at 1.125; for 09 it is 2 × 0.5, so the bar shows at
            // 1.
            if (Int32.Parse(marble.spriteName.Substring(7, 2)) <= 6) {
                transform.localScale = new Vector3(1f, 1f, 1f);
                HPBar.transform.localScale = new Vector3(1f, 1f, 1f);
            } else if (Int32.Parse(marble.spriteName.Substring(7, 2)) <= 8) {
                transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                HPBar.transform.localScale = new Vector3(.75f, .75f, .75f);
            }
            else {
                transform.localScale = new Vector3(2f, 2f, 2f);
                HPBar.transform.localScale = new Vector3(.5f, .5f, .5f);
            } 
        } else {
            // Non-monster pieces keep unit scale, and their HP bar scale is left as it was.
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
        PolygonCollider2D poly = this.GetComponent<PolygonCollider2D>();

        // Each collider point is multiplied per axis by the sprite's pixel size; for example (0.5,
        // -0.5) with an 80×60 sprite becomes (40, -30).
        Vector2[] temp = new Vector2[poly.points.Length];
        for (int i = 0; i < poly.points.Length; ++i) {

            temp[i] = Vector2.Scale(poly.points[i], baseScale);
        }
        poly.points = temp;
        // Evaluate all initial sprite scale
        sprites = Array.ConvertAll(this.GetComponentsInChildren(typeof(UISprite), true), toSprite);
        
        // Sizes are captured before any enlargement; Select(false) and Enlarge look them up by
        // sprite name.
        foreach (UISprite sprite in sprites) {
            initialScale.Add(sprite.name, sprite.localSize);
        }
        foreach (UISprite sprite in sprites) {
            // HP bar sprites keep their own depths here; Select(false) later runs initDepth on
            // them too, which sets them to 1 and 2.
            if (sprite.gameObject.name != "HPBackground" && sprite.gameObject.name != "HPForeground") {
                initDepth(sprite);
            }
        }
        // Default deactivate all
        foreach (Transform child in this.transform) {
            // Every other child is hidden. The two named exceptions are compared first, so
            // Substring(0, 4) only runs on other names and throws on a name shorter than four
            // characters.
            if (child.gameObject.name != "Progress Bar" && child.gameObject.name != "Effect Dmg" && child.gameObject.name.Substring(0,4) != "Boss") {
                child.gameObject.SetActive(false);
            }
        }
        // The main sprite is switched back on after the loop above, which hides it if it is one of
        // those children.
        marble.gameObject.SetActive(true);
        // With no base object, the enemy overlay is left in whatever state the loop above put it.
        if (_marble_Base != null) {
            if (_marble_Base.IsEnemy()) {
                enemySprite.gameObject.SetActive(true);
            } else {
                enemySprite.gameObject.SetActive(false);
            }
        }


    }

    /// <summary>
    /// Sets each sprite's base draw order. Guide 0, select 2, point 6, enemy overlay 1 (0 for the
    /// circle effect), HP background 1, HP foreground 2, monster sprite 1, and anything else 0.
    /// Enlarge raises depths, and Select(false) calls this to undo that.
    /// </summary>
    private void initDepth(UISprite sprite) {

        switch (sprite.spriteName) {
            case "GG_OBJ_CYS_GUIDE01":
                sprite.depth = 0;
                return;
            case "GG_OBJ_CYS_SELECT01":
                sprite.depth = 2;
                return;
            case "GG_OBJ_CYS_POINT01":
                sprite.depth = 6;
                return;
            default:
                if (sprite == enemySprite) {
                    sprite.depth = 1;
                    // This overrides the depth set just above, putting the circle effect at the
                    // bottom.
                    if (sprite.spriteName == "GG_OBJ_EFX_DST_CIRCLE2") {
                        sprite.depth = 0;
                    }
                } else if (sprite.gameObject.name == "HPBackground") {
                    sprite.depth = 1;
                } else if (sprite.gameObject.name == "HPForeground") {
                    sprite.depth = 2;
                } else if (sprite.spriteName.Substring(0, 7) == "GG_MON_") {
                    sprite.depth = 1;
                } else {
                    sprite.depth = 0;
                }
                return;
        }
    }
    /// <summary>
    /// When true, plays the select sound and starts Enlarge. When false, stops it and restores
    /// every sprite's recorded size and base depth. Afterwards the Select and Point children follow
    /// status, and the Highlight child takes the opposite.
    /// </summary>
    public void Select(bool status, int count) {
        if (status) {
            SoundManagement.GetInstance().StartSFX("GG_SFX_Marble_Select_01", false, 0.4f);
            // Started by name so that the StopCoroutine("Enlarge") call in the false branch can
            // stop it.
            StartCoroutine("Enlarge", count);
          
        } else {
            StopCoroutine("Enlarge");
            foreach (UISprite sprite in sprites) {
                // Convert.ToInt32 rounds the stored float sizes to the nearest integer; a sprite
                // name missing from initialScale throws KeyNotFoundException.
                sprite.SetDimensions(Convert.ToInt32(initialScale[sprite.name].x), Convert.ToInt32(initialScale[sprite.name].y));
                initDepth(sprite);
                
            }
        }
        foreach (Transform child in this.transform) {
            if (child.gameObject.name == "Select" || child.gameObject.name == "Point") {
                child.gameObject.SetActive(status);
            } else if (child.gameObject.name == "Highlight") {
                child.gameObject.SetActive(!status);
            }
        }
    }

    /// <summary>
    /// Acts only if a child named ChainIndicator exists. A count of 0 hides it and puts the piece
    /// back at z 0; any other count shows it, moves the piece to z -5 and passes the count to
    /// Gameplay_Chain.Display.
    /// </summary>
    public void DisplayChainLength(int count) {
        foreach (Transform child in this.transform) {
            if (child.gameObject.name == "ChainIndicator") {
                if (count == 0) {
                    child.gameObject.SetActive(false);
                    this.gameObject.transform.localPosition = new Vector3(this.gameObject.transform.localPosition.x, this.gameObject.transform.localPosition.y, 0);
                } else {
                    child.gameObject.SetActive(true);
                    // z-axis for chain indicator
                    this.gameObject.transform.localPosition = new Vector3(this.gameObject.transform.localPosition.x, this.gameObject.transform.localPosition.y, -5f);
                    child.GetComponent<Gameplay_Chain>().Display(count);

                }
                
            }
        }
    }

    /// <summary>
    /// Pieces whose own name starts with "Monster" are never highlighted, and Substring throws if
    /// the name is shorter than seven characters. Nothing changes while the Select child is active,
    /// so an active selection is not overridden.
    /// </summary>
    public void Highlight(bool status) {
        if (this.name.Substring(0, 7) == "Monster") {
            return;
        }
        foreach (Transform child in this.transform) {
            if (child.gameObject.name == "Select") {
                if (child.gameObject.activeSelf) {
                    return;
                }
            } 
        }

        foreach (Transform child in this.transform) {
            if (child.gameObject.name == "Highlight") {
                child.gameObject.SetActive(status);
				if(status)	{
				    // Highlighted pieces move to z -10; turning the highlight off sets z to 0,
				    // which also clears any -5 set by DisplayChainLength.
				    this.gameObject.transform.localPosition = new Vector3(this.gameObject.transform.localPosition.x, this.gameObject.transform.localPosition.y, -10);
				} else {
                    this.gameObject.transform.localPosition = new Vector3(this.gameObject.transform.localPosition.x, this.gameObject.transform.localPosition.y, 0);
                }
                // The circle collider is enabled only while the piece is highlighted.
                this.gameObject.GetComponent<CircleCollider2D>().enabled = status;
            } 
        }
    }
    /// <summary>
    /// Raises every sprite's depth once by count * 2, so a count of 3 adds 6. Nothing here lowers
    /// it again; Select(false) restores base depths. Then it runs two phases, growing from the
    /// recorded size to 1.6× and back. At 60 fps, t gains about 0.083 per frame, so each phase
    /// takes about 12 frames. Vector2.Lerp clamps t, so the frame that passes 1 lands exactly on
    /// the end size.
    /// </summary>
    private IEnumerator Enlarge(int count) {
        float t = 0f;
            
        foreach (UISprite sprite in sprites) {
            sprite.GetComponent<UISprite>().depth += count * 2;
        }
        

        while (t <= 1f) {
            
            // The wait comes before each step, so the first size change appears a frame after the
            // coroutine starts.
            yield return new WaitForEndOfFrame();
            t += Time.deltaTime / enlargeDuration * 2;
            
            foreach (UISprite sprite in sprites) {
                Vector2 newScale = Vector2.Lerp(initialScale[sprite.name], initialScale[sprite.name] * enlargeScale, t);
                sprite.SetDimensions(Convert.ToInt32(newScale.x), Convert.ToInt32(newScale.y));
            }
        }
        

        // Shrinking phase: the same timing as growth, with the Lerp ends swapped.
        t = 0f;
        while (t <= 1f) {
            yield return new WaitForEndOfFrame();
            t += Time.deltaTime / enlargeDuration * 2;
            foreach (UISprite sprite in sprites) {
                Vector2 newScale = Vector2.Lerp(initialScale[sprite.name] * enlargeScale, initialScale[sprite.name], t);
                sprite.SetDimensions(Convert.ToInt32(newScale.x), Convert.ToInt32(newScale.y));
            }
        }
    }

    public void CreateMarble() {
    }

    /// <summary>
    /// Draws an index 0–4 and uses bit 1 &lt;&lt; index, so index 2 gives mask 4. It looks up that
    /// mask's color name among the colorProbability keys. A color with a nonzero weight is applied
    /// to Color, tag, the base's color mask and the main sprite. A zero weight triggers a fresh
    /// draw, and a name not found among the keys leaves the piece unchanged.
    /// </summary>
    public void ChangeColorRandom() {

        Dictionary<string, float> list = Gameplay_Stage.GetInstance().marbleManagement.colorProbability;

        int randomColor = UnityEngine.Random.Range(0, 5);
 
        foreach (string st in list.Keys) {
            if (MarbleFactory.GetColor(1 << randomColor) == st) {
                if (list[st] != 0) {
                    SetColor(MarbleFactory.GetColor(1 << randomColor));
                    this.tag = Color;
                    this._marble_Base.Color = 1 << randomColor;
                    this.gameObject.transform.Find("Marble").GetComponent<UISprite>().spriteName = ("GG_OBJ_CYS_" + this.Color.ToUpper());
                } else {
                    this.ChangeColorRandom();
                }
                break;
            }
        }

    }

    /// <summary>
    /// Takes a bit index, not a mask: color 3 stores mask 8 on the base object and uses GetColor(8)
    /// for the name and sprite.
    /// </summary>
    public void ChangeColor(int color) {
        SetColor(MarbleFactory.GetColor(1 << color));
        tag = Color;
        this._marble_Base.Color = 1 << color;
        this.gameObject.transform.Find("Marble").GetComponent<UISprite>().spriteName = ("GG_OBJ_CYS_" + this.Color.ToUpper());
    }
    /// <summary>
    /// Stores the name only; unlike ChangeColor, it leaves tag, sprite and base object untouched.
    /// </summary>
    public void SetColor(string _strColor) {
        Color = _strColor;
    }
    public void SetCoin(bool _coin) {
        hasCoin = _coin;
    }

    public static void SetSpecialCoin(bool _coin) {
        _specialCoin = _coin;
    }
    public void SetItem(int _item_id) {
        item_id = _item_id;
    }
    public void SetEnemy(int _enemy_id) {
    }
    public bool CanHit() {
        if (_marble_Base != null) {
            return _marble_Base.CanHit();
        }
        return true;
    }
    /// <summary>
    /// Returns true when the base object reports the piece destroyed; otherwise it refreshes the
    /// enemy overlay to match the base's new state.
    /// </summary>
    public bool DestroyMarble() {

        if (_marble_Base.Destroy()) {
            return true;
        } else {
            this.SetEnemySprite();
            return false;
        }
    }

    public void ClearEnemy(){

        _marble_Base.ClearArmor();
        this.SetEnemySprite();

    }

    public void OnNearMarbleBeDestroyed() {
        _marble_Base.OnNearMarbleBeDestroyed();
        this.SetEnemySprite();
    }
    public void DisableEnemy() {
        enemySprite.gameObject.SetActive(false);
    }
    /// <summary>
    /// For non-enemies, sends ResetToBeginning and Toggle to the overlay object, and
    /// DontRequireReceiver avoids an error if nothing there handles them. For enemies with a
    /// non-empty sprite name, it shows that sprite. An enemy with an empty name leaves the overlay
    /// unchanged.
    /// </summary>
    public void SetEnemySprite() {
        if (!_marble_Base.IsEnemy()) {
            enemySprite.SendMessage("ResetToBeginning",SendMessageOptions.DontRequireReceiver);
            enemySprite.SendMessage("Toggle",SendMessageOptions.DontRequireReceiver);
        } else if (_marble_Base.GetSpritename() != String.Empty) {
            enemySprite.spriteName = _marble_Base.GetSpritename();
            enemySprite.gameObject.SetActive(true);
        }
    }
    public int GetEnemyId() {
        return _marble_Base.ID;
    }
    /// <summary>
    /// Zero and negative ids both count as no item.
    /// </summary>
    public bool HasItem() {
        return item_id > 0;
    }
    public bool IsEnemy() {
        if (_marble_Base != null) {
            return _marble_Base.IsEnemy();
        }
        else { 
            return false; 
        }
    }

    public bool IsItem() {
        if (_marble_Base != null) {
            return _marble_Base.IsItem();
        }
        else {
            return false;
        }
    }

    public bool IsIce() {
        return _marble_Base.ID == (int)Gameplay_Constants.EnemyType.ENEMY_ICE ;
    }

   public void SelectMarble() {
        _marble_Base.Select();
        this.SetEnemySprite();
    }
    
    /// <summary>
    /// Runs after the end of the current frame. Only plain pieces (neither enemy nor item) become
    /// an ice enemy, keeping their color mask. Their overlay's TweenScale and TweenAlpha are
    /// disabled and reset to their start values, so both components must exist on the overlay.
    /// </summary>
    public IEnumerator Freeze() {
       yield return new WaitForEndOfFrame();
       
       if (!_marble_Base.IsEnemy() && !_marble_Base.IsItem()) {
           _marble_Base = MarbleFactory.CreateEnemy(this, _marble_Base.Color, (int)Gameplay_Constants.EnemyType.ENEMY_ICE);
            if (this._marble_Base.GetSpritename() != String.Empty) {
                enemySprite.spriteName = this._marble_Base.GetSpritename();
         
                this.enemySprite.gameObject.SetActive(true);
            }
            TweenScale ts = this.enemySprite.GetComponent<TweenScale>();
            ts.enabled = false;
            ts.ResetToBeginning();

            TweenAlpha ta = this.enemySprite.GetComponent<TweenAlpha>();
            ta.enabled = false;
            ta.ResetToBeginning();
        }
    }
    /// <summary>
    /// Only an ice enemy breaks. It plays the ice sound, is replaced by enemy type 0 with the same
    /// color, and its overlay tweens are sent reset and toggle messages.
    /// </summary>
    public IEnumerator IceBreak() {
        yield return new WaitForEndOfFrame();
        if (IsIce() && _marble_Base.IsEnemy()) {
            SoundManagement.GetInstance().StartSFX("GG_SFX_Enemy_Ice_01", false, 1f);
            _marble_Base = MarbleFactory.CreateEnemy(this, _marble_Base.Color, 0);
            enemySprite.SendMessage("ResetToBeginning",SendMessageOptions.DontRequireReceiver);
            enemySprite.SendMessage("Toggle",SendMessageOptions.DontRequireReceiver);
        }
    }


    /// <summary>
    /// An id of 0 or less does nothing. Otherwise the base becomes an item and the sprite becomes
    /// the item sprite plus "_" and the upper-case color. A piece whose Color is "None" first takes
    /// the current chain's color. "(Item)" is appended to the name on every call.
    /// </summary>
    public void DropItem(int id) {
        if (id > 0) {
            _marble_Base = MarbleFactory.CreateItem(this, id);
            item_id = 0;
            if (Color != "None") {
                marble.spriteName = MarbleFactory.GetSpriteItem(id) + "_" + Color.ToUpper();
                tag = Color;
                _marble_Base.Color = MarbleFactory.GetColorNumber(Color);
                this.name += "(Item)";
            } else {
                Color = Gameplay_Stage.GetInstance().marbleManagement.chain.chainColor;
                marble.spriteName = MarbleFactory.GetSpriteItem(id) + "_" + Color.ToUpper();
                tag = Color;
                _marble_Base.Color = MarbleFactory.GetColorNumber(Color);
                this.name += "(Item)";
            }
            
        }

    }

    public bool IsSameColor(int _color) {

        return _marble_Base.IsSameColor(_color);
    }
    /// <summary>
    /// A null marble is never the same color.
    /// </summary>
    public bool IsSameColor(Gameplay_Marble marble) {
        if (marble != null) {
            return GGMarble_Base.SameColor(_marble_Base, marble._marble_Base);
        }
        return false;
    }

    /// <summary>
    /// Does nothing when no base object is set.
    /// </summary>
    public virtual void OnDestroyChain() {

        if (_marble_Base != null) {
            _marble_Base.OnDestroyChain();
        }
    }
}

/*
 * Defines the per-marble rule objects behind board pieces. Each GGMarble_Base subclass answers
 * whether its marble is an enemy, an item, hittable or color-matching, and reacts when it is
 * destroyed, selected or sits next to a destroyed marble. Armored enemies (rock, chain, ice, bomb)
 * count Armor down, and their Destroy returns false while the armor absorbs a hit. The three item
 * classes wait until the stage's marble management accepts them. After a delay they collect
 * marbles in a circle, a cross or a line into a MarbleChain and hand it to the stage for coins and
 * destruction. Untriggered items caught in a blast are scheduled through WaitThenDestroy2, so
 * blasts cascade one second apart.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


/// <summary>
/// Two-hit enemy: it starts at Armor 2 and cannot be hit until a hit or a neighbor's destruction
/// lowers it to 1.
/// </summary>
public class GGMarble_Rock:GGMarble_Color
{
	public GGMarble_Rock()
	{ 
		this.Armor = 2;
	}
	public override bool IsEnemy ()
	{
		return Armor>0;
	}
	public override bool CanHit ()
	{
		return Armor <= 1;
	}
	/// <summary>
	/// Each call while armored plays the rock sound, removes one armor point and returns false so
	/// the marble stays. Armor goes 2 → 1 → 0 over two calls, and only the third call returns true.
	/// </summary>
	public override bool Destroy ()
	{
		if(IsEnemy())
		{
			SoundManagement.GetInstance().StartSFX("GG_SFX_Enemy_Rock_01",false, 1f);
			Armor--;
			return false;
		}
		return true;
	}

	public override string GetSpritename()
	{
		
		// Only full armor shows the intact sprite; Armor 1 and 0 both show the broken one.
		if(Armor==2)
		{
			return "Crystal Rock";
		}
		else
		{
			return "Crystal Rock Break";
		}
	}
	
	public override void OnNearMarbleBeDestroyed ()
	{
		if(IsEnemy())
		{
			SoundManagement.GetInstance().StartSFX("GG_SFX_Enemy_Rock_01",false, 1f);
			// Sets rather than decrements, so a nearby destruction at Armor 2 or 1 leaves the rock
			// at 1 and hittable, never lower.
			Armor = 1;
		}
	}
	
	public override void OnDestroyChain ()
	{
	}
}

/// <summary>
/// Item that matches every color: IsSameColor always returns true, so SameColor is true whenever
/// either marble is of this type.
/// </summary>
public class GGMarbel_SPColor: GGMarble_Base
{
	public GGMarbel_SPColor()
	{
		
	}
	
	public override bool IsEnemy ()
	{
		return false;
	}
	public override bool IsItem ()
	{
		return true;
	}
	
	public override bool CanHit ()
	{
		return true;
	}
	
	public override void Select ()
	{
	}
	
	public override bool IsSameColor (int c)
	{
		return true;
	}
}

/// <summary>
/// Shared base for all marble rules; prev and next link marbles into a chain that DestroyChain
/// walks forward.
/// </summary>
public class GGMarble_Base:IGGMarble{
	public GameObject gameObject;
	public UIProgressBar monsterHp;				
	public UILabel monsterName;						
	
	public int Armor;
	public int Hp;

	protected int _id;
	public int Color{get{return _color;}set{_color=value;}}
	public int _color;
	protected GGMarble_Base prev;
	protected GGMarble_Base next;
	public int ID{get{return _id;}set{_id = value;}}

	
	/// <summary>
	/// Makes this the successor of _parent in both directions. Any successor _parent already had is
	/// overwritten without its prev being cleared.
	/// </summary>
	public bool Link(GGMarble_Base _parent)
	{
		prev = _parent;
		prev.next = this;
		return true;
	}
	/// <summary>
	/// Clears only the link to and from the predecessor; the forward link to next stays.
	/// </summary>
	public void UnLink()
	{
		if(prev!=null)
		{
			prev.next = null;
			prev = null;
		}
	}
	
	/// <summary>
	/// Recurses to the tail first, so Destroy runs from the last linked marble back to this one.
	/// The return values of Destroy are ignored here, and recursion depth grows with chain length.
	/// </summary>
	public void DestroyChain()
	{
		if(next!=null)
		{
			next.DestroyChain();
		}
		Destroy();
	}
	
	public virtual bool CanHit()
	{
		return false;
	}
	public virtual bool IsEnemy()
	{
		return false;
	}
	public virtual bool IsItem()
	{
		return false;
	}
	
	public virtual void Select()
	{
	}
	
	public virtual bool Destroy()
	{
		return true;
	}
	public virtual void Push()
	{
		
	}
	/// <summary>
	/// Types without their own sprite return this empty name, and the chain and ice types fall back
	/// to it once their armor is gone.
	/// </summary>
	public virtual string GetSpritename()
	{
		return string.Empty;
	}
	
	public virtual bool IsSameColor(int c)
	{
		return Color == c;
	}
	/// <summary>
	/// Checks both directions so a wildcard on either side counts as a match.
	/// </summary>
	public static bool SameColor(GGMarble_Base m1, GGMarble_Base m2)
	{
		return m1.IsSameColor(m2.Color) || m2.IsSameColor(m1.Color);
	}
	
	public virtual void OnNearMarbleBeDestroyed()
	{
	}
	
	public virtual void OnDestroyChain()
	{
	}
	/// <summary>
	/// Strips armor outright; the armored types then report not enemy, since they test Armor &gt;
	/// 0.
	/// </summary>
	public virtual void ClearArmor()
	{
		Armor = 0;
	}
	public virtual void DestroyAllAroundObject(GameObject destroyobject, float destroy_range)
	{
		
	}
	
	/// <summary>
	/// Delayed trigger for an item caught in another item's blast. After one second, if the object
	/// still exists (a destroyed Unity object compares equal to null), it runs this marble's own
	/// area destruction, then resets the score marble count and both combo timers.
	/// </summary>
	public IEnumerator WaitThenDestroy2(GameObject destroyobject, float destroy_range)
	{
		yield return new WaitForSeconds(1.0f);
		if(destroyobject != null)
		{
			DestroyAllAroundObject(destroyobject, destroy_range);
			Gameplay_Score.marbleNum = 0;
			Gameplay_Stage stage = Gameplay_Stage.GetInstance();

			stage.comboBar.ResetComboTime();
			stage.marbleManagement.ResetComboTime();

		}
	}
}


/// <summary>
/// Enemy with one armor point that changes the stage time once when selected. Its Destroy always
/// returns true, so it never shields itself.
/// </summary>
public class GGMarble_Bomb:GGMarble_Color
{
	public GGMarble_Bomb()
	{ 
		this.Armor = 1;
	}
	public override bool IsEnemy ()
	{
		return Armor>0;
	}
	public override bool CanHit ()
	{
		return true;
	}
	public override bool Destroy ()
	{
		return true;
	}

	public override void Select ()
	{
		// Armor acts as a once-only guard: the time change and effect apply on the first Select,
		// then Armor is set to 0 so later selects do nothing.
		if(Armor>0)
		{
			Gameplay_Stage stage = Gameplay_Stage.GetInstance();
			stage.AddTime(Gameplay_Constants.DecreseTime);
			// The time is applied even with no gameObject attached; only the effect and sound need
			// it.
			if(gameObject != null)
			{
				stage.destroyEffects.TimeDecrease(gameObject);
				SoundManagement.GetInstance().StartSFX("GG_SFX_Item_Bomb_01",false, 1f);
			}
		}
		
		Armor = 0;
	}
	public override string GetSpritename ()
	{
		return "Crystal Bomb";
	}
	public override void OnNearMarbleBeDestroyed ()
	{
		
	}
}


/// <summary>
/// Enemy whose single armor point absorbs one Destroy call. Afterwards it behaves as a plain color
/// marble and uses the base sprite name.
/// </summary>
public class GGMarble_Chain:GGMarble_Color
{
	public GGMarble_Chain()
	{ 
		this.Armor = 1;
	}
	public override bool IsEnemy ()
	{
		return Armor>0;
	}
	public override bool CanHit ()
	{
		return true;
	}
	/// <summary>
	/// The first call plays the chain sound, drops Armor to 0 and returns false; the next call
	/// returns true.
	/// </summary>
	public override bool Destroy ()
	{
		if(IsEnemy())
		{
			SoundManagement.GetInstance().StartSFX("GG_SFX_Enemy_Chain_01",false, 1f);

			Armor =0;
			return false;
		}
		return true;
	}
	
	public override void OnNearMarbleBeDestroyed ()
	{
		base.OnNearMarbleBeDestroyed ();
	}
	
	public override string GetSpritename()
	{
		
		if(IsEnemy())
		{
			return "Crystal Chain";
		}
		else
		{
			return base.GetSpritename();
		}
	}
}


/// <summary>
/// Ordinary colored marble that is always hittable and never an enemy; the armored types extend it.
/// </summary>
public class GGMarble_Color:GGMarble_Base
{
	public GGMarble_Color()
	{ 
	}

	public override bool CanHit ()
	{
		return true;
	}
	public override bool IsEnemy ()
	{
		return false;
	}
}

/// <summary>
/// Item that clears the marbles inside a circle around itself once the stage accepts it.
/// </summary>
public class GGMarble_Destroy2:GGMarble_Base
{
	public bool bActive;

	/// <summary>
	/// Set by DestroyAllAroundObject. Until then Destroy returns false, which other blasts read as
	/// not yet triggered, so they schedule WaitThenDestroy2 instead of removing it.
	/// </summary>
	public bool destroy;
	
	MarbleChain destroy2Chain = new MarbleChain();
	/// <summary>
	/// Counts triggered nested items across calls on this instance; it is not reset here.
	/// </summary>
	int bombNum = 1;
	
	public GGMarble_Destroy2()
	{
	}
	public override bool IsEnemy ()
	{
		return false;
	}
	public override bool IsItem ()
	{
		return true;
	}
	
	public override bool CanHit ()
	{
		return true;
	}
	
	public override void Select ()
	{
	}
	
	public override bool Destroy ()
	{
		if(destroy)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Starts the blast only if marble management accepts this object, delayed 0.13 s per marble in
	/// the current chain. A chain count of 5 gives 0.65 s.
	/// </summary>
	public override void OnDestroyChain ()
	{
		Gameplay_Stage stage = Gameplay_Stage.GetInstance();
		
		if(stage.marbleManagement.CheckDestroy2(this.gameObject))
		{
			stage.StartCoroutine(ActiveDestroy2(0.13f*stage.marbleManagement.CountChain()));
		}
	}
		
	public IEnumerator ActiveDestroy2(float fTime)
	{
		yield return new WaitForSeconds(fTime);
		Gameplay_Stage stage = Gameplay_Stage.GetInstance();

		// The marble may have been removed during the delay, in which case the blast is skipped.
		if(gameObject != null)
		{
			DestroyAllAroundObject(this.gameObject, 0.13f);
		}
	}
	
	public override void DestroyAllAroundObject (GameObject destroyobject, float destroy_range = 0.13f)
	{
		destroy2Chain.fDestoryChain = 0.03f;
		
		Gameplay_Stage stage = Gameplay_Stage.GetInstance();
		
		stage.destroyEffects.Destroy2(gameObject, 1.0f);
		SoundManagement.GetInstance().StartSFX("GG_SFX_Item_Bomb_01",false, 1f);
		
		// The chain field is reused between blasts, so it is emptied before collecting.
		destroy2Chain.Clear();
			Collider2D[] target = Physics2D.OverlapCircleAll(destroyobject.transform.position, destroy_range);
			// Set before the loop, so this item's own Destroy returns true if it shows up in its
			// own overlap.
			destroy = true;
		foreach( Collider2D col in target)
		{
			Gameplay_Marble temp = col.gameObject.GetComponent<Gameplay_Marble>();
			if(temp != null)
			{
				if(temp.IsEnemy() == false)
				{
					// Non-enemy marbles get a visual push. Their scale tween is toggled, and a
					// position tween is aimed 100 units along the direction from the marble to the
					// blast center, in the marble's local space.
					TweenScale tsc =  temp.marble.GetComponent<TweenScale>();
					if(tsc != null)
					{
						tsc.enabled = true;
						tsc.Toggle();
					}
					
					TweenPosition tp = temp.marble.GetComponent<TweenPosition>();
					if(tp != null)
					{
						Vector3 vec = temp.transform.InverseTransformPoint(destroyobject.transform.position).normalized;
						tp.to = vec*100;
						tp.enabled = true;
						tp.Toggle();
					}
					temp.marble.depth = 1;
				}
				
				// Items with ID 4 are selected instead of collected; every other marble is added
				// at most once.
				if(temp.IsItem() && temp._marble_Base.ID == 4)
				{
					temp.SelectMarble();
				}
				else if(!destroy2Chain.Contains(col.gameObject ))
				{
					// Sprite names reaching this check need at least seven characters, since
					// Substring throws otherwise; names starting with "Item De" are treated as
					// blast items.
					if(temp.marble.spriteName.Substring(0,7) == "Item De")
					{
						// An untriggered blast item is left out of this chain and set off one
						// second later with the same range. From the second such item on, this
						// chain stops counting combo.
						if(temp._marble_Base.Destroy() == false)
						{
							stage.StartCoroutine(temp._marble_Base.WaitThenDestroy2(col.gameObject, destroy_range));
							if(bombNum > 1)
							{
								destroy2Chain.countCombo = false;
								
							}
							bombNum++;
						}
						else
						{	
							destroy2Chain.Push(col.gameObject);
							
							stage.destroyEffects.DestroyMinor(col.gameObject, 0.8f);
						}
						
					}
					else 
					{
								
						destroy2Chain.Push(col.gameObject);
						stage.destroyEffects.DestroyMinor(col.gameObject, 0.8f);
					}
				}
			}	
		}
		// The center object is pushed last, after all neighbors.
		destroy2Chain.Push(destroyobject);
		
		// Clears the chain's drop and turn flags and the manager's destroy check before the stage
		// scores and destroys the chain; marbleNum is zeroed before DestroyMarbleChain.
		destroy2Chain.bDropDestroy2 = false;
		destroy2Chain.bDropDestroy4 = false;
		destroy2Chain.countTurn = false;
		stage.marbleManagement.ClearCheckDestroy();
		
		stage.IncreaseCoin(destroy2Chain);
		Gameplay_Score.marbleNum = 0;
		stage.DestroyMarbleChain(destroy2Chain);
	}
	
	public override bool IsSameColor(int c)
	{
		return Color == c;
	}
	
}



/// <summary>
/// Item that clears a cross made of a vertical and a horizontal strip through its position.
/// </summary>
public class GGMarble_Destroy4:GGMarble_Base
{
	public bool bActive;

	public bool destroy;
	
	MarbleChain destroy4Chain = new MarbleChain();
	int bombNum = 1;
	
	public GGMarble_Destroy4()
	{
	}
	public override bool IsEnemy ()
	{
		return false;
	}
	public override bool IsItem ()
	{
		return true;
	}
	
	public override bool CanHit ()
	{
		return true;
	}
	
	public override void Select ()
	{
	}
	
	public override bool Destroy ()
	{
		if(destroy)
		{
			return true;
		}
		return false;
	}
	
	public override void OnDestroyChain ()
	{
		Gameplay_Stage stage = Gameplay_Stage.GetInstance();
		
		if(stage.marbleManagement.CheckDestroy2(this.gameObject))
		{
			stage.StartCoroutine(ActiveDestroy2(0.13f*stage.marbleManagement.CountChain()));
		}
	}
	
	public IEnumerator ActiveDestroy2(float fTime)
	{
		yield return new WaitForSeconds(fTime);
		Gameplay_Stage stage = Gameplay_Stage.GetInstance();

		if(gameObject != null)
		{
			DestroyAllAroundObject(this.gameObject, 0.13f);
		}
	}
			
	public override void DestroyAllAroundObject (GameObject destroyobject, float destroy_range)
	{
		// Each strip is 0.04 wide and reaches from 0.7 to -0.7 on the other axis. OverlapAreaAll
		// takes the two points as opposite corners in either order.
		Vector2 destroy4RangeTopLeft = new Vector2( destroyobject.transform.position.x - 0.02f , 0.7f);
		Vector2 destroy4RangeBottomRight = new Vector2(destroyobject.transform.position.x + 0.02f,  -0.7f);

		Vector2 destroy4RangeLeftTop = new Vector2( 0.7f ,destroyobject.transform.position.y - 0.02f);
		Vector2 destroy4RangeRightBottom = new Vector2(-0.7f, destroyobject.transform.position.y +0.02f );
		
		destroy4Chain.fDestoryChain = 0.03f;
		
		Gameplay_Stage stage = Gameplay_Stage.GetInstance();
		
		stage.destroyEffects.Destroy4(gameObject, 1.0f);
		SoundManagement.GetInstance().StartSFX("GG_SFX_Item_Bomb_01",false, 1f);
		
		destroy4Chain.Clear();
		destroy  = true;
		Collider2D[] target1 = Physics2D.OverlapAreaAll(destroy4RangeTopLeft, destroy4RangeBottomRight);
		foreach( Collider2D col in target1)
		{
			Gameplay_Marble temp = col.gameObject.GetComponent<Gameplay_Marble>();
			if(temp != null)
			{
				if(temp.IsEnemy() == false)
				{
					TweenScale tsc =  temp.marble.GetComponent<TweenScale>();
					if(tsc != null)
					{
						tsc.enabled = true;
						tsc.Toggle();
					}
					
					TweenPosition tp = temp.marble.GetComponent<TweenPosition>();
					if(tp != null)
					{
						Vector3 vec = temp.transform.InverseTransformPoint(destroyobject.transform.position).normalized;
						tp.to = vec*100;
						tp.enabled = true;
						tp.Toggle();
					}
					temp.marble.depth = 1;
				}
				
				if(temp.IsItem() && temp._marble_Base.ID == 4)
				{
					temp.SelectMarble();
				}
				else if(!destroy4Chain.Contains(col.gameObject ))
				{
					if(temp.marble.spriteName.Substring(0,7) == "Item De")
					{
						if(temp._marble_Base.Destroy() == false)
						{
							// Nested items here always get range 0.13, not destroy_range.
							stage.StartCoroutine(temp._marble_Base.WaitThenDestroy2(col.gameObject, 0.13f));
							if(bombNum > 1)
							{
								destroy4Chain.countCombo = false;
								
							}
							bombNum++;
						}
						else
						{	
							destroy4Chain.Push(col.gameObject);
							
							stage.destroyEffects.DestroyMinor(col.gameObject, 0.8f);
						}
						
					}
					else 
					{
								
						destroy4Chain.Push(col.gameObject);
						stage.destroyEffects.DestroyMinor(col.gameObject, 0.8f);
					}
				}
			}	
		}
		
		// Repeats the first pass for the horizontal strip; Contains keeps a marble at the crossing
		// from being pushed twice.
		Collider2D[] target2 = Physics2D.OverlapAreaAll(destroy4RangeLeftTop, destroy4RangeRightBottom);
		foreach( Collider2D col in target2)
		{
			Gameplay_Marble temp = col.gameObject.GetComponent<Gameplay_Marble>();
			if(temp != null)
			{
				if(temp.IsEnemy() == false)
				{
					TweenScale tsc =  temp.marble.GetComponent<TweenScale>();
					if(tsc != null)
					{
						tsc.enabled = true;
						tsc.Toggle();
					}
					
					TweenPosition tp = temp.marble.GetComponent<TweenPosition>();
					if(tp != null)
					{
						Vector3 vec = temp.transform.InverseTransformPoint(destroyobject.transform.position).normalized;
						tp.to = vec*100;
						tp.enabled = true;
						tp.Toggle();
					}
					temp.marble.depth = 1;
				}
				
				if(temp.IsItem() && temp._marble_Base.ID == 4)
				{
					temp.SelectMarble();
				}
				else if(!destroy4Chain.Contains(col.gameObject ))
				{
					if(temp.marble.spriteName.Substring(0,7) == "Item De")
					{
						if(temp._marble_Base.Destroy() == false)
						{
							stage.StartCoroutine(temp._marble_Base.WaitThenDestroy2(col.gameObject, 0.13f));
							if(bombNum > 1)
							{
								destroy4Chain.countCombo = false;
								
							}
							bombNum++;
						}
						else
						{	
							destroy4Chain.Push(col.gameObject);
							
							stage.destroyEffects.DestroyMinor(col.gameObject, 0.8f);
						}
						
					}
					else 
					{
								
						destroy4Chain.Push(col.gameObject);
						stage.destroyEffects.DestroyMinor(col.gameObject, 0.8f);
					}
				}
			}	
		}
		destroy4Chain.Push(destroyobject);
		
		destroy4Chain.bDropDestroy2 = false;
		destroy4Chain.bDropDestroy4 = false;
		destroy4Chain.countTurn = false;
		stage.marbleManagement.ClearCheckDestroy();
		
		stage.IncreaseCoin(destroy4Chain);
		Gameplay_Score.marbleNum = 0;
		stage.DestroyMarbleChain(destroy4Chain);
	}
	
	public override bool IsSameColor(int c)
	{
		return Color == c;
	}
	
}


/// <summary>
/// Item that clears a single strip whose direction follows its z rotation.
/// </summary>
public class GGMarble_Destroy_Line:GGMarble_Base
{		
	public bool bActive;

	public bool destroy;
	
	MarbleChain destroyVertChain = new MarbleChain();
	int bombNum = 1;
	
	public GGMarble_Destroy_Line()
	{
	}
	public override bool IsEnemy ()
	{
		return false;
	}
	public override bool IsItem ()
	{
		return true;
	}
	
	public override bool CanHit ()
	{
		return true;
	}
	
	public override void Select ()
	{
	}
	
	public override bool Destroy ()
	{
		if(destroy)
		{
			return true;
		}
		return false;
	}
	
	public override void OnDestroyChain ()
	{
		Gameplay_Stage stage = Gameplay_Stage.GetInstance();
		
		if(stage.marbleManagement.CheckDestroy2(this.gameObject))
		{
			stage.StartCoroutine(ActiveDestroy2(0.13f*stage.marbleManagement.CountChain()));
		}
	}
	
	public IEnumerator ActiveDestroy2(float fTime)
	{
		yield return new WaitForSeconds(fTime);
		Gameplay_Stage stage = Gameplay_Stage.GetInstance();

		if(gameObject != null)
		{
			DestroyAllAroundObject(this.gameObject, 0.13f);
		}
	}
	
	public override void DestroyAllAroundObject (GameObject destroyobject, float destroy_range)
	{
		Collider2D[] target;
		
		Vector2 DestroyVertRangeTopLeft = new Vector2( destroyobject.transform.position.x - 0.01f , 0.7f);
		Vector2 DestroyVertRangeBottomRight = new Vector2(destroyobject.transform.position.x + 0.01f,  -0.7f);

		Vector2 DestroyVertRangeLeftTop = new Vector2( 0.7f ,destroyobject.transform.position.y - 0.01f);
		Vector2 DestroyVertRangeRightBottom = new Vector2(-0.7f, destroyobject.transform.position.y +0.01f );
		
		destroyVertChain.fDestoryChain = 0.03f;
		
		Gameplay_Stage stage = Gameplay_Stage.GetInstance();
		
		SoundManagement.GetInstance().StartSFX("GG_SFX_Item_Bomb_01",false, 1f);
		
		destroyVertChain.Clear();
		// Unity reports eulerAngles.z in [0, 360). Angles within 45° of 0 or 180 pick the vertical
		// strip, so 170° is vertical while 90° or 260° is horizontal.
		if(this.gameObject.transform.localRotation.eulerAngles.z >= 0.0f && this.gameObject.transform.localRotation.eulerAngles.z <= 45.0f
			||

			(this.gameObject.transform.localRotation.eulerAngles.z >= 135.0f && this.gameObject.transform.localRotation.eulerAngles.z <= 225.0f)
			||

			this.gameObject.transform.localRotation.eulerAngles.z >= 315.0f)
		{
			stage.destroyEffects.DestroyLine(gameObject, 1.0f);
			target = Physics2D.OverlapAreaAll(DestroyVertRangeTopLeft, DestroyVertRangeBottomRight);			
		}
		else
		{
			stage.destroyEffects.DestroyLine2(gameObject, 1.0f);				
			target = Physics2D.OverlapAreaAll(DestroyVertRangeLeftTop, DestroyVertRangeRightBottom);
		}
		destroy = true;
		foreach( Collider2D col in target)
		{
			Gameplay_Marble temp = col.gameObject.GetComponent<Gameplay_Marble>();
			if(temp != null)
			{
				if(temp.IsEnemy() == false)
				{
					TweenScale tsc =  temp.marble.GetComponent<TweenScale>();
					if(tsc != null)
					{
						tsc.enabled = true;
						tsc.Toggle();
					}
					
					TweenPosition tp = temp.marble.GetComponent<TweenPosition>();
					if(tp != null)
					{
						Vector3 vec = temp.transform.InverseTransformPoint(destroyobject.transform.position).normalized;
						tp.to = vec*100;
						tp.enabled = true;
						tp.Toggle();
					}
					temp.marble.depth = 1;
				}
				
				if(temp.IsItem() && temp._marble_Base.ID == 4)
				{
					temp.SelectMarble();
				}
				else if(!destroyVertChain.Contains(col.gameObject ))
				{
					if(temp.marble.spriteName.Substring(0,7) == "Item De")
					{
						if(temp._marble_Base.Destroy() == false)
						{
							// Nested items caught by the line get range 2.0.
							stage.StartCoroutine(temp._marble_Base.WaitThenDestroy2(col.gameObject, 2.0f));
							if(bombNum > 1)
							{
								destroyVertChain.countCombo = false;
								
							}
							bombNum++;
						}
						else
						{	
							destroyVertChain.Push(col.gameObject);
							stage.destroyEffects.DestroyMinor(col.gameObject, 0.8f);
						}
						
					}
					else 
					{
								
						destroyVertChain.Push(col.gameObject);
						stage.destroyEffects.DestroyMinor(col.gameObject, 0.8f);
					}
				}
			}	
		}
		destroyVertChain.Push(destroyobject);
		
		destroyVertChain.bDropDestroy2 = false;
		destroyVertChain.bDropDestroy4 = false;
		destroyVertChain.countTurn = false;
		stage.marbleManagement.ClearCheckDestroy();
		
		stage.IncreaseCoin(destroyVertChain);
		Gameplay_Score.marbleNum = 0;
		stage.DestroyMarbleChain(destroyVertChain);
	}
	
	public override bool IsSameColor(int c)
	{
		return Color == c;
	}
	
}


/// <summary>
/// Enemy with one armor point that cannot be hit until the armor is gone, and that may freeze one
/// neighbor when a chain is destroyed.
/// </summary>
public class GGMarble_Ice:GGMarble_Color
{
	/// <summary>
	/// Marks ice that is breaking or stripped. Such ice does not freeze neighbors and cannot be
	/// chosen for freezing.
	/// </summary>
	bool bIceBreak;
	public GGMarble_Ice()
	{ 
		this.Armor = 1;
	}
	public override bool IsEnemy ()
	{
		return Armor>0;
	}
	public override bool CanHit ()
	{
		return Armor<=0;
	}
	public override string GetSpritename()
	{
		
		if(IsEnemy())
		{
			return "Crystal Ice";
		}
		else
		{
			return base.GetSpritename();
		}
	}
	/// <summary>
	/// Breaking runs as a coroutine on the Gameplay_Marble component of the same object, which must
	/// exist.
	/// </summary>
	public override void OnNearMarbleBeDestroyed ()
	{		
		Gameplay_Marble iceMarble = this.gameObject.GetComponent<Gameplay_Marble>();
		iceMarble.StartCoroutine(iceMarble.IceBreak());
		bIceBreak = true;
	}
	
	/// <summary>
	/// Only non-enemy, non-item marbles qualify, and an ice marble only if it is not already
	/// breaking.
	/// </summary>
	private bool CanFreeze(Gameplay_Marble gpmarble)
	{
		if(gpmarble == null)
		{
			return false;
		}
		if(gpmarble.IsEnemy())
		{
			return false;
		}
		if(gpmarble.IsItem())
		{
			return false;
		}
		
		if(gpmarble.IsIce())
		{
			// Assumes that IsIce means the rule object is a GGMarble_Ice.
			GGMarble_Ice ggmarble_ice = (GGMarble_Ice)gpmarble._marble_Base;
			if(ggmarble_ice.bIceBreak)
			{
				return false;
			}
		}
		return true;
	}
	
	public override void ClearArmor()
	{
		this.bIceBreak = true;
		base.ClearArmor();
	}
	
	public override void OnDestroyChain ()
	{
		if(bIceBreak == false)
		{
			List<Collider2D> possible = new List<Collider2D>();
			// Candidates are the colliders within 0.1 of this marble, which may include its own.
			Collider2D[] nearColliders = Physics2D.OverlapCircleAll(gameObject.transform.position,0.1f);
			foreach(Collider2D col in nearColliders)
			{
				possible.Add(col);
			}
			
			while(possible.Count > 0)
			{
				int freezeCount = 0;
				// Picks without replacement, since the int overload of Random.Range excludes the
				// upper bound: 3 candidates give an index from 0 to 2. Rejected candidates are
				// removed, and the loop ends after the first freeze or when none remain.
				int randIndex = UnityEngine.Random.Range(0, possible.Count);
				Gameplay_Marble gpmarble = possible[randIndex].GetComponent<Gameplay_Marble>();
				if(CanFreeze(gpmarble) )
				{
					if(freezeCount < 1)
					{
						gpmarble.StartCoroutine(gpmarble.Freeze());
						freezeCount ++;
						break;
					}
				} 
				possible.RemoveAt(randIndex);
			}
		}
	}
}

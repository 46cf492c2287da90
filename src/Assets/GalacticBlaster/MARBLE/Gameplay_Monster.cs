/*
 * Defines two marble kinds built on GGMarble_Base. The monster is an enemy whose hit points depend
 * on its type. Its destroy hooks leave it in place and start a coroutine on the stage. After a
 * delay, that coroutine applies the current score damage, updates the health bar and replays the
 * hit tweens. At zero Hp it awards 1000 points, plays a grow-and-fade sequence and destroys the
 * object three seconds later. The time-stop marble is an item that adds stage time and removes
 * itself when destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;


public class GGMarble_Monster : GGMarble_Base
{
    #region member
    /// <summary>
    /// Starting Hp, kept so monsterHp can show the remaining fraction.
    /// </summary>
    public float maxHp;
    public int monsterType;
    TweenColor twnColor;
    TweenScale twnScale;
    TweenAlpha twnAlpha;
    TweenPosition twnPosition;
    Gameplay_Stage playStage;
    GameObject marble;
    #endregion

    public GGMarble_Monster() : base()
    {
        Hp = 1000;
        maxHp = Hp;
        monsterType = 1;
        playStage = Gameplay_Stage.GetInstance();
    }

    /// <summary>
    /// Types 1 to 7 get their own monsterType, and 8 to 11 all use monsterType 8 with rising Hp.
    /// Any other value leaves Hp as the base constructor set it and monsterType at 0.
    /// </summary>
    public GGMarble_Monster(int type) : base()
    {
        if(type == 1)
        {
            Hp = 1000;
            monsterType = 1;
        }
        else if(type == 2)
        {
            Hp = 3000;
            monsterType = 2;
        }
        else if(type == 3)
        {
            Hp = 3200;
            monsterType = 3;
        }
        else if(type == 4)
        {
            Hp = 3100;
            monsterType = 4;
        }
        else if (type == 5)
        {
            Hp = 3500;
            monsterType = 5;
        }
        else if (type == 6)
        {
            Hp = 3300;
            monsterType = 6;
        }
        else if (type == 7)
        {
            Hp = 5000;
            monsterType = 7;
        }
        else if (type == 8)
        {
            Hp = 5500;
            monsterType = 8;
        }
        else if (type == 9)
        {
            Hp = 7000;
            monsterType = 8;
        }
        else if (type == 10)
        {
            Hp = 7500;
            monsterType = 8;
        }
        else if (type == 11)
        {
            Hp = 8000;
            monsterType = 8;
        }

        maxHp = Hp;
        playStage = Gameplay_Stage.GetInstance();
    }

    public override bool IsEnemy()
    {
        return true;
    }

    public override bool CanHit()
    {
        return false;
    }

    
    /// <summary>
    /// Returns false and leaves the object in place. Damage arrives later through DelayThenDamage,
    /// using the Gameplay_Score damage and marble count read at this moment.
    /// </summary>
    public override bool Destroy()
    {
        Gameplay_Stage.GetInstance().StartCoroutine(DelayThenDamage(Gameplay_Score.damage, Gameplay_Score.marbleNum));
        return false;
    }
    
    public override void OnNearMarbleBeDestroyed()
    {
        Gameplay_Stage.GetInstance().StartCoroutine(DelayThenDamage(Gameplay_Score.damage, Gameplay_Score.marbleNum));
    }

    /// <summary>
    /// Runs on the stage's coroutine runner. The wait is 0.14 s per marble, so num = 5 waits 0.7 s.
    /// </summary>
    IEnumerator DelayThenDamage(int dmg, int num)
    {
        yield return new WaitForSeconds(num * 0.14f);
        // Hits that arrive after death, during the closing animation, do nothing because Hp is no
        // longer above 0.
        if (gameObject != null && Hp > 0)
        {
            Hp -= dmg;


            // For example, type 2 with 3000 Hp taking 500 damage leaves 2500, and the bar shows
            // 2500 / 3000 ≈ 0.83; overkill can push this below 0.
            monsterHp.value = Hp / maxHp;

            playStage.destroyEffects.Damage(gameObject, dmg);

            // The child marble sprite and its tweens are looked up on the first hit and cached.
            if (marble == null)
            {
                marble = gameObject.GetComponentInChildren<Gameplay_Marble>().gameObject.transform.FindChild("Marble").gameObject;
            }

            if (twnColor == null)
            {
                twnColor = marble.GetComponent<TweenColor>();
            }

            if (twnScale == null)
            {
                twnScale = marble.GetComponent<TweenScale>();
            }

            if (twnAlpha == null)
            {
                twnAlpha = marble.GetComponent<TweenAlpha>();
            }

            if (twnPosition == null)
            {
                twnPosition = marble.GetComponent<TweenPosition>();
            }

            

            

            {
                twnScale.ResetToBeginning();
                twnScale.PlayForward();
                twnPosition.ResetToBeginning();
                twnPosition.PlayForward();
                twnColor.ResetToBeginning();
                twnColor.PlayForward();
            }


            // Death sequence: score first, then the effect, and after 0.3 s the color tween pulses
            // while the scale tween grows to 1.5 linearly over 1 s.
            if (Hp <= 0)
            {
                Gameplay_Stage.GetInstance().scoreBar.currentScore += 1000;
                Gameplay_Stage.GetInstance().AddEncryptScore(1000);

                playStage.destroyEffects.DestroyMonster(gameObject);


                yield return new WaitForSeconds(0.3F);


                twnColor.style = UITweener.Style.PingPong;
                twnColor.ResetToBeginning();
                twnColor.PlayForward();

                twnScale.ResetToBeginning();
                twnScale.to = new Vector3(1.5F, 1.5F, 0F);
                twnScale.duration = 1F;
                twnScale.animationCurve = AnimationCurve.Linear(0F, 0F, 1F, 1F);

                // SetOnFinished replaces earlier finish callbacks before the alpha one is added,
                // so the position and alpha tweens start only when the grow ends; the position
                // tween then loops.
                twnScale.SetOnFinished(new EventDelegate(twnPosition.PlayForward));
                twnScale.AddOnFinished(new EventDelegate(twnAlpha.PlayForward));

                twnPosition.ResetToBeginning();
                twnPosition.style = UITweener.Style.Loop;

                twnScale.ResetToBeginning();
                twnScale.PlayForward();

                // Removal waits for the animation; until then Hp stays at or below 0, so later
                // hits are skipped.
                yield return new WaitForSeconds(3);

                Object.Destroy(gameObject);
                
            }

        }
    }
}

public class GGMarble_TimeStop : GGMarble_Base
{
    public GGMarble_TimeStop() : base()
    {
    }

    public override bool IsEnemy()
    {
        return false;
    }

    public override bool CanHit()
    {
        return true;
    }

    public override bool IsItem()
    {
        return true;
    }

    public override void Select()
    {
    }

    public override bool Destroy()
    {
        Gameplay_Stage play = Gameplay_Stage.GetInstance();

        // Time is added before the null check, so it is granted even when the object is gone.
        play.AddTime(Gameplay_Constants.IncreseTime);

        
        if (gameObject != null)
        {
            play.destroyEffects.TimeIncrease(gameObject);

            // When the chain's bDropDestroy2 flag is set, the marble is not removed here.
            if ( ! Gameplay_Stage.GetInstance().marbleManagement.chain.bDropDestroy2 )
                play.DestroyMarble(gameObject);
        }
        
        return true;
    }

    /// <summary>
    /// Reports a match for any color value.
    /// </summary>
    public override bool IsSameColor(int c)
    {
        return true;
    }
}

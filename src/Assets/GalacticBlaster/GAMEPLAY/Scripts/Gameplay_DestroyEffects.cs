/*
 * Spawns short-lived visual effects where a marble sits: score and damage numbers, stars, item
 * destruction bursts, time gain or loss, and a last-minute warning. Most methods instantiate an
 * assigned prefab and parent it to the marble's parent at the marble's local position, so it
 * appears beside the marble without following it. They then set its scale and destroy it after one
 * or two seconds. LittleStar hands off to an EffectPool instead, and DestroyMonster and LastMinute
 * schedule no destruction.
 */
using UnityEngine;



public class Gameplay_DestroyEffects : MonoBehaviour 
{
    public GameObject effectBigStar;
    public GameObject effectSmallStar;
    public GameObject effectDestroy2;
    public GameObject effectDestroy4;
    public GameObject effectDestroyLine;
    public GameObject effectDestroyMinor;
    public GameObject effectDestroyMonster;
    public GameObject effectTimeIncrease;
    public GameObject effectTimeDecrease;
    public GameObject effectLastMinute;
    public GameObject effectDamage;
    public GameObject effectScore;

    public Gameplay_Score gameplayScore;
    /// <summary>
    /// A JSON array whose entries carry a numeric "point" field, indexed by the count passed to
    /// Score.
    /// </summary>
    public JSONObject scorePoint;
    
    void Start () 
    {
	    
	}

    /// <summary>
    /// count indexes scorePoint.list directly, so count 3 shows the "point" of the fourth entry; an
    /// entry {"point": 50} displays "50". Nothing is spawned for a null marble.
    /// </summary>
    public void Score(GameObject marble, int count)
    {
        if (marble != null)
        {
            JSONObject oData = scorePoint.list[count];
            float point = oData["point"].n;

            GameObject effect = Instantiate(effectScore) as GameObject;
            effect.transform.parent = marble.transform.parent;
            effect.transform.localPosition = marble.transform.localPosition;
            effect.transform.localScale = Vector3.one;

            effect.GetComponentInChildren<UILabel>().text = "" + point;

            Destroy(effect, 1f);
        }
    }

    /// <summary>
    /// Reuses the score prefab rather than effectDamage, recolouring its label red. Its TweenAlpha
    /// is set to 2.5 s, while the object itself is destroyed after 2 s.
    /// </summary>
    public void Damage(GameObject marble, int damage)
    {
        if (marble != null)
        {
            GameObject effect = Instantiate(effectScore) as GameObject;
            effect.transform.parent = marble.transform.parent;
            effect.transform.localPosition = marble.transform.localPosition;
            effect.transform.localScale = Vector3.one;

            effect.GetComponentInChildren<UILabel>().text = "" + damage;
            effect.GetComponentInChildren<UILabel>().color = Color.red;
            effect.GetComponentInChildren<TweenAlpha>().duration = 2.5f;

            Destroy(effect, 2f);
        }
    }

    /// <summary>
    /// marble must not be null here, since its transform is read without a check. The star is
    /// scaled to 0.7.
    /// </summary>
    public void Star(GameObject marble)
    {
        GameObject effect = Instantiate(effectBigStar) as GameObject;
        effect.transform.parent = marble.transform.parent;
        effect.transform.localPosition = marble.transform.localPosition;
        effect.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

        Destroy(effect, 1f);
    }

    /// <summary>
    /// Does nothing when the small-star object carries no EffectPool.
    /// </summary>
    public void LittleStar(GameObject marble)
    {
        EffectPool pool = effectSmallStar.GetComponent<EffectPool>();
        if (pool != null)
        {
            pool.Active(marble);
        }
    }

    /// <summary>
    /// With a null marble the effect still spawns at the prefab's own placement and scale, and is
    /// still destroyed after 1 s. Destroy4, DestroyLine and DestroyMinor behave the same way.
    /// </summary>
    public void Destroy2(GameObject marble, float scale)
    {
        GameObject effect = Instantiate(effectDestroy2) as GameObject;
        if (marble != null)
        {
            effect.transform.parent = marble.transform.parent;
            effect.transform.localPosition = marble.transform.localPosition;
            effect.transform.localScale = Vector3.one * scale;
        }


        Destroy(effect, 1f);
    }

    public void Destroy4(GameObject marble, float scale)
    {
        GameObject effect = Instantiate(effectDestroy4) as GameObject;
        if (marble != null)
        {
            effect.transform.parent = marble.transform.parent;
            effect.transform.localPosition = marble.transform.localPosition;
            effect.transform.localScale = Vector3.one * scale;
        }


        Destroy(effect, 1f);
    }

    public void DestroyLine(GameObject marble, float scale)
    {
        GameObject effect = Instantiate(effectDestroyLine) as GameObject;
        if (marble != null)
        {
            effect.transform.parent = marble.transform.parent;
            effect.transform.localPosition = marble.transform.localPosition;
            effect.transform.localScale = Vector3.one * scale;

        }


        Destroy(effect, 1f);
    }

    /// <summary>
    /// Same as DestroyLine, but sets the world rotation to 90 degrees about Z, turning the line
    /// effect a quarter turn.
    /// </summary>
    public void DestroyLine2(GameObject marble, float scale)
    {
        GameObject effect = Instantiate(effectDestroyLine) as GameObject;
        if (marble != null)
        {
            effect.transform.parent = marble.transform.parent;
            effect.transform.localPosition = marble.transform.localPosition;
            effect.transform.localScale = Vector3.one * scale;

            effect.transform.rotation = Quaternion.Euler(0,0,90);

        }
        Destroy(effect, 1f);
    }

    public void DestroyMinor(GameObject marble, float scale)
    {
        GameObject effect = Instantiate(effectDestroyMinor) as GameObject;
        if (marble != null)
        {
            effect.transform.parent = marble.transform.parent;
            effect.transform.localPosition = marble.transform.localPosition;
            effect.transform.localScale = Vector3.one * scale;
        }
        Destroy(effect, 1f);
    }

    /// <summary>
    /// The effect becomes a child of the marble itself, centred at unit scale, and no Destroy is
    /// scheduled here. Destroying the marble takes the effect with it.
    /// </summary>
    public void DestroyMonster(GameObject marble)
    {
        GameObject effect = Instantiate(effectDestroyMonster) as GameObject;
        if (marble != null)
        {
            effect.transform.parent = marble.transform;
            effect.transform.localPosition = Vector3.zero;
            effect.transform.localScale = Vector3.one;
        }
    }

    public void TimeIncrease(GameObject marble)
    {
        GameObject effect = Instantiate(effectTimeIncrease) as GameObject;
        effect.transform.parent = marble.transform.parent;
        effect.transform.localPosition = marble.transform.localPosition;
        effect.transform.localScale = new Vector3(1f, 1f, 1f);

        Destroy(effect, 1f);
    }

    /// <summary>
    /// Besides the effect at the marble, spawns an unparented effectDamage copy at the prefab's own
    /// placement, also removed after 1 s.
    /// </summary>
    public void TimeDecrease(GameObject marble)
    {
        GameObject effect = Instantiate(effectTimeDecrease) as GameObject;
        effect.transform.parent = marble.transform.parent;
        effect.transform.localPosition = marble.transform.localPosition;
        effect.transform.localScale = new Vector3(1f, 1f, 1f);

        Destroy(effect, 1f);


        GameObject effect2 = Instantiate(effectDamage) as GameObject;
        Destroy(effect2, 1f);
    }

    /// <summary>
    /// Returns the effect without scheduling its destruction, so the caller decides when it goes
    /// away. It also starts the countdown sound with true as the second argument.
    /// </summary>
    public GameObject LastMinute()
    {
        GameObject effect = Instantiate(effectLastMinute) as GameObject;
        SoundManagement.GetInstance().StartSFX("GG_SFX_Countdown_01", true);
        return effect;
    }
    
}

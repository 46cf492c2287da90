/*
 * Keeps a case-insensitive lookup of effect prefabs and spawns timed copies of them under this
 * object. StoreInDict must run before ShowEffect, because ShowEffect reads only dictEffect and
 * never effect_pref.
 */
using UnityEngine; 
using System.Collections.Generic; 

public class Gameplay_BaseEffect : MonoBehaviour 
{ 
    public List<GameObject> effect_pref = new List<GameObject>();     
    public Dictionary<string, GameObject> dictEffect = new Dictionary<string, GameObject>();     
    /// <summary>
    /// Rebuilds the lookup from effect_pref using lowercased names as keys. When two prefabs differ
    /// only by case, the first one in the list wins: "Boom" and "boom" both map to "boom", and the
    /// first is kept.
    /// </summary>
    public void StoreInDict() 
    { 
        dictEffect.Clear();     
        foreach(GameObject effect in effect_pref)     
        {         
            if (!dictEffect.ContainsKey(effect.name.ToLower()))         
            {             
                dictEffect.Add(effect.name.ToLower(), effect);         
            }     
        } 
    } 

    // Use this for initialization     
    void Start () { 

    } 

    void Awake ()
    {


    }

    // Update is called once per frame     
    void Update () { 

    } 

    /// <summary>
    /// Returns null for an unknown name. Otherwise it spawns a copy centred on this object at unit
    /// local scale and schedules its destruction after fShowTime seconds, so the returned reference
    /// goes dead after that.
    /// </summary>
    public GameObject ShowEffect(string name, float fShowTime) 
    { 
        

        string effect_name = name.ToLower();     
        if (dictEffect.ContainsKey(effect_name))     
        {                 
            GameObject effect = Instantiate(dictEffect[effect_name]) as GameObject;         
            effect.transform.parent = this.transform;         
            effect.transform.localPosition = Vector3.zero;         
            effect.transform.localScale = Vector3.one;         

            Destroy(effect, fShowTime);         

            return effect;     
        }         
            return null;
    } 
} 

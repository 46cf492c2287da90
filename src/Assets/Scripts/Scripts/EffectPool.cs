/*
 * Keeps a pool of 15 inactive star effects parented to this object. Active takes one from the
 * queue, moves it to a marble and plays its tweens. ResetEffect then hides and rewinds it after
 * fEffectTime seconds and puts it back in the queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectPool : MonoBehaviour {
public GameObject effect;
public float fEffectTime = 1.0f;

public Queue<GameObject> effectSmallStarPool = new Queue<GameObject>();

void Start () {
	for (int i = 0; i < 15; i++)
	{
		GameObject temp = Instantiate(effect) as GameObject;
		temp.name = "star" + i;
		temp.transform.parent = transform;
		temp.transform.localPosition = Vector3.zero;
		temp.transform.localScale = Vector3.one;
		temp.SetActive(false);
		effectSmallStarPool.Enqueue(temp);
	}
}

// Update is called once per frame
void Update ()
{
	
}
public void Init(GameObject effect, float destroytime)
{
	
}
public void Active(GameObject marble)
{
	GameObject obj = null;
	// When all 15 stars are in use, the call does nothing and no extra effect is created.
	if (effectSmallStarPool.Count > 0){
		obj = effectSmallStarPool.Dequeue();
		obj.transform.position = marble.transform.position;
		obj.SetActive(true);
		UITweener[] tweens = obj.GetComponentsInChildren<UITweener>(true);
		foreach (UITweener tw in tweens) {
			tw.PlayForward();
		}
		StartCoroutine(ResetEffect(obj));
		
	}
}
public IEnumerator ResetEffect(GameObject obj)
{
	yield return new WaitForSeconds(fEffectTime);
	obj.SetActive(false);
	UITweener[] tweens = obj.GetComponentsInChildren<UITweener>(true);
	// The child tweens are rewound while the star is inactive, so the next Active plays them from
	// their start.
	foreach (UITweener tw in tweens) {
		tw.transform.localScale = Vector3.one;
		tw.ResetToBeginning();
	}
	effectSmallStarPool.Enqueue(obj);
}
}

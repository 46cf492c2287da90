/*
 * Activates three assigned objects in turn, through a coroutine launched at Start.
 */
using UnityEngine;
using System.Collections;

public class Component_EffectBomb : MonoBehaviour {

	public GameObject bomb1;
	public GameObject bomb2;
	public GameObject bomb3;

	void Start () {
		StartCoroutine(StartBombsTime());
	}

	/// <summary>
	/// Each object waits a further 0.2 s, so bomb3 appears about 0.6 s after Start.
	/// </summary>
	IEnumerator StartBombsTime(){
		yield return new WaitForSeconds(0.2f);
		bomb1.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		bomb2.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		bomb3.SetActive(true);
	}
}

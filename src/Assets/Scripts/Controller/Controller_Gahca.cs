/*
 * Runs the gacha machine screen. On activation it drops ten marbles into marbleParent at random x
 * within ±200, and pressing the button sends one GetGachaponNormal request. A successful reply is
 * stored and starts ShakeGacha, which plays the shake animation, pops a marble into PickBox and
 * then opens SCR_GACHAPRINCESS with that reply. bRequested and the coroutine handle together block
 * a second request while one is pending or the result is playing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Controller_Gahca : Controller {
	public GameObject marbleParent;
	public GameObject Gacha;
	public GameObject PickBox;
	public Animator Shaking;
		
	public bool bOnPressed=false;
	private bool bRequested=false;

	public float timeCount = 1;
	
	private List<GameObject> Gachaes = new List<GameObject>();
	private ClientManagement controller;
	private JSONObject stageJson;
	private Coroutine coroutine;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{

	}
	public override void Active(JSONObject inputJson)
	{		
		stageJson = inputJson;
		controller = ClientManagement.GetInstance();
		StartCoroutine(DropGacha(10));
	}

	public IEnumerator DropGacha(int count)
	{
		for (int i = 0; i < count; i++)
		{
			GameObject marble = Instantiate(Gacha) as GameObject;
			marble.rigidbody2D.AddForce(-Vector2.up * 100);	

			Vector3 temp = marbleParent.transform.localPosition;
			temp = Vector2.zero;
			temp.x = Random.Range(-200f, 200f);
				
			marble.transform.parent = marbleParent.transform;
			marble.transform.localPosition = temp;
			marble.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0, 359));
			marble.transform.localScale = Vector3.one;
				
			Gachaes.Add(marble);
				
			yield return new WaitForSeconds(0.015f);
		}
	}

	private void updateGacha(JSONObject json)
	{
		stageJson = json;
		coroutine = StartCoroutine(ShakeGacha());
	}
	
	private IEnumerator ShakeGacha()
	{
		Shaking.enabled = true;
		// With the default timeCount of 1 the shake runs 1.5 seconds before the prize sound, and
		// the screen changes 3 seconds after the marble appears.
		yield return new WaitForSeconds(timeCount);
		yield return new WaitForSeconds(0.5f);
		SoundManagement.GetInstance().StartSFX("GG_SFX_Gacha_02", false);

		GameObject marble = Instantiate(Gacha) as GameObject;
		marble.transform.parent = PickBox.transform;
		marble.transform.localPosition = Vector3.zero;
		marble.transform.localScale = Vector3.one;
		marble.rigidbody2D.AddTorque(100);
		yield return new WaitForSeconds(3);
		ScreenManagement.GetInstance().ChangeScreen("SCR_GACHAPRINCESS",stageJson);
	}

	public void OnPushPress()
	{
		bOnPressed = true;
		// On failure the delegate clears bRequested so the button works again; on success
		// bRequested stays set and coroutine is non-null, so later presses do nothing.
		if(coroutine == null && !bRequested)
		{
			bRequested = true;
			SoundManagement.GetInstance().StartSFX("GG_SFX_Gacha_01", false);
			controller.Request("GetGachaponNormal", null, stageJson, updateGacha, delegate { bRequested = false; });
		}
	}

	public void OnPushRelease()
	{
		bOnPressed = false;
	}
}

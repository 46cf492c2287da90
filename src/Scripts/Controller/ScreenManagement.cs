/*
 * Keeps one current screen and a stack of popups, all loaded from Resources/Screens under the
 * Camera object. ChangeScreen closes every popup and the old screen before loading the new one.
 * PushPopupScreen and PopPopupScreen add and remove the top popup, pairing popups that bring their
 * own music with SoundManagement's stack. DisableButtons and EnableButtons switch the screen's
 * colliders off and back on, remembering just the ones they switched.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenManagement : MonoBehaviour {

	public GameObject screen;

	private List<GameObject> popups = new List<GameObject>();
	private List<GameObject> bgmPopups = new List<GameObject>();
	private List<Collider2D> disabledButtons = new List<Collider2D>();

	private static ScreenManagement _instance;

	public static ScreenManagement GetInstance(){
		if(_instance == null){
			// Found by the _Interface object's name, so that object must exist before the first
			// call; the result is cached.
			_instance = GameObject.Find("_Interface").GetComponent<ScreenManagement>();
		}
		return _instance;
	}

	// A new screen runs in normal time again (POP_PAUSE stops it and leads only to the main menu).
	public void ChangeScreen(string name, JSONObject json = null){
		Time.timeScale = 1;
		while(popups.Count > 0){
			// Music is not popped here because the new screen's controller resets the whole music
			// stack through StartBGM.
			PopPopupScreen(null, false);
		}
		if(screen != null){
			Close(screen);
		}
		// Colliders of the closed screen are dropped, so a later EnableButtons touches only the
		// new screen's.
		disabledButtons.Clear();
		screen = Load(name);
		screen.name = name;
		Controller controller = screen.GetComponent<Controller>();
		if(controller != null){
			controller.Active(json);
			SoundManagement.GetInstance().StartBGM(controller.GetBGM(), true);
		}
	}

	// pushBGM: the popup's own music plays until it is closed with popBGM.
	public GameObject PushPopupScreen(string name, JSONObject json = null, bool pushBGM = true){
		GameObject popup = Load(name);
		popups.Add(popup);
		Controller controller = popup.GetComponent<Controller>();
		if(controller != null){
			controller.Active(json);
			// Only popups with music join bgmPopups, so closing one without music leaves the music
			// stack alone.
			if(pushBGM && !string.IsNullOrEmpty(controller.GetBGM())){
				SoundManagement.GetInstance().PushBGM(controller.GetBGM(), true);
				bgmPopups.Add(popup);
			}
		}
		return popup;
	}

	public void PopPopupScreen(JSONObject json = null, bool popBGM = true){
		// Popups destroyed elsewhere compare equal to null and are pruned first, so the top entry
		// is a live one.
		popups.RemoveAll(p => p == null);
		if(popups.Count == 0){
			return;
		}
		GameObject popup = popups[popups.Count-1];
		popups.Remove(popup);
		if(bgmPopups.Remove(popup) && popBGM){
			SoundManagement.GetInstance().PopBGM();
		}
		Close(popup);
	}

	public void DisableButtons(){
		foreach(Collider2D button in Buttons(false)){
			// Only colliders that were on are recorded, so EnableButtons won't switch on ones that
			// were already off; princess buttons are left alone.
			if(button.enabled && button.GetComponent<Button_Princess>() == null){
				button.enabled = false;
				disabledButtons.Add(button);
			}
		}
	}

	public void EnableButtons(){
		foreach(Collider2D button in disabledButtons){
			if(button != null){
				button.enabled = true;
			}
		}
		disabledButtons.Clear();
	}

	public void DisablePrincess(){
		foreach(Collider2D button in Buttons(true)){
			button.enabled = false;
		}
	}

	public void EnablePrincess(){
		foreach(Collider2D button in Buttons(true)){
			button.enabled = true;
		}
	}

	private List<Collider2D> Buttons(bool princess){
		List<Collider2D> list = new List<Collider2D>();
		if(screen == null){
			return list;
		}
		if(!princess){
			list.AddRange(screen.GetComponentsInChildren<BoxCollider2D>());
			return list;
		}
		foreach(Button_Princess button in screen.GetComponentsInChildren<Button_Princess>(true)){
			if(button.GetComponent<Collider2D>() != null){
				list.Add(button.GetComponent<Collider2D>());
			}
		}
		return list;
	}

	private GameObject Load(string name){
		GameObject obj = Instantiate(Resources.Load("Screens/"+name)) as GameObject;
		obj.transform.parent = GameObject.Find("Camera").transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		return obj;
	}

	private void Close(GameObject obj){
		Controller controller = obj.GetComponent<Controller>();
		if(controller != null){
			controller.Inactive();
		}
		// Deactivated first because Destroy takes effect only at the end of the frame; this hides
		// the object at once.
		obj.SetActive(false);
		Destroy(obj);
	}
}

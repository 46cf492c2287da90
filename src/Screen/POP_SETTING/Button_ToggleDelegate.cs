/*
 * A two-sprite toggle button whose click runs the activate or deactivate delegate depending on the
 * current state; the state and the visible sprite change only when activated or deactivated is
 * called.
 */
using UnityEngine;

public class Button_ToggleDelegate : MonoBehaviour {
	public NoArgsFunction activate;
	public NoArgsFunction deactivate;
	
	public UISprite on;
	public UISprite off;
	
	public bool state = false;
	
	public delegate void NoArgsFunction();

	// Use this for initialization
	void Start () {
		on.enabled = false;
		off.enabled = true;
	}
	
	public void activated(){
		state = true;
		on.enabled = state;
		off.enabled = !state;
	}
	
	public void deactivated(){
		state = false;
		on.enabled = state;
		off.enabled = !state;
	}

	private void OnClick() {
		
		// Clicking does nothing until both delegates are assigned.
		if(activate == null || deactivate == null)
			return;
		
		if(!state){
			activate();
		}else{
			deactivate();
		}
	}
}

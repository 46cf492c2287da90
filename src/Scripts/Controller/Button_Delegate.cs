/*
 * Runs whatever parameterless action was assigned when the button gets OnClick; with none set,
 * nothing happens.
 */
using UnityEngine;

public class Button_Delegate : MonoBehaviour {

	public delegate void NoArgsFunction();
	public NoArgsFunction action;

	private void OnClick(){
		if(action != null){
			action();
		}
	}
}

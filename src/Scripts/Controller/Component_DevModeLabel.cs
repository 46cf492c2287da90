/*
 * Hides the assigned UILabel when the object starts; Update does nothing.
 */
using UnityEngine;

public class Component_DevModeLabel : MonoBehaviour {

	public UILabel devLabel;
		
	void Start () {
		devLabel.enabled = false;
	}
	
	void Update () {
	}
}

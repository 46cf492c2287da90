/*
 * Fills the pause panel's labels in the client's language, with English as the fallback, and
 * freezes the game when the panel starts.
 */
using UnityEngine;

public class Localization_Pause : MonoBehaviour
{

	public UILabel confirmText;
	public UILabel warningText;

	// Use this for initialization
	void Start () {
		if (ClientManagement.language == Language_Const.Language.Thai)
		{
			confirmText.text = Text_Const.thai_pause_text;
			warningText.text = Text_Const.thai_pause_warning;
		}
		else if (ClientManagement.language == Language_Const.Language.Myanmar)
		{
			confirmText.text = Text_Const.mya_pause_text;
			warningText.text = Text_Const.mya_pause_warning;
		}
		else
		{
			confirmText.text = Text_Const.eng_pause_text;
			warningText.text = Text_Const.eng_pause_warning;
		}
		// A timeScale of 0 stops scaled time and physics steps while paused.
		Time.timeScale = 0;
		// FindObjectsOfType returns only active objects, so colliders that are activated later
		// stay enabled.
		foreach (PolygonCollider2D poly  in FindObjectsOfType(typeof(PolygonCollider2D)) as PolygonCollider2D[]) { 
			poly.enabled = false;
		}
		
		foreach (CircleCollider2D cir  in FindObjectsOfType(typeof(CircleCollider2D)) as CircleCollider2D[]) { 
			cir.enabled = false;
		}
	}
}

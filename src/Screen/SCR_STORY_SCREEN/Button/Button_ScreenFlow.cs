/*
 * Performs one configured screen action through ScreenManagement when clicked: destroy the object
 * three levels up, close the top popup, change screen, or push a popup. For ClosePopup, screenName
 * works as a flag: the text "false" passes false to PopPopupScreen, and any other value passes
 * true.
 */
using UnityEngine;

public class Button_ScreenFlow : MonoBehaviour {
	
	public enum actionType
	{
		ClosePopup,
		NewScreen,
		NewPopup,
		Destroy,
		
	};
	public actionType action;
	public string screenName;
	
	private ScreenManagement sc;
	
	// Use this for initialization
	void Start () {
		sc = GameObject.Find("_Interface").GetComponent(typeof(ScreenManagement)) as ScreenManagement;
	}
	
	private void OnClick()
	{
		if(sc == null) return;	
		if(action ==  actionType.Destroy)
		{
			Destroy(transform.parent.parent.parent.gameObject);
		}
		else if(action == actionType.ClosePopup)
		{
			// Only names longer than 10 characters are checked. Those whose first nine characters
			// are POP_STORY, such as POP_STORY_00_EN, are destroyed directly instead of popped
			// from the popup stack.
			if(transform.parent.parent.parent.gameObject.name.Length>10)
			{
				string isStory = transform.parent.parent.parent.gameObject.name.Substring(0,9);
				if(isStory!="POP_STORY")
				{
					if(screenName == "false")
						sc.PopPopupScreen(null, false);
					else
						sc.PopPopupScreen(null, true);
				}
				else
				{
					Destroy(transform.parent.parent.parent.gameObject);
				}
			}
			else
			{
				if(screenName == "false")
					sc.PopPopupScreen(null, false);
				else
					sc.PopPopupScreen(null, true);
			}
		}
		else if(action == actionType.NewScreen)
			sc.ChangeScreen(screenName);
		else if(action == actionType.NewPopup)
		{
			if(screenName == "POP_PAUSE")
			{
				// The pause popup's object is stored on Gameplay_Stage as popPause.
				Gameplay_Stage.GetInstance().popPause = sc.PushPopupScreen(screenName,null,true);
			}
			else
				sc.PushPopupScreen(screenName,null,true);
		}
	}
}

/*
 * On click, reads this object's UIToggle and Slot_Team. A checked toggle opens the slot princess
 * screen with the slot number and id. An unchecked one is reset, and if the slot can't be used, a
 * buy-slot popup opens first.
 */
using UnityEngine;

public class Button_TeamSelect : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	private void OnClick()
	{
		UIToggle toggle = GetComponent<UIToggle>();
		Slot_Team team = GetComponent<Slot_Team>();
		if(team != null && toggle != null)
		{
			if(toggle.value){
				JSONObject json = JSONObject.Create();
				json.AddField("slot",team.slotnumber);
				json.AddField("p_id", team.id);
				ScreenManagement.GetInstance().ChangeScreen("SCR_SLOTPRINCESS", json);
			}
			else
			{
				if(!team.IsCanUse)
				{
					JSONObject json = JSONObject.Create();
					json.AddField("slot", team.slotnumber);
					ScreenManagement.GetInstance().PushPopupScreen("POP_BUYSLOTPRINCESS", json, true);
					toggle.value = false;
				}
				else
					toggle.value = false;
			}
		}
	}
}

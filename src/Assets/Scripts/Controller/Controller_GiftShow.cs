/*
 * Fills a popup with a gift princess's full image, name and badge from the JSON passed to Change,
 * and closes it when OK is pressed.
 */
using UnityEngine;

public class Controller_GiftShow : Controller
{
	public Button_Delegate okBtn;
	public UITexture princess;
	public UILabel princessName;
	public UISprite textEffect;
	
	public Controller_GiftShow ()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
		okBtn.action = new Button_Delegate.NoArgsFunction(ClosePopup);
	}

	public void Change(JSONObject json)
	{
		princess.mainTexture = Resources.Load<Texture>(Princess.GetSpriteFull((int)json["princess_id"].n));
		princessName.text = json["name"].str;
		
		// The level-up badge wins; otherwise skill level 1 shows the new-character badge, and any
		// other level hides the badge.
		if(json["IsUpLv"].b)
		{
			textEffect.spriteName = "GG_UI_PRINCESS_LEVELUP";
		}
		else if((int)json["skill_lv"].n == 1)
		{
			textEffect.spriteName = "GG_UI_PRINCESS_NEWCHAR";
		}
		else
		{
			textEffect.enabled = false;
		}
	}

	void ClosePopup()
	{
		Object.Destroy(gameObject);
	}
}

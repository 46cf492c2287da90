/*
 * When the in-game shop panel starts, fills its header and body from Text_Const, using the Thai or
 * Myanmar set according to ClientManagement.language and English for any other language.
 */
using UnityEngine;

public class Localization_Shop_Ingame : MonoBehaviour {

	public UILabel header;
	public UILabel body;
	
	// Use this for initialization
	void Start () {
		if (ClientManagement.language == Language_Const.Language.Thai)
		{
			header.text = Text_Const.thai_shop_ingame_header;
			body.text = Text_Const.thai_shop_ingame_body;
		}
		else if (ClientManagement.language == Language_Const.Language.Myanmar)
		{
			header.text = Text_Const.mya_shop_ingame_header;
			body.text = Text_Const.mya_shop_ingame_body;
		}
		else
		{
			header.text = Text_Const.eng_shop_ingame_header;
			body.text = Text_Const.eng_shop_ingame_body;
		}
	}
}

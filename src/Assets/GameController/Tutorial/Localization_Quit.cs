using UnityEngine;

public class Localization_Quit : MonoBehaviour {

	public UILabel confirmText;
		
	// Use this for initialization
	void Start () {
		if (ClientManagement.language == Language_Const.Language.Thai)
		{
			confirmText.text = Text_Const.thai_quit_confirm;
		}
		else if (ClientManagement.language == Language_Const.Language.Myanmar)
		{
			confirmText.text = Text_Const.mya_quit_confirm;
		}
		else
		{
			confirmText.text = Text_Const.eng_quit_confirm;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

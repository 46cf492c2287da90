/*
 * Handles the title start click once and picks a login route from the stored facebooklogin
 * preference. A value of 1 logs in through Facebook if the client is connected, 0 logs in as a
 * guest with an empty JSON object, and a missing key opens the login popup.
 */
using UnityEngine;

public class Button_TitleStart : MonoBehaviour {
	
	private bool bClick = false;
	private ClientManagement cm;
	private string nextScreen = "POP_LOGIN";
	
	// Use this for initialization
	void Start () {
		cm = ClientManagement.GetInstance();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private void OnClick()
	{
		if(!bClick)
		{
			gameObject.GetComponent<UIButtonScale>().enabled = false;
			// bClick blocks repeat clicks; it is reset only when the connection check fails.
			bClick = true; 
			if(PlayerPrefs.HasKey("facebooklogin") && PlayerPrefs.GetInt("facebooklogin") == 1)
			{
				
				cm.client.CheckConnection();
				if(cm.client.connected)
				{
					Controller_Facebook.Instance().Login();
				}
				else
				{
					// Re-enable the scale effect and clear bClick so the player can retry after
					// the failed connection check.
					gameObject.GetComponent<UIButtonScale>().enabled = true;
					bClick = false;
				}
			}
			else if(PlayerPrefs.HasKey("facebooklogin") && PlayerPrefs.GetInt("facebooklogin") == 0)
			{
				ClientManagement cm = GameObject.Find("_Client").GetComponent(typeof(ClientManagement)) as ClientManagement;
				cm.Login(JSONObject.Create ());
			}
			else
			{
				ScreenManagement sc = GameObject.Find("_Interface").GetComponent(typeof(ScreenManagement)) as ScreenManagement;
				sc.ChangeScreen(nextScreen);
			}	
		}
	}
	
	
}

using UnityEngine;

public class Button_LoginGuest : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	private void OnPress(bool press) 
	{
		if(press)
		{
			PlayerPrefs.SetInt("facebooklogin", 0);
			ClientManagement cm = GameObject.Find("_Client").GetComponent(typeof(ClientManagement)) as ClientManagement;
			cm.Login(JSONObject.Create ());
		}
	}
}

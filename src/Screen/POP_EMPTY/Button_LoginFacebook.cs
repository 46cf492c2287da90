using UnityEngine;

public class Button_LoginFacebook : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void OnClick()
	{
		ClientManagement cm = ClientManagement.GetInstance();
		// Refresh the connection state before reading it. If offline, the click does nothing.
		cm.client.CheckConnection();
		if(cm.client.connected)
		{
			Controller_Facebook.Instance().Login();
			Debug.Log ("Button OnClick: Requesting Facebook Login");
		}
	}
}

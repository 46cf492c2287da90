/*
 * Runs the gift screen: it plays a gift sound on start, then, on the princess button or on any
 * left-click release when no button is set, opens the POP_GIFT_SHOW popup under the Camera object
 * and removes itself.
 */
using UnityEngine;

public class Controller_Gift : Controller
{
	public Button_Delegate princessBtn;
	public Controller_Gift ()
	{
	}
	
	// Use this for initialization
	void Awake ()
	{
		if(princessBtn != null)
		{
			princessBtn.action = new Button_Delegate.NoArgsFunction(AcceptPrincess);
		}
	}

	void Start ()
	{
		SoundManagement.GetInstance().StartSFX("GG_SFX_Gift_01", false);
	}

	void AcceptPrincess()
	{
		Object Popup_Princess = Resources.Load("Screens/POP_GIFT_SHOW");
		GameObject Princess = Instantiate(Popup_Princess) as GameObject;
		Princess.transform.parent = GameObject.Find("Camera").transform;
		Princess.transform.localPosition = Vector3.zero;
		Princess.transform.localScale = GameObject.Find("Camera").transform.localScale;
		// Destroying this object also stops Update from opening a second popup on later clicks.
		Object.Destroy(gameObject);
	}

	void Update ()
	{
		if(Input.GetMouseButtonUp(0))
		{
			if(princessBtn == null)
			{
				AcceptPrincess();
			}
		}
	}
}

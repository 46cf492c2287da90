/*
 * Redeem-code popup that sends the typed code to the server and shows the reply in an error-style
 * dialog. Submitting the input and pressing OK both run OkClick, which disables the OK button
 * until a callback re-enables it.
 */
using System.Timers;
using UnityEngine;
using Language_Const;

public class Controller_Redeem : Controller
{
    public UILabel redeemCode;
    public BoxCollider2D okBtnCollider;
    public UIInput redeemInput;
    // Use this for initialization
    void Start ()
    {
        if (ClientManagement.language == Language.Thai)
        {
            // The placeholder text is replaced only for Thai, and other languages keep the label's
            // existing text.
            redeemCode.text = "ใส่ Item Code ที่นี่";
        }

        EventDelegate.Set(redeemInput.onSubmit, OkClick);
    }

    public void OkClick()
    {
        ClientManagement controller = ClientManagement.GetInstance();
        // Empty input sends nothing and leaves the button enabled.
        if (redeemInput.value.Length > 0)
        {
            okBtnCollider.enabled = false;
            JSONObject json = new JSONObject();
            json.AddField("redeem", redeemInput.value);
            controller.Request("RedeemCode", null, json, RecieveGift, FailedCallback);
        }
    }

    void RecieveGift(JSONObject json)
    {
        // The button is re-enabled and the dialog shown only for a "success" status.
        if (json["status"].str == "success")
        {
            okBtnCollider.enabled = true;

            ScreenManagement _sc = ScreenManagement.GetInstance();
            GameObject popError = _sc.PushPopupScreen("POP_ERROR", null, true);
            Controller_Error controller = popError.GetComponent(typeof(Controller_Error)) as Controller_Error;

            controller.UpdateDialog(json["code"].str, json["message"].str,
                                    () =>
                                    {
                                        _sc.PopPopupScreen(null, false);
                                    });
        }
        
    }

    void FailedCallback(JSONObject json)
    {
        okBtnCollider.enabled = true;
    }
}

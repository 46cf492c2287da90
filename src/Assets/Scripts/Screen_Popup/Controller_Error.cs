/*
 * An error popup: UpdateDialog fills its header and message and gives both buttons the same
 * action. RetryMapForm then shows only the retry button instead of OK.
 */
using UnityEngine;

public class Controller_Error : Controller
{
    public UILabel header;
    public UILabel message;
    public Button_Delegate okButton;
    public Button_Delegate retryButton;

    public void UpdateDialog(string headerText, string messageText, Button_Delegate.NoArgsFunction action)
    {
        header.text = headerText;
        message.text = messageText;
        okButton.action = action;
        retryButton.action = action;
    }

    public void RetryMapForm()
    {
        okButton.gameObject.SetActive(false);
        retryButton.gameObject.SetActive(true);
    }
}

/*
 * Shows the rule popup for a stage. Active asks the client for the stage's condition detail, and
 * UpdateRule, given as the reply callback, fills the header and description labels. The JSON
 * passed to Active is kept so OnOKClick can hand it to the in-game shop popup that replaces this
 * one.
 */
using UnityEngine;
using SelrenexMENU;

public class Controller_StageRule : Controller
{
    private JSONObject stageJson;
    private JSONObject stageRule;
    private ClientManagement controller;

    public UILabel header;
    public UILabel description;

    private string descriptline = string.Empty;

    public override void Active(JSONObject json)
    {
        controller = GameObject.Find("_Client").GetComponent(typeof(ClientManagement)) as ClientManagement;
        stageJson = json;
        controller.Request("GetConditionDetail", null, json, UpdateRule, null);
    }

    public override void Inactive()
    {

    }

    public void UpdateRule(JSONObject json)
    {
        header.text = string.Empty;
        description.text = string.Empty;

        // In an array reply, the last child with a stage sets the header and each non-empty detail
        // is appended as its own line; a single object replaces the description instead.
        if (json.IsArray)
        {
            foreach(JSONObject child in json.list)
            {
                if (child.HasField("stage"))
                {
                    // Map 0 is labelled as an adventure, while other maps count stages in blocks
                    // of seven, so map 3, stage 2 gives 2 + (3 - 1) * 7 = Stage 16.
                    if (child["map"].n == 0) header.text = "Adventure " + child["stage"].n;
                    else header.text = "Stage " + (child["stage"].n + (child["map"].n - 1) * 7);
                }
                if (child.HasField("detail") && !string.IsNullOrEmpty(child["detail"].str))
                {
                    descriptline = string.Format("{0}\n", child["detail"].str);
                    // The <br> markers become label line breaks.
                    descriptline = descriptline.Replace("<br>", "\n");
                    description.text += descriptline;
                }
            }
        }
        else
        {
            JSONObject child = json;
            if (child.HasField("stage"))
            {
                if (child["map"].n == 0) header.text = "Adventure " + child["stage"].n;
                else header.text = "Stage " + (child["stage"].n + (child["map"].n - 1) * 7);
            }
            if (child.HasField("detail") && !string.IsNullOrEmpty(child["detail"].str))
            {
                descriptline = string.Format("{0}\n", child["detail"].str);
                descriptline = descriptline.Replace("<br>", "\n");
                description.text = descriptline;
            }
        }
    }

    public void OnOKClick()
    {
        ScreenManagement sc = ScreenManagement.GetInstance();
        sc.PopPopupScreen(null, true);
		sc.PushPopupScreen("POP_SHOP_INGAME", stageJson, true);
    }
}

/*
 * Lists the player's pending rewards in a scrolling popup and lets them claim all at once. Active
 * asks the server for the reward list. The callback stores the reply and builds one prefab item
 * per entry under the grid, unless the reply itself carries a "urid" field. Claiming all closes
 * and reopens the popup, so the list is fetched again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using UnityEngine;

public class Controller_Notification : Controller
{

    ClientManagement controller;
    Gameplay_EndStage endStage;
    ScreenManagement screenManagement;
    Gameplay_Timer timer;
    JSONObject dataJson;
    public UIButton claimAll;
    public GameObject reward;
    public GameObject itemPrefab;
    public GameObject grid;
    public UIScrollView scrollView;
    List<GameObject> itemList = new List<GameObject>();

    public override void Active(JSONObject inputJson)
    {
        ClientManagement controller = GameObject.Find("_Client").GetComponent(typeof(ClientManagement)) as ClientManagement;
        controller.Request("GetViewReward", null, null, RequestCallback, FailedCallback);
        SoundManagement.GetInstance().PushBGM(GetBGM(), true, 1);
    }
    private void RequestCallback(JSONObject inputJson)
    {
        dataJson = inputJson;
        // A reply carrying "urid" at its top level builds no items.
        if (inputJson.HasField("urid")) { return; }

        StartCoroutine(ShowRewards());

    }
    private void FailedCallback(JSONObject json)
    {
        
    }

    private IEnumerator ShowRewards()
    {
        // Building waits until the end of the current frame before touching the grid.
        yield return new WaitForEndOfFrame();

        List<JSONObject> jsonList = dataJson.list;
        foreach (JSONObject json in jsonList)
        {
            GameObject reward = Instantiate(itemPrefab) as GameObject;
            reward.transform.parent = grid.transform;
            reward.transform.localScale = UnityEngine.Vector3.one;
            reward.transform.localPosition = UnityEngine.Vector3.zero;
            Reward_Item rItem = reward.GetComponent<Reward_Item>();
            // Each entry must hold numeric urid and amount, which are truncated to int, and string
            // description and type.
            rItem.InitReward((int)json["urid"].n,(int)json["amount"].n,json["description"].str,json["type"].str);
            itemList.Add(reward);
        }
        // The scroll view is reset both before and after the grid lays out its new children, so
        // the view matches the repositioned content.
        scrollView.ResetPosition();
        grid.GetComponent<UIGrid>().Reposition();
        scrollView.ResetPosition();
    }

    public void ClaimAll()
    {
        ClientManagement controller = GameObject.Find("_Client").GetComponent(typeof(ClientManagement)) as ClientManagement;
        // Refresh is both the success and the failure handler, so the popup reloads whichever way
        // the claim ends.
        controller.Request("ConfirmRewardAll", null, null, Refresh,Refresh);
    }

    private void Refresh(JSONObject json)
    {
        ScreenManagement.GetInstance().PopPopupScreen(null, true);
        ScreenManagement.GetInstance().PushPopupScreen("POP_NOTIFICATION", null, true);
    }
}

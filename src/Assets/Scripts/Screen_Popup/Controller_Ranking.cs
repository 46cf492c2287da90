/*
 * Shows a ranking popup with a world or friends list, plus the player's own row. Active asks the
 * server for rankings in the current category. RequestCallback stores the reply in dataJson and
 * builds the rows from it. The friend and world toggles rebuild the rows from that stored reply
 * without asking the server again. The sort list changes the category and asks the server again.
 * Inactive destroys every row it created, so it must run before the rows are built again or the
 * old rows would stay in the grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using UnityEngine;

public class Controller_Ranking : Controller
{
    public UIToggle friendButton;
    public UIToggle worldButton;

    public UIPopupList sortButton;
    /// <summary>
    /// Added to the end of the request name, so the default asks for "GetRankingByScore".
    /// </summary>
    string category = "Score";

    public UIScrollView scrollView;
    public GameObject grid;
    public GameObject myRank;

    public GameObject itemPrefab;
    /// <summary>
    /// Layout used here: list[0] is the world ranking, list[1] is the player's world entry, list[2]
    /// is the friends ranking and list[3] is the player's friends entry.
    /// </summary>
    JSONObject dataJson;
    bool friendsOnly;
    List<GameObject> itemList = new List<GameObject>();

    GameObject playerItem;

    void Start()
    {
        EventDelegate.Add(friendButton.onChange, friendOnClick);
        EventDelegate.Add(worldButton.onChange, worldOnClick);
        EventDelegate.Add(sortButton.onChange, sortOnClick);
    }

    public override string GetBGM()
    {
        return "GG_BGM_Main_menu_01";
    }

    public override void Active(JSONObject inputJson)
    {
        ClientManagement controller = GameObject.Find("_Client").GetComponent(typeof(ClientManagement)) as ClientManagement;
        controller.Request("GetRankingBy"+category, null, null, RequestCallback,FailedCallback);
        SoundManagement.GetInstance().PushBGM(GetBGM(), true, 1);
    }

    public override void Inactive()
    {
        Destroy(playerItem);
        foreach (GameObject item in itemList)
        {
            Destroy(item);
        }
        itemList.Clear();
    }
    
    private void RequestCallback(JSONObject inputJson)
    {
        dataJson = inputJson;
        
        // The list builds one frame later in the coroutine, but the player's row is built right
        // away.
        StartCoroutine(ShowRankings());
        ShowPlayerRank();
    }
    private void FailedCallback(JSONObject json)
    {
                
    }

    private IEnumerator ShowRankings()
    {
        yield return new WaitForEndOfFrame();
        List<JSONObject> jsonList = friendsOnly?dataJson.list[2].list:dataJson.list[0].list;
        // Counts down the rows still allowed, so at most the first 30 entries get a row; later
        // entries are passed over.
        int i = 30;
        foreach (JSONObject json in jsonList)
        {
            if (i >= 1)
            {
                GameObject item = Instantiate(itemPrefab) as GameObject;
                item.transform.parent = grid.transform;
                item.transform.localScale = UnityEngine.Vector3.one;
                item.transform.localPosition = UnityEngine.Vector3.zero;
                Rank_Item rItem = item.GetComponent(typeof(Rank_Item)) as Rank_Item;
                rItem.InitItem(Convert.ToInt32(json["rank"].n), json["nickname"].str, json["value"].str, false);
                itemList.Add(item);
                i--;
            }
        }

        // Done after all rows are added, so the grid lays them out and the scroll view goes back
        // to its start.
        grid.GetComponent<UIGrid>().Reposition();
        scrollView.ResetPosition();
    }

    private void ShowPlayerRank()
    {
        JSONObject playerJson = friendsOnly?dataJson.list[3]:dataJson.list[1];        
        // A player with no entry in the chosen list gets no row, and playerItem keeps the old
        // reference.
        if (playerJson.IsNull) { return; }
        GameObject item = Instantiate(itemPrefab) as GameObject;
        item.transform.parent = myRank.transform;
        item.transform.localScale = UnityEngine.Vector3.one;
        item.transform.localPosition = UnityEngine.Vector3.zero;
        Rank_Item rItem = item.GetComponent<Rank_Item>();
        rItem.InitItem(Convert.ToInt32(playerJson["rank"].n), playerJson["nickname"].str, playerJson["value"].str, true);
        playerItem = item;
    }

    void friendOnClick()
    {
        if (dataJson == null) { return; }
        // Clicking the toggle that is already active does nothing, so the rows are not rebuilt.
        if (friendsOnly) { return; }
        friendsOnly = true;
        Inactive();
        StartCoroutine(ShowRankings());
        ShowPlayerRank();
    }

    void worldOnClick()
    {
        if (dataJson == null) { return; }
        if (!friendsOnly) { return; }
        friendsOnly = false;
        Inactive();
        StartCoroutine(ShowRankings());
        ShowPlayerRank();
    }
    void sortOnClick()
    {
        // Stored even before any data has arrived, so the first request made later uses it.
        category = UIPopupList.current.value;
        if (dataJson == null) { return; }
        
        Inactive();
        // Active pushes the menu music again, so popping it first keeps the music stack from
        // growing on each sort.
        SoundManagement.GetInstance().PopBGM();
        Active(null);
    }

    /// <summary>
    /// Raises the close event.
    /// </summary>
    public void OnClose()
    {
        SoundManagement sm = SoundManagement.GetInstance();
        sm.PopBGM();

        ScreenManagement.GetInstance().PopPopupScreen(null, true);
    }
}

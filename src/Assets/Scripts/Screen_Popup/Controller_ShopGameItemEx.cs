/*
 * Runs the item shop shown before a stage. Start collects the grid children made from the item
 * prefab. Active fills them from the server's item list and shows the player's coins. Choosing an
 * item adds it to a local cart and takes its price off a local coin count; nothing is charged
 * until the battle button sends the cart with BuyItem. After that the tutorial popup opens with
 * the stage data. StartStage2 then starts the stage with the bought item ids and opens the
 * gameplay screen the stage's map calls for.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using UnityEngine;

public class Controller_ShopGameItemEx : Controller
{
    
    public UILabel coinLabel;

    public Button_Delegate battleButton;
    public UILabel headerLabel;
    public UILabel bodyLabel;
    public GameObject grid;
    public GameObject itemPrefab;
    /// <summary>
    /// When set to anything other than None, it is added to the stage data as "debug_effect".
    /// </summary>
    public Gameplay_Constants.StageEffect gamestageeffect;
    
    ClientManagement controller;
    public ScreenManagement screenManagement;

    /// <summary>
    /// Local balance that goes down and up as items enter and leave the cart; the server is only
    /// told through the BuyItem request.
    /// </summary>
    private int coin;

    JSONObject stageItem;
    JSONObject stageJson;
    public List<GameObject> itemList = new List<GameObject>();

    /// <summary>
    /// Holds the bought item ids as a JSON array. It is filled by PurchaseItems and later read when
    /// the stage starts.
    /// </summary>
    private JSONObject cartJson = new JSONObject();

    private List<int> cart = new List<int>();

    void Start()
    {
        foreach (Transform child in grid.GetComponent<UIGrid>().GetChildList())
        {
            // Only grid children named like the prefab count as shop slots, and they are kept in
            // grid order.
            if (child.name == itemPrefab.name)
            {
                itemList.Add(child.gameObject);
            }
        }
    }

    public override string GetBGM()
    {
        return "GG_BGM_Stage_item_shop_01";
    }

    public override void Active(JSONObject inputJson)
    {
        foreach (GameObject item in itemList)
        {
            item.SetActive(true);
        }

        // A null input keeps the stage data from the last activation, so reopening without data
        // still knows the stage.
        if (inputJson != null) { stageJson = inputJson; }

        controller = GameObject.Find("_Client").GetComponent(typeof(ClientManagement)) as ClientManagement;
        if (controller == null) { return; }

        if (controller.UserInfo == null)
        {
            // The same handler serves success and failure, so the coin label is set either way.
            controller.RequestRetry("GetUser", null, null, updateUserJson, updateUserJson);
        }
        else
        {
            updateUserJson(controller.UserInfo);
        }

        controller.Request("GetGameItem", string.Empty, null, showItems, null);

        // Bound on each activation so the battle button sends the cart instead of starting
        // straight away.
        battleButton.action = PurchaseItems;
    }

    public override void Inactive()
    {
        foreach (GameObject item in itemList)
        {
            item.SetActive(false);
        }
    }

    private void updateUserJson(JSONObject json)
    {
        if (gameObject == null) { return; }

        if (coinLabel != null)
        {
            // If the reply has no "coin" field, the last known balance stays; N0 adds group
            // separators, for example 12345 shows as 12,345 under an English culture.
            if (json.HasField("coin"))
            {
                coin = Convert.ToInt32(json["coin"].n);
            }
            coinLabel.text = coin.ToString("N0");
        }
    }

    private void showItems(JSONObject inputJson)
    {
        if (gameObject == null) { return; }
        for (int i = 0; i < inputJson.list.Count; i++)
        {
            JSONObject json = inputJson.list[i];

            // The i-th server entry fills the i-th collected slot, so the reply should not list
            // more items than itemList holds.
            GameObject item = itemList[i];
            item.SetActive(true);
            int id = Convert.ToInt32(json["id"].n);
            int price = Convert.ToInt32(json["price"].n);
            Shop_GameItem component = item.GetComponent<Shop_GameItem>();
            if (component != null)
            {
                component.InitItem(gameObject, id, price, json["name"].str, json["details"].str, headerLabel, bodyLabel);
                UIToggle uiToggle = item.GetComponentInChildren<UIToggle>();
                if (uiToggle != null)
                {
                    // Every slot starts unselected to match the empty cart.
                    uiToggle.value = false;
                }
            }
        }
    }

    public void PurchaseItem(int id)
    {
        foreach(GameObject item in itemList)
        {
            Shop_GameItem currentitem = item.GetComponent<Shop_GameItem>();
            if(currentitem.ID == id)
            {
                // An id already in the cart is ignored, so an item is never charged twice.
                if(!cart.Contains(id))
                {
                    // Example: with 50 coins and a price of 80, the popup says 30 more coins are
                    // needed and the item does not go in the cart.
                    if(coin - currentitem.Price < 0)
                    {
                        ScreenManagement _sc = ScreenManagement.GetInstance();
                        GameObject popError = _sc.PushPopupScreen("POP_ERROR", null, false);
                        Controller_Error errorController = popError.GetComponent(typeof(Controller_Error)) as Controller_Error;
                        if (ClientManagement.language == Language_Const.Language.Thai)
                        {
                            errorController.UpdateDialog("จำนวนเงินไม่พอ",
                                                    "ขาดอีก " + (currentitem.Price - coin) + " coin",
                                                    () =>
                                                    {
                                                        _sc.PopPopupScreen(null, false);
                                                    });
                        }
                        else if(ClientManagement.language == Language_Const.Language.Myanmar)
                        {
                            errorController.UpdateDialog("ေငြမလံုေလာက္ပါ။",
                                                    "သည္ပစၥည္းဝယ္ရန " + (currentitem.Price - coin) + " အေၾကြေစ့ပိုၿပီးလိုအပ္ပါတယ္။",
                                                    () =>
                                                    {
                                                        _sc.PopPopupScreen(null, false);
                                                    });
                        }
                        else
                        {
                            errorController.UpdateDialog("Insufficient funds",
                                                    "Need " + (currentitem.Price - coin) + " more coins to buy this item.",
                                                    () =>
                                                    {
                                                        _sc.PopPopupScreen(null, false);
                                                    });
                        }
                        // Clears the item's toggle so it does not look selected after the purchase
                        // was refused.
                        UIToggle toggle = item.GetComponentInChildren<UIToggle>();
                        if (toggle != null)
                        {
                            toggle.value = false;
                        }
                    }
                    else
                    {
                        cart.Add(id);
                        coin -= currentitem.Price;
                        coinLabel.text = coin.ToString("N0");
                        SoundManagement.GetInstance().StartSFX("GG_SFX_Item_select_01", false, 1);
                    }
                }
                break;
            }
        }
    }

    public void UnPurchaseItem(int id)
    {
        foreach (GameObject item in itemList)
        {
            Shop_GameItem currentitem = item.GetComponent<Shop_GameItem>();
            if (currentitem.ID == id)
            {
                // Only items in the cart give their price back, so repeated deselects cannot raise
                // the balance.
                if (cart.Contains(id))
                {
                    cart.Remove(id);
                    coin += currentitem.Price;
                    coinLabel.text = coin.ToString("N0");
                    SoundManagement.GetInstance().StartSFX("GG_SFX_Item_disable_01", false, 1);
                }
                break;
            }
        }
    }

    public void PurchaseItems()
    {
        // An empty cart skips the server and goes straight to the tutorial popup.
        if (cart.Count > 0)
        {
            cartJson.Clear();
            foreach (int id in cart)
            {
                cartJson.Add(id);
            }
            JSONObject json = JSONObject.Create();
            // Sent as {"itemid":[...]} holding every id in the cart.
            json.AddField("itemid", cartJson);

            controller.Request("BuyItem", null, json, PopTutorial, FailedCallback);
        }
        else
        {
            PopTutorial(null);
        }
    }

    private void PopTutorial(JSONObject json)
    {
        ScreenManagement.GetInstance().PushPopupScreen("POP_TUTORIAL",stageJson, true);
    }

    private void StartStage(JSONObject json)
    {
        screenManagement = ScreenManagement.GetInstance();
        screenManagement.DisableButtons();
        if (gameObject == null) { return; }

        JSONObject payload = JSONObject.Create();
        payload.AddField("itemid", cartJson);
        payload.Merge(stageJson);
        controller.Request("StartStage", null, payload, StartStageCallback, FailedCallback);
    }

    public void StartStage2(JSONObject json)
    {
        // Stored here and read later by GetStageCallback, so this must run before that callback.
        screenManagement = ScreenManagement.GetInstance();
        screenManagement.DisableButtons();
        if (gameObject == null) { return; }

        JSONObject payload = JSONObject.Create();
        payload.AddField("itemid", cartJson);
        // The request carries the cart's item ids together with the fields of the stored stage
        // data.
        payload.Merge(stageJson);
        
        controller.Request("StartStage", null, payload, StartStageCallback, FailedCallback);
    }

    private void StartStageCallback(JSONObject json)
    {
        if (gameObject == null) { return; }

        // Once the stage has started, the full stage data is fetched using the same stage fields.
        controller.Request("GetStage", null, stageJson, GetStageCallback, FailedCallback);
    }

    private void GetStageCallback(JSONObject json)
    {
        if (gameObject == null) { return; }

        if (cartJson != null)
        {
            // Adds the item ids to the stage data so the gameplay screen gets them.
            json.AddField("itemid", cartJson);
        }

        if (gamestageeffect != Gameplay_Constants.StageEffect.None)
        {
            json.AddField("debug_effect", (int)gamestageeffect);
        }

        // A map value of 0 opens the SCR_GAMEPLAYADV screen; any other value opens SCR_GAMEPLAY.
        if (json["map"].n == 0)
        {
            screenManagement.ChangeScreen("SCR_GAMEPLAYADV", json);
        }
        else
        {
            screenManagement.ChangeScreen("SCR_GAMEPLAY", json);
        }
    }

    private void FailedCallback(JSONObject json)
    {
    }
}

/*
 * One entry of the in-game item shop. InitItem binds it to the shop's Controller_ShopGameItemEx
 * and to the shared header and body labels. Its toggle then adds or removes the item's ID there,
 * showing the item's name and details when switched on.
 */
using UnityEngine;

public class Shop_GameItem : MonoBehaviour
{
    public UILabel priceLabel;

    public int ID;
    public int Price;

    private Controller_ShopGameItemEx controller;
    private string itemName;
    private string details;
    private UILabel headerLabel;
    private UILabel bodyLabel;

    void Start()
    {
        EventDelegate.Add(GetComponentInChildren<UIToggle>().onChange, OnToggle);
    }

    public void InitItem(GameObject shop, int id, int price, string name, string details, UILabel headerLabel, UILabel bodyLabel)
    {
        controller = shop.GetComponent<Controller_ShopGameItemEx>();
        ID = id;
        Price = price;
        itemName = name;
        this.details = details;
        this.headerLabel = headerLabel;
        this.bodyLabel = bodyLabel;
        // N0 groups thousands by the current culture, e.g. 1500 shows as 1,500.
        priceLabel.text = price.ToString("N0");
    }

    // The item's toggle puts it in the cart or takes it out.
    private void OnToggle()
    {
        if (controller == null) return;
        if (GetComponentInChildren<UIToggle>().value)
        {
            headerLabel.text = itemName;
            bodyLabel.text = details;
            controller.PurchaseItem(ID);
        }
        else
        {
            controller.UnPurchaseItem(ID);
        }
    }
}

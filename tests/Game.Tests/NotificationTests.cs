using UnityEngine;
using Xunit;

public class NotificationTests : GameTest
{
	// The list shows the server's rewards; claiming the princess removes her row, grants her and shows her as new;
	// claim all empties the list and the server has granted the rest.
	[Fact]
	public void ClaimOneThenAll()
	{
		Start();
		LoginAsGuest();
		Do("click SCR_MAINMENU/NotiButton");
		// A new user has four rewards waiting on the server.
		WaitFor(() => Rows() == 4);
		Assert.Equal("You got princess Gabriella", Text("Reward_Item(Clone)/Reward"));
		Assert.Equal("GG_UI_CROWN_ICON01", Player.Find("Reward_Item(Clone)/Icon").GetComponent<UISprite>().spriteName);
		Do("click Reward_Item(Clone)/Claim");
		// Both must hold: the gift popup opens and the claimed row is gone.
		WaitFor(() => Shown("POP_GIFT_SHOW(Clone)") && Rows() == 3);
		Controller_GiftShow gift = Player.Find("POP_GIFT_SHOW(Clone)").GetComponent<Controller_GiftShow>();
		Assert.Equal("Gabriella", gift.princessName.text);
		Assert.Equal("GG_UI_PRINCESS_NEWCHAR", gift.textEffect.spriteName);
		Assert.Equal("You got 500 coin", Text("Reward_Item(Clone)/Reward"));
		Do("click POP_NOTIFICATION(Clone)/Panel/Buttons/ClaimAll");
		WaitFor(() => !Shown("Grid/Reward_Item(Clone)") && !Shown("POP_BLANK(Clone)"));
		Assert.Equal(0, Rows());
		// Read from the server itself, not from the client's copy of the user.
		JSONObject user = new JSONObject(server.Handle("GetUser|{\"id\":" + ClientManagement.GetInstance().UserInfo["id"].n + "}").Split('|')[1]);
		Assert.Equal(1500, user["coin"].n);
		AssertNoErrors();
	}

	static int Rows()
	{
		GameObject grid = Player.Find("POP_NOTIFICATION(Clone)/Panel/Scroll/Grid");
		// Returns -1 when the popup is closed, so a wait for 0 rows never passes on a closed
		// popup.
		return grid == null ? -1 : grid.GetComponentsInChildren<Reward_Item>().Length;
	}
}

using UnityEngine;
using Xunit;

public class StageTests : GameTest
{
	const string Shop = "POP_SHOP_INGAME(Clone)/Panel/";

	/// <summary>
	/// A frame lets the menu exist before the map is clicked, and another follows the tutorial's OK
	/// so the land's stage buttons can be touched.
	/// </summary>
	void OpenMap1()
	{
		Player.Step();
		Do("click Map01");
		Do("click POP_TUTORIAL(Clone)/Panel/OK");
		Player.Step();
	}

	// Map 1 stage 1 as a new user: rules and story, the shop, one item bought, the tutorial, the stage
	// (started with the item).
	[Fact]
	public void StartStageWithItem()
	{
		Proxy();
		Start();
		LoginAsGuest();
		OpenMap1();
		Do("click Land01/Stage1");
		WaitFor(() => Shown("POP_STAGERULE(Clone)") && Text("POP_STAGERULE(Clone)/Panel/Header") != "");
		Assert.Equal("Stage 1", Text("POP_STAGERULE(Clone)/Panel/Header"));
		Assert.Equal("Score more than 1000 points.\n", Text("POP_STAGERULE(Clone)/Panel/Description"));
		Assert.Equal("Story 00 EN", Text("POP_STORY_00_EN(Clone)/Panel"));
		Do("click POP_STAGERULE(Clone)/Panel/OK");
		// The shop is loaded once Buy4 shows its price of 200.
		WaitFor(() => Text("Buy4") == "200");
		Assert.Equal("1,000", Text(Shop + "Coin"));
		Do("click Buy3");
		Assert.Equal("Time Up", Text(Shop + "Header"));
		// Buy3 costs 150: 1,000 coins become 850, which the server also holds by the time the
		// tutorial shows.
		Assert.Equal("850", Text(Shop + "Coin"));
		Do("click " + Shop + "Battle");
		WaitFor(() => Shown("POP_TUTORIAL(Clone)/Panel/01_basic"));
		Assert.Contains("\"coin\":850", server.Handle("GetUser|{\"id\":1001}"));
		Do("click POP_TUTORIAL(Clone)/Panel/OK");
		// The bought Time Up item is expected to give the stage more than 60 seconds.
		WaitFor(() => Shown("SCR_GAMEPLAY") && Gameplay_Stage.GetInstance() != null && Gameplay_Stage.GetInstance().timer.timeRemaining > 60);
		Assert.Contains(sent, l => l.StartsWith("StartStage|{\"itemid\":[10]"));
		AssertNoErrors();
	}

	// Coins spent elsewhere: an item beyond the rest is refused; stamina spent: the server's message.
	[Fact]
	public void NoCoinsNoStamina()
	{
		Start();
		LoginAsGuest();
		// Four item 11s bought on the server spend all of the user's coins; the restart makes the
		// client read the new balance, so the shop shows 0.
		server.Handle("BuyItem|{\"id\":1001,\"itemid\":[11,11,11,11]}");
		Start();
		Do("click SCR_LOGIN/Start");
		WaitFor(() => Shown("SCR_MAINMENU"));
		OpenMap1();
		Do("click Land01/Stage1");
		WaitFor(() => Shown("POP_STAGERULE(Clone)"));
		Do("click POP_STAGERULE(Clone)/Panel/OK");
		WaitFor(() => Text("Buy4") == "200");
		Do("click Buy4");
		Do("click Buy1");
		Assert.Equal("Insufficient funds", Text("POP_ERROR(Clone)/Header"));
		Assert.Equal("0", Text(Shop + "Coin"));
		Do("click POP_ERROR(Clone)/OK");
		Do("click " + Shop + "Buttons/Close");
		// Five stage starts on the server use up the user's stamina, so the next click on the
		// stage gets the server's message.
		for (int i = 0; i < 5; i++) {
			server.Handle("StartStage|{\"id\":1001,\"map\":1,\"stage\":1}");
		}
		Do("click Land01/Stage1");
		WaitFor(() => Shown("POP_ERROR(Clone)"));
		Assert.Equal("You have no stamina left. One comes back every minute.", Text("POP_ERROR(Clone)/Message"));
		AssertNoErrors();
	}
}

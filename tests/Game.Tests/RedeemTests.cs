using UnityEngine;
using Xunit;

public class RedeemTests : GameTest
{
	// An empty field sends nothing; a known code shows the server's message once; again or unknown: its refusal, OK back.
	[Fact]
	public void RedeemOnceThenRefused()
	{
		Start();
		LoginAsGuest();
		Do("click SCR_MAINMENU/RedeemButton");
		Player.Step();
		// OK with an empty field must open no dialog.
		Do("click POP_REDEEM(Clone)/Panel/Buttons/OK");
		Assert.False(Shown("POP_BLANK(Clone)"));
		Assert.Equal("You got 1000 coins.", Redeem("WELCOME2015"));
		// The lower-case code is refused as already used, so codes match regardless of case.
		Assert.Equal("This code was already used.", Redeem("welcome2015"));
		Assert.Equal("This code is not valid.", Redeem("NOSUCHCODE"));
		AssertNoErrors();
	}

	// Types and sends a code, reads the dialog's message, closes it and waits until OK can be touched again.
	string Redeem(string code)
	{
		Do("type POP_REDEEM(Clone)/Panel/Input " + code);
		Do("submit POP_REDEEM(Clone)/Panel/Input");
		WaitFor(() => Shown("POP_ERROR(Clone)"));
		string message = Player.Find("POP_ERROR(Clone)").GetComponent<Controller_Error>().message.text;
		Do("click POP_ERROR(Clone)/OK");
		// The next code is typed only once OK's collider is enabled again, so it is not sent while
		// the dialog still blocks input.
		WaitFor(() => !Shown("POP_ERROR(Clone)") && Player.Find("POP_REDEEM(Clone)/Panel/Buttons/OK").GetComponent<Collider2D>().enabled);
		return message;
	}
}

using UnityEngine;
using Xunit;

public class LoginTests : GameTest
{
	// Issue 7: title -> login popup -> guest -> main menu with the server's stamina; the next start logs in from the title.
	[Fact]
	public void GuestLoginThenTitleLogsIn()
	{
		Start();
		Do("click SCR_LOGIN/Start");
		Assert.True(Shown("POP_LOGIN") && !Shown("SCR_LOGIN"));
		LoginAsGuest();
		Assert.Equal("5/5", Text("SCR_MAINMENU/Stamina"));
		Start();
		Do("click SCR_LOGIN/Start");
		WaitFor(() => Shown("SCR_MAINMENU"));
		Assert.False(Shown("POP_LOGIN"));
		Assert.True(Player.Errors.Count == 0, string.Join("\n", Player.Errors));
	}
}

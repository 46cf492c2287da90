using UnityEngine;
using Xunit;

public class QuitTests : GameTest
{
	// The quit popup asks in the chosen language (Thai from the prefs); Cancel returns to the menu, OK quits.
	[Fact]
	public void QuitAsksThenQuits()
	{
		// Set before Start so the language is read from the prefs at boot.
		PlayerPrefs.SetString("language", "Thai");
		Start();
		LoginAsGuest();
		Do("click SCR_MAINMENU/QuitButton");
		Player.Step();
		Assert.Equal(Text_Const.thai_quit_confirm, Text("POP_QUIT(Clone)/Panel/Question"));
		Do("click POP_QUIT(Clone)/Panel/Buttons/Cancel");
		Assert.True(!Shown("POP_QUIT(Clone)") && Shown("SCR_MAINMENU"));
		Do("click SCR_MAINMENU/QuitButton");
		Player.Step();
		Do("click POP_QUIT(Clone)/Panel/Buttons/OK");
		Assert.True(Player.QuitRequested);
		AssertNoErrors();
	}
}

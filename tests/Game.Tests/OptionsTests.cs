/*
 * Runs the settings popup through a guest session and a restart, checking that music off and Thai
 * are saved to Options.gd under dataPath and read back at the next start. Music is judged from the
 * player's "show" dump, and the saved language is checked again on an error popup after the server
 * is stopped.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class OptionsTests : GameTest
{
	const string P = "POP_SETTING(Clone)/Panel/";

	bool Music()
	{
		// True only while the "show" dump lists the main menu track; at the login screen after the
		// restart it shows no music line at all.
		return Do("show").Contains("music: GG_BGM_Main_menu_01");
	}

	// Music off and Thai kept over a restart; music on again plays the screen's music; information shows
	// the announcements; errors come in Thai.
	[Fact]
	public void ChangeOptions()
	{
		Start();
		LoginAsGuest();
		Assert.True(Music());
		Do("click SCR_MAINMENU/OptionButton");
		Do("click " + P + "Bgm");
		Do("click " + P + "Thai");
		Assert.Equal(Language_Const.Language.Thai, ClientManagement.language);
		Do("click " + P + "OK");
		Assert.False(Music() || Shown("POP_SETTING(Clone)"));
		Assert.Contains("\"BGM\":false", File.ReadAllText(Path.Combine(dataPath, "Options.gd")));
		Start();
		Assert.DoesNotContain("music:", Do("show"));
		Assert.Equal(Language_Const.Language.Thai, ClientManagement.language);
		Do("click SCR_LOGIN/Start");
		WaitFor(() => Shown("SCR_MAINMENU"));
		Player.Step();
		Do("click SCR_MAINMENU/OptionButton");
		Assert.False(GameObject.Find(P + "Bgm").GetComponent<UIToggle>().value);
		Do("click " + P + "Bgm");
		Do("click " + P + "OK");
		Assert.True(Music());
		Do("click SCR_MAINMENU/OptionButton");
		Do("click " + P + "Information");
		WaitFor(() => Shown("POP_ANNOUNCEMENT(Clone)"));
		// The language is still Thai from the saved options, so the failed login's header comes in
		// Thai.
		server.Stop();
		Start();
		Do("click SCR_LOGIN/Start");
		WaitFor(() => Shown("POP_ERROR(Clone)"), 20);
		Assert.Equal("การเชื่อมต่อล้มเหลว", Text("POP_ERROR(Clone)/Header"));
		AssertNoErrors();
	}
}

using UnityEngine;
using Xunit;

public class MapsTests : GameTest
{
	const string M = "SCR_MAINMENU/";

	// The server plays a stage for the user (test set-up): a start and a finish well over the stage's minimum.
	void Clear(int id, int map, int stage)
	{
		// The answer is "name|json"; the part after the first '|' holds the log id that
		// FinishStage needs.
		int log = (int)new JSONObject(server.Handle("StartStage|{\"id\":" + id + ",\"map\":" + map + ",\"stage\":" + stage + "}").Split('|')[1])["id"].n;
		// A score of 99999 is far above any stage's minimum, so the stage counts as cleared with
		// all stars.
		server.Handle("FinishStage|{\"id\":" + id + ",\"logid\":" + log + ",\"score\":99999}");
	}

	// Map 1 opens up to the progress; with land 2 reached, the world map shows each map's stars, flag and
	// "new" and a land opened from it or from the land before it shows the server's stars; back to the world map with
	// the spin button; the adventure menu; the stamina label and countdown.
	[Fact]
	public void BrowseMaps()
	{
		Start();
		LoginAsGuest();
		PlayerPrefs.SetInt("ruleTutorial", 1);
		Do("click " + M + "Land/Map01");
		Player.Step();
		Assert.True(Shown(M + "Anchor/Land01/Stage1") && !Shown(M + "Anchor/Land01/Stage2") && !Shown(M + "Anchor/Land01/Next/MapChange"));
		int id = (int)ClientManagement.GetInstance().UserInfo["id"].n;
		// Clearing 1-7 opens land 2, and 2-1 gives map 2 a star count.
		Clear(id, 1, 7);
		Clear(id, 2, 1);
		Start();
		Do("click SCR_LOGIN/Start");
		WaitFor(() => Shown(M + "Stamina"));
		Player.Step();
		// Two stages started, one stamina each: 5 - 2 = 3.
		Assert.Equal("3/5", Text(M + "Stamina"));
		Assert.NotEqual("00:00", Text(M + "Timer/Countdown"));
		// Three stars from one stage out of 7 stages * 3 = 21.
		WaitFor(() => Text(M + "Land/Map01/Label") == "3/21");
		Assert.Equal("3/21", Text(M + "Land/Map02/Label"));
		Assert.True(Shown(M + "Land/Map01/flag") && !Shown(M + "Land/Map02/flag") && Shown(M + "Land/Map02/new") && !Shown(M + "Land/Map01/new"));
		Do("click " + M + "Land/Map01");
		Player.Step();
		// Only stage 7 was played, so stage 6 has no star.
		Assert.True(Shown(M + "Anchor/Land01/Stage7/Star3") && !Shown(M + "Anchor/Land01/Stage6/Star1"));
		Do("click " + M + "Anchor/Land01/Next/MapChange");
		Assert.True(Shown("POP_LOADING(Clone)"));
		WaitFor(() => !Shown("POP_LOADING(Clone)"));
		// Clearing stage 1 opens stage 2 but not stage 3.
		Assert.True(Shown(M + "Anchor/Land02/Stage1/Star3") && Shown(M + "Anchor/Land02/Stage2") && !Shown(M + "Anchor/Land02/Stage2/Star1"));
		Assert.False(Shown(M + "Anchor/Land02/Stage3") || Shown(M + "Anchor/Land01"));
		Do("click " + M + "MapButton");
		WaitFor(() => Shown(M + "SpinButton"));
		Assert.True(Shown(M + "Land/Map02") && !Shown(M + "Anchor/Land02"));
		Do("click " + M + "AdvButton");
		Assert.Equal("3/5", Text("SCR_MAINMENUADV/Stamina"));
		string left = Text("SCR_MAINMENUADV/Timer/Countdown");
		Player.Wait(1.1f);
		Assert.NotEqual(left, Text("SCR_MAINMENUADV/Timer/Countdown"));
		AssertNoErrors();
	}
}

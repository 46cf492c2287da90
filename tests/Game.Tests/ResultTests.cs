using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultTests : BoardTest
{
	const string R = "POP_STAGERESULT(Clone)/Panel/";

	// Stage 1-no played as the user with the shop's Clear and Coin Up (the stages before cleared by the server, test
	// set-up): chains until the score, then the time runs out and the result opens.
	void Win(int no, int score)
	{
		Start();
		LoginAsGuest();
		for (int i = 1; i < no; i++) {
			// Answers are "name|json". Field 1 carries the log id, and finishing with 99999 clears
			// each earlier stage.
			string log = new JSONObject(server.Handle("StartStage|{\"id\":1001,\"map\":1,\"stage\":" + i + "}").Split('|')[1])["id"].ToString();
			server.Handle("FinishStage|{\"id\":1001,\"logid\":" + log + ",\"score\":99999}");
		}
		// The second start loads the map with the clears the server now holds.
		Start();
		Do("click SCR_LOGIN/Start");
		WaitFor(() => Shown("SCR_MAINMENU"));
		PlayerPrefs.SetInt("ruleTutorial", 1);
		Player.Step();
		Do("click Map01");
		Player.Step();
		Do("click Land01/Stage" + no);
		WaitFor(() => Shown("POP_STAGERULE(Clone)"));
		Do("click POP_STAGERULE(Clone)/Panel/OK");
		WaitFor(() => Text("Buy4") == "200");
		Do("click Buy4");
		Do("click Buy2");
		Do("click POP_SHOP_INGAME(Clone)/Panel/Battle");
		WaitFor(() => Shown("POP_TUTORIAL(Clone)"));
		// Seeded just before Battle so every run gets the same board and the same chains.
		UnityEngine.Random.seed = 1;
		Do("click POP_TUTORIAL(Clone)/Panel/OK");
		WaitForBoard();
		while (stage.scoreBar.currentScore < score) {
			List<Gameplay_Marble> chain = Run();
			// A chain needs at least three marbles.
			Assert.True(chain != null && chain.Count > 2, "no chain on the board");
			Drag(chain);
		}
		// The longer wait covers the stage timer running down after the score is reached.
		WaitFor(() => Shown("POP_STAGERESULT(Clone)"), 80);
		// The result counts as ready only once Next has its final sprite.
		WaitFor(() => GameObject.Find(R + "Next").GetComponent<UISprite>().spriteName == "GG_UI_NEXT_BUTTON01");
	}

	// The longest run of one colour on the board, each touchable marble within the chain range of the one before.
	static List<Gameplay_Marble> Run()
	{
		// Sorted by x, so a chain only grows rightwards from its first marble.
		List<Gameplay_Marble> all = Board().Where(m => m.tag != "Untagged" && m.CanHit() && !m.IsItem() && Player.TouchPoint(m.gameObject) != null)
			.OrderBy(m => m.transform.position.x).ToList(), best = null;
		foreach (Gameplay_Marble first in all) {
			List<Gameplay_Marble> c = new List<Gameplay_Marble> { first };
			foreach (Gameplay_Marble m in all) {
				// A marble joins when it lies right of the last one, has the first marble's colour
				// and is at most 0.2 away.
				if (m.transform.position.x > c[c.Count - 1].transform.position.x && m.IsSameColor(first) && Vector2.Distance(c[c.Count - 1].transform.position, m.transform.position) <= 0.2f) {
					c.Add(m);
				}
			}
			// On a tie, the chain found first is kept.
			best = best == null || c.Count > best.Count ? c : best;
		}
		return best;
	}

	// Stage 1-1 won with three stars: the score, stars and coins the server counted, the coin bonus; the
	// gift's princess; Close goes back to the main menu with land 1 open and shows the perfect's diamonds.
	[Fact]
	public void FirstClearGivesPrincessAndPerfect()
	{
		Win(1, 2000);
		JSONObject star = new JSONObject(server.Handle("GetStarStage|{\"id\":1001}").Split('|')[1])[0];
		WaitFor(() => Text(R + "Score") == star["score"].n.ToString());
		Assert.True(star["star"].n == 3 && Shown(R + "starResult03"));
		JSONObject user = new JSONObject(server.Handle("GetUser|{\"id\":1001}").Split('|')[1]);
		// The shown coins must equal the server's balance less 700.
		Assert.Equal((user["coin"].n - 700).ToString(), Text(R + "Coin"));
		Assert.Equal("[50%]", Text(R + "BonusCoin"));
		Do("click POP_GIFT(Clone)/Gift");
		Player.Step();
		Assert.Equal("Charlot", Text("POP_GIFT_SHOW(Clone)/Name"));
		Assert.Contains("Charlot", server.Handle("GetPrincessUserList|{\"id\":1001}"));
		Do("click POP_GIFT_SHOW(Clone)/OK");
		Do("click " + R + "Close");
		Assert.Equal("+5", Text("POP_PERFECT(Clone)/Panel/Diamond"));
		// The user was read before Close, so the server had already counted the perfect's diamonds
		// when the stage finished.
		Assert.Equal(15, user["diamond"].n);
		WaitFor(() => Shown("SCR_MAINMENU/Anchor/Land01/Stage2"));
		AssertNoErrors();
	}

	// Replay opens the shop of the same stage.
	[Fact]
	public void ReplayOpensShopOfStage()
	{
		Win(1, 1000);
		Do("click " + R + "Replay");
		Do("click POP_SHOP_INGAME(Clone)/Panel/Battle");
		WaitFor(() => Shown("POP_TUTORIAL(Clone)/Panel/01_basic"));
		AssertNoErrors();
	}

	// A clear of 1-3 (the server's free spin): Next opens the spin, the rules of stage 4 and its story.
	[Fact]
	public void SpinThenNextStage()
	{
		Win(3, 2000);
		Do("click " + R + "Next");
		// Both popups are already open right after Next, before stage 4's rules arrive.
		Assert.True(Shown("POP_SPINFREE(Clone)") && Shown("POP_STORY_01_EN(Clone)"));
		WaitFor(() => Text("POP_STAGERULE(Clone)/Panel/Header") == "Stage 4");
		AssertNoErrors();
	}
}

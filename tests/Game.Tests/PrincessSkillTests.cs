using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PrincessSkillTests : BoardTest
{
	const string Screen = "SCR_GAMEPLAY/";

	// Uses a princess button and waits until her skill has run.
	void Use(int slot, float seconds = 3.5f)
	{
		// Slots are numbered from 1.
		Do("click " + Screen + "Princess" + slot);
		Player.Wait(seconds);
	}

	// A team of one princess a slot, from "skill_id:skill_value".
	static JSONObject Team(params string[] skills)
	{
		JSONObject list = new JSONObject(JSONObject.Type.ARRAY);
		for (int i = 0; i < skills.Length; i++) {
			string[] s = skills[i].Split(':');
			// Each slot gets p_id = slot and princess_id = slot * 1000, with the same 10 s delay.
			list.Add(new JSONObject("{\"slot_order\":" + (i + 1) + ",\"p_id\":" + (i + 1) + ",\"name\":\"P\",\"details\":\"\",\"princess_id\":" + (i + 1) * 1000
				+ ",\"type_id\":1,\"skill_id\":\"" + s[0] + "\",\"skill_lv\":1,\"skill_value\":" + s[1] + ",\"delay\":10}"));
		}
		JSONObject team = new JSONObject();
		team.AddField("princess_list", list);
		return team;
	}

	// The new user's team in stage 1-1: Natalie turns the marbles within 0.2 of the centre red, three times, each after
	// her 10 s delay, and no more; Caroline stops the clock for 3 s; Amorette puts a coin in every marble for 6 s.
	[Fact]
	public void UsePrincessSkills()
	{
		Play(1, 1);
		Assert.Equal("sprite GG_UI_PRINCESS_CHAR01", GameObject.Find(Screen + "Princess1").GetComponent<UISprite>().Describe());
		// i is the number of uses left after this one: 2, 1, 0.
		for (int i = 2; i >= 0; i--) {
			Use(1);
			Assert.Equal(i.ToString(), Text(Screen + "Princess1/Uses"));
			// 0.19 keeps a margin inside the 0.2 radius.
			Assert.True(Board().Where(m => m.transform.position.magnitude < 0.19f).All(m => m.Color == "Red" && m.marble.spriteName == "GG_OBJ_CYS_RED"));
			if (i == 2) {
				// A second use straight away is refused by the delay, so the count stays at 2.
				Use(1);
				Assert.Equal("2", Text(Screen + "Princess1/Uses"));
			}
			if (i > 0) {
				// 3.5 s already waited plus 7 s is past the 10 s delay.
				Player.Wait(7);
			}
		}
		// Each use counted a turn.
		Assert.Equal(3, stage.Turn());
		Assert.Null(GameObject.Find(Screen + "Princess1").GetComponent<UISprite>().Describe());
		// A fourth use does nothing: the state stays STATE_PLAY and the turns stay at 3.
		Use(1, 1);
		Assert.Equal("STATE_PLAY", stage.debgCurrentState);
		Assert.Equal(3, stage.Turn());

		Use(2, 2.5f);
		string time = Text(Screen + "Timer");
		Player.Wait(2);
		Assert.Equal(time, Text(Screen + "Timer"));
		Player.Wait(2);
		Assert.NotEqual(time, Text(Screen + "Timer"));

		Use(3, 2.5f);
		Assert.True(Board().All(m => m.hasCoin));
		Drag(Chain(3));
		Assert.Equal(6, stage.coinBar.currentCoin);
		Player.Wait(6);
		Assert.False(Board().All(m => m.hasCoin));
		AssertNoErrors();
	}

	// DestoryLine turns a strip of 0.7 * value / 7 either side of the centre blue, DestoryHorizontal destroys the
	// band of that height (the whole row of marbles), ChangeColorRandom gives value marbles a colour of the stage.
	[Fact]
	public void LineHorizontalAndColourSkills()
	{
		Play(1, 1, null, Team("atk20001:1", "atk60001:1", "chg10001:5"));
		Use(1);
		// With value 1 the strip is 0.7 * 1 / 7 = 0.1 either side; 0.09 keeps a margin.
		Assert.True(Board().Where(m => System.Math.Abs(m.transform.position.x) < 0.09f).All(m => m.Color == "Blue" && m.tag == "Blue"));
		List<Gameplay_Marble> before = Board();
		Use(2);
		// Every marble from before was destroyed, and the board refilled to 45.
		Assert.True(before.All(m => m == null));
		Assert.Equal(45, stage.Currentmarble);
		Dictionary<Gameplay_Marble, string> colours = Board().ToDictionary(m => m, m => m.Color);
		Use(3);
		int changed = colours.Count(kv => kv.Key.Color != kv.Value);
		// Five marbles are recoloured, but one may get its old colour back, so between 1 and 5
		// change.
		Assert.InRange(changed, 1, 5);
		Assert.True(Board().All(m => m.IsItem() || m.marble.spriteName == "GG_OBJ_CYS_" + m.Color.ToUpper()));
		AssertNoErrors();
	}

	// RemoveIce frees value ice marbles, RemoveEnemy value enemies of any kind; DestoryRandom destroys value marbles
	// for the ScoreTable's points (stage 1-3 with more ice and rocks).
	[Fact]
	public void IceEnemyAndRandomSkills()
	{
		Play(1, 3, s => s.AddField("enemy", new JSONObject("[{\"3\":\"12\"},{\"2\":\"6\"}]")), Team("atk30001:3", "atk40001:3", "atk50001:5"));
		int ice = Board().Count(m => m.IsEnemy() && m.IsIce()), enemies = Board().Count(m => m.IsEnemy());
		Assert.True(ice > 3 && enemies > ice);
		Use(1, 4);
		// A value of 3 frees three ice marbles, which then no longer count as enemies.
		Assert.Equal(ice - 3, Board().Count(m => m.IsEnemy() && m.IsIce()));
		Assert.Equal(enemies - 3, Board().Count(m => m.IsEnemy()));
		Use(2, 4);
		Assert.Equal(enemies - 6, Board().Count(m => m.IsEnemy()));
		List<Gameplay_Marble> before = Board();
		Use(3);
		Assert.Equal(5, before.Count(m => m == null));
		// 250 is the ScoreTable's points for the five destroyed marbles.
		Assert.Equal(250, stage.scoreBar.currentScore);
		AssertNoErrors();
	}
}

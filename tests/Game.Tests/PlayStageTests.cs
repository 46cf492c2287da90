using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// A stage started as Controller_ShopGameItemEx.StartStage2 does (StartStage, GetStage, ChangeScreen), and touches
// found on the board: nothing moves in the engine stand-in, so the marbles lie in a row where they were dropped and
// overlap; a touch lands on the first one under it.
public abstract class BoardTest : GameTest
{
	protected Gameplay_Stage stage;

	// team: the GetTeamList answer given to the screen before the server's (which then changes nothing).
	protected void Play(int map, int no, Action<JSONObject> tweak = null, JSONObject team = null)
	{
		Enter(map, no, tweak);
		if (team != null) {
			// Given before the board is waited for, so this answer is in place ahead of the
			// server's.
			ScreenManagement.GetInstance().screen.GetComponent<Controller_GameplayEx>().Success(team);
		}
		WaitForBoard();
	}

	// The board of 45 marbles dropped, and a frame.
	protected void WaitForBoard()
	{
		// The assignment inside the condition leaves stage set once the wait ends.
		WaitFor(() => (stage = Gameplay_Stage.GetInstance()) != null && stage.Currentmarble == 45);
		Player.Step();
	}

	// The gameplay screen of the stage, as the shop opens it.
	protected void Enter(int map, int no, Action<JSONObject> tweak = null)
	{
		Start();
		LoginAsGuest();
		JSONObject s = new JSONObject(), answer = null;
		s.AddField("map", map);
		s.AddField("stage", no);
		ClientManagement cm = ClientManagement.GetInstance();
		// GetStage is sent only after StartStage answers, in the order the shop uses.
		cm.Request("StartStage", null, s, j => cm.Request("GetStage", null, s, k => answer = k, null), null);
		WaitFor(() => answer != null);
		if (tweak != null) {
			tweak(answer);
		}
		// A fixed seed makes the same board each run, and the chain searches depend on that.
		UnityEngine.Random.seed = 1;
		// Map 0 is the adventure screen.
		ScreenManagement.GetInstance().ChangeScreen(map == 0 ? "SCR_GAMEPLAYADV" : "SCR_GAMEPLAY", answer);
	}

	protected static List<Gameplay_Marble> Board()
	{
		return GameObject.Find("Marbles").GetComponentsInChildren<Gameplay_Marble>().ToList();
	}

	// n touchable marbles of one colour (as the game compares them), each within the chain range of the one before;
	// no item unless it is the one asked for.
	protected static List<Gameplay_Marble> Chain(int n, Gameplay_Marble with = null, Func<List<Gameplay_Marble>, bool> ok = null)
	{
		// Untagged marbles and marbles with no touch point cannot start or join a chain.
		List<Gameplay_Marble> all = Board().Where(m => m.tag != "Untagged" && m.CanHit() && (!m.IsItem() || m == with) && Player.TouchPoint(m.gameObject) != null).ToList();
		return Extend(new List<Gameplay_Marble>(), all, n, with, ok);
	}

	static List<Gameplay_Marble> Extend(List<Gameplay_Marble> c, List<Gameplay_Marble> all, int n, Gameplay_Marble with, Func<List<Gameplay_Marble>, bool> ok)
	{
		if (c.Count == n) {
			// At full length a chain is kept only if it holds the marble asked for and passes ok;
			// otherwise the search backs up.
			return (with == null || c.Contains(with)) && (ok == null || ok(c)) ? c : null;
		}
		foreach (Gameplay_Marble m in all) {
			// A new marble must be the same colour as every marble already in the chain, and
			// within 0.2 of the last one.
			if (!c.Contains(m) && c.All(x => x.IsSameColor(m)) && (c.Count == 0 || Vector2.Distance(c[c.Count - 1].transform.position, m.transform.position) <= 0.2f)) {
				List<Gameplay_Marble> found = Extend(c.Concat(new Gameplay_Marble[] { m }).ToList(), all, n, with, ok);
				if (found != null) {
					return found;
				}
			}
		}
		// Null when no chain exists; Drag(Chain(n)) then throws.
		return null;
	}

	// Holds a touch over the marbles (the last one twice, as a finger rests), lets go and waits for the board to settle.
	protected void Drag(IEnumerable<Gameplay_Marble> marbles)
	{
		List<string> points = marbles.Select(m => Player.TouchPoint(m.gameObject)).ToList();
		Do("drag " + string.Join(" ", points) + " " + points[points.Count - 1]);
		// 1.5 s for the board to refill and settle.
		Player.Wait(1.5f);
	}

	protected static JSONObject EndAnswer()
	{
		// The end answer is kept in a private field, so it is read through reflection.
		return (JSONObject)typeof(Gameplay_EndStage).GetField("resultJson", BindingFlags.Instance | BindingFlags.NonPublic)
			.GetValue(GameObject.Find("EndStage").GetComponent<Gameplay_EndStage>());
	}
}

public class PlayStageTests : BoardTest
{
	// Stage 1-1 as a new user: one chain of three scores the ScoreTable's 90 and a turn; the minute runs out, the
	// game sends the score, the server finds it short of 1000 and POP_CONTINUE opens; Cancel goes to the main menu.
	[Fact]
	public void PlayStageUntilTheTimeRunsOut()
	{
		Play(1, 1);
		List<Gameplay_Marble> chain = Chain(3);
		Drag(chain);
		// Destroyed objects compare equal to null in Unity.
		Assert.True(chain.All(m => m == null));
		Assert.Equal(90, stage.scoreBar.currentScore);
		Assert.Equal(1, stage.Turn());
		// The board refills to 45.
		Assert.Equal(45, stage.Currentmarble);
		// The one-minute clock plus margin.
		WaitFor(() => Shown("POP_CONTINUE(Clone)"), 70);
		Assert.Equal("sprite GG_UI_GAMEOVER_TEXT01", GameObject.Find("EndStage/Text").GetComponent<UISprite>().Describe());
		Assert.Equal(90, EndAnswer()["score"].n);
		Assert.Equal(0, EndAnswer()["success"].n);
		Player.Step();
		Do("click POP_CONTINUE(Clone)/Panel/Buttons/Cancel");
		Assert.True(Shown("SCR_MAINMENU"));
		AssertNoErrors();
	}

	// The team list refused: the server's message, and OK starts the stage without the team.
	[Fact]
	public void StageStartsWithoutTheTeamList()
	{
		Proxy("GetTeamList");
		Enter(1, 1);
		WaitFor(() => Shown("POP_ERROR(Clone)"));
		Assert.Equal("No GetTeamList now.", Text("POP_ERROR(Clone)/Message"));
		Do("click POP_ERROR(Clone)/OK");
		WaitForBoard();
		Drag(Chain(3));
		Assert.Equal(90, stage.scoreBar.currentScore);
		AssertNoErrors();
	}

	// Two marbles, or a chain that runs into another colour, are not destroyed and count no turn.
	[Fact]
	public void ShortAndMixedChainsAreRefused()
	{
		Play(1, 1);
		List<Gameplay_Marble> two = Chain(2);
		// The other marble must lie next to the second one so the drag can run on to it.
		Gameplay_Marble other = Board().First(m => !m.IsSameColor(two[0]) && !m.IsItem() && Player.TouchPoint(m.gameObject) != null && Vector2.Distance(m.transform.position, two[1].transform.position) <= 0.2f);
		Drag(two);
		Drag(two.Concat(new Gameplay_Marble[] { other }));
		Assert.True(two.All(m => m != null) && other != null);
		Assert.Equal(0, stage.scoreBar.currentScore);
		Assert.Equal(0, stage.Turn());
		AssertNoErrors();
	}

	// A rock cannot be chained until a chain breaks next to it, then it takes one chain to lose its armour and another
	// to go (stage 1-2 with more rocks).
	[Fact]
	public void RockNeedsTwoMoreHits()
	{
		Play(1, 2, s => s.AddField("enemy", new JSONObject("[{\"2\":\"8\"}]")));
		List<Gameplay_Marble> rocks = Board().Where(m => m.IsEnemy()).ToList();
		Assert.True(rocks.All(m => m._marble_Base is GGMarble_Rock && !m.CanHit()));
		// The chain must pass within 0.1 of a rock so it breaks next to it and makes the rock
		// hittable.
		Drag(Chain(3, null, c => c.Any(m => rocks.Any(r => Vector2.Distance(m.transform.position, r.transform.position) < 0.1f))));
		List<Gameplay_Marble> hit = null;
		// Picks a rock that lies in two chains sharing only the rock, so it can be chained twice.
		Gameplay_Marble rock = rocks.First(r => r.CanHit() && (hit = Chain(3, r)) != null && Chain(3, r, c => c.Intersect(hit).Count() == 1) != null);
		Assert.Equal("sprite Crystal Rock Break", rock.enemySprite.Describe());
		Drag(hit);
		// After the first chain the rock still exists but is no longer an enemy.
		Assert.True(rock != null && !rock.IsEnemy());
		Drag(Chain(3, rock));
		Assert.True(rock == null);
		AssertNoErrors();
	}

	// An SP colour item joins a chain of any colour (stage 1-1 with more of them).
	[Fact]
	public void SpColourItemJoinsAnyChain()
	{
		Play(1, 1, s => s.AddField("marbleItem", new JSONObject("[{\"1\":\"6\"}]")));
		List<Gameplay_Marble> chain = Board().Where(m => m._marble_Base is GGMarbel_SPColor).Select(m => Chain(3, m)).First(c => c != null);
		Drag(chain);
		Assert.True(chain.All(m => m == null));
		// The item scores like a plain chain of three.
		Assert.Equal(90, stage.scoreBar.currentScore);
		AssertNoErrors();
	}

	// A stage whose condition is six turns ends after the sixth chain, before its time; six quick chains of three make
	// 6 * 90 and a combo of 5 (round(5^1.1 * 100) = 587); the server finds 1127 enough and the result opens.
	[Fact]
	public void MetConditionEndsTheStage()
	{
		// 6 * 90 = 540, plus the combo's 587, makes 1127.
		Play(1, 1, s => s.AddField("condition", new JSONObject("[{\"limitturn\":\"6\"}]")));
		for (int i = 0; i < 6; i++) {
			Drag(Chain(3));
		}
		Assert.Equal("sprite GG_NUM_5", GameObject.Find("Combo/N3").GetComponent<UISprite>().Describe());
		WaitFor(() => Shown("POP_STAGERESULT(Clone)"));
		Assert.Equal(1127, EndAnswer()["score"].n);
		Assert.Equal(1, EndAnswer()["success"].n);
		// More than 30 s left shows the turn condition ended the stage, not the clock.
		Assert.True(stage.timer.timeRemaining > 30);
		AssertNoErrors();
	}

	// The adventure screen counts turns on its timer label and scores nothing for chains; shaking the phone counts a
	// turn when gyro is on; going to the background pauses.
	[Fact]
	public void AdventureCountsTurnsOfChainsAndShakes()
	{
		Play(0, 1);
		Assert.Equal("30", Text("SCR_GAMEPLAYADV/Timer"));
		Drag(Chain(3));
		Assert.Equal("1", Text("SCR_GAMEPLAYADV/Timer"));
		Assert.Equal(0, stage.scoreBar.currentScore);
		// Gyro is off here, so the tilt counts no turn.
		Do("tilt 1");
		Assert.Equal(1, stage.Turn());
		OptionSetting._Gyro_On = true;
		Do("tilt 1");
		Assert.Equal("2", Text("SCR_GAMEPLAYADV/Timer"));
		Do("background");
		Assert.True(Shown("POP_PAUSE(Clone)"));
		AssertNoErrors();
	}

	// The pause button stops the clock and the marbles; its OK goes back to the main menu, where time runs again.
	[Fact]
	public void PauseStopsTheStage()
	{
		Play(1, 1);
		Do("click SCR_GAMEPLAY/Pause");
		Player.Step();
		Assert.Equal("Return to main menu.", Text("POP_PAUSE(Clone)/Panel/Confirm"));
		string time = Text("SCR_GAMEPLAY/Timer");
		Player.Wait(3);
		Assert.Equal(time, Text("SCR_GAMEPLAY/Timer"));
		// While paused the marbles' colliders are off, so touches do not reach them.
		Assert.False(Board()[0].GetComponent<PolygonCollider2D>().enabled);
		Do("click POP_PAUSE(Clone)/Panel/Buttons/OK");
		Assert.True(Shown("SCR_MAINMENU") && Time.timeScale == 1);
		AssertNoErrors();
	}
}

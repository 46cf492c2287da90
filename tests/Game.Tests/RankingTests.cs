/*
 * Opens the ranking popup and checks the world list, the friends list and a re-sort by stage by
 * counting rows in its grid and reading the first row and the user's own row.
 */
using UnityEngine;
using Xunit;

public class RankingTests : GameTest
{
	// World rows (top three by icon) and the user's own row; friends; sorting by stage asks the server again; close.
	[Fact]
	public void WorldFriendsSortClose()
	{
		Start();
		LoginAsGuest();
		Do("click SCR_MAINMENU/RankButton");
		// The world list has six rows and puts the user sixth; the friends list below has four and
		// puts them fourth.
		WaitFor(() => Rows() == 6);
		Assert.Equal("GG_UI_RANK_ICON01", Player.Find("Grid/Rank_Item(Clone)/Icon").GetComponent<UISprite>().spriteName);
		Assert.Equal("Alice", Text("Grid/Rank_Item(Clone)/Name"));
		Assert.Equal("25000", Text("Grid/Rank_Item(Clone)/Value"));
		Assert.Equal("6", Text("MyRank/Rank_Item(Clone)/Rank"));
		Do("click POP_RANKING(Clone)/Panel/Friend");
		WaitFor(() => Rows() == 4);
		Assert.Equal("4", Text("MyRank/Rank_Item(Clone)/Rank"));
		Do("select POP_RANKING(Clone)/Panel/Sort Stage");
		// The row count stays four after sorting, so the wait also needs the first row's new
		// value.
		WaitFor(() => Rows() == 4 && Text("Grid/Rank_Item(Clone)/Value") == "12");
		Assert.Equal("1", Text("MyRank/Rank_Item(Clone)/Value"));
		Do("click POP_RANKING(Clone)/Panel/Buttons/Close");
		Player.Step();
		Assert.False(Shown("POP_RANKING(Clone)"));
		Assert.True(Shown("SCR_MAINMENU"));
		AssertNoErrors();
	}

	/// <summary>
	/// Gives -1 when the popup or its grid is not there, so a wait for a count never matches before
	/// the popup opens.
	/// </summary>
	static int Rows()
	{
		GameObject grid = Player.Find("POP_RANKING(Clone)/Panel/Scroll/Grid");
		return grid == null ? -1 : grid.GetComponentsInChildren<Rank_Item>().Length;
	}
}

using UnityEngine;
using Xunit;

public class GachaTests : GameTest
{
	// The push (pressed twice, one draw) shows the server's draw (new, then one the user has: level up); close ->
	// slots; an open slot reopens the slot screen, a locked one opens the buy-slot popup.
	[Fact]
	public void DrawThenChooseSlot()
	{
		Start();
		LoginAsGuest();
		Draw();
		Assert.Equal("Charlot Lv.1", Text("SCR_GACHAPRINCESS/Name"));
		// By the time the result screen shows, the server has already charged the draw to user
		// 1001.
		Assert.Contains("\"coin\":700", server.Handle("GetUser|{\"id\":1001}"));
		Assert.True(Shown("SCR_GACHAPRINCESS/New") && !Shown("SCR_GACHAPRINCESS/LevelUp"));
		Do("click SCR_GACHAPRINCESS/Close");
		GameObject slots = Player.Find("SCR_SLOTPRINCESS");
		Do("click SCR_SLOTPRINCESS/Slots/Slot2");
		// Reopening the slot screen builds a new SCR_SLOTPRINCESS object, so the one found before
		// the click is no longer the one shown.
		Assert.True(slots != Player.Find("SCR_SLOTPRINCESS") && Shown("SCR_SLOTPRINCESS"));
		Player.Step();
		Do("click SCR_SLOTPRINCESS/Slots/Slot4");
		Player.Step();
		Assert.True(Shown("POP_BUYSLOTPRINCESS(Clone)"));
		Do("click POP_BUYSLOTPRINCESS(Clone)/Panel/Buttons/Close");
		Assert.False(Shown("POP_BUYSLOTPRINCESS(Clone)"));
		Do("click SCR_SLOTPRINCESS/Back");
		Player.Step();
		Draw();
		Assert.Equal("Natalie Lv.2", Text("SCR_GACHAPRINCESS/Name"));
		Assert.True(Shown("SCR_GACHAPRINCESS/LevelUp") && !Shown("SCR_GACHAPRINCESS/New"));
		AssertNoErrors();
	}

	void Draw()
	{
		Do("click SCR_MAINMENU/GachaButton");
		Player.Step();
		Do("click SCR_GACHA/Push");
		Do("click SCR_GACHA/Push");
		WaitFor(() => Shown("SCR_GACHAPRINCESS"));
	}
}

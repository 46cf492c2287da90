using UnityEngine;
using Xunit;

public class LoginTests : GameTest
{
	// Title -> login popup -> guest -> main menu with the server's stamina; the next start logs in from the title.
	[Fact]
	public void GuestLoginThenTitleLogsIn()
	{
		Start();
		Do("click SCR_LOGIN/Start");
		// With no saved login, Start opens the login popup and closes the title.
		Assert.True(Shown("POP_LOGIN") && !Shown("SCR_LOGIN"));
		LoginAsGuest();
		// A new guest's stamina as the server gives it.
		Assert.Equal("5/5", Text("SCR_MAINMENU/Stamina"));
		// The data folder is kept, so the saved login takes the title click straight to the menu.
		Start();
		Do("click SCR_LOGIN/Start");
		WaitFor(() => Shown("SCR_MAINMENU"));
		Assert.False(Shown("POP_LOGIN"));
		AssertNoErrors();
	}

	// Facebook login opens the main menu for the profile's user; the next start's title click logs in as them again.
	[Fact]
	public void FacebookLoginThenTitleLogsIn()
	{
		Start();
		Do("click SCR_LOGIN/Start");
		Do("click POP_LOGIN/Facebook");
		WaitFor(() => Shown("SCR_MAINMENU"));
		JSONObject user = ClientManagement.GetInstance().UserInfo;
		Assert.Equal("Test Player", user["nickname"].str);
		Start();
		Do("click SCR_LOGIN/Start");
		WaitFor(() => Shown("SCR_MAINMENU"));
		// The same id shows the same user logged in again, not a new one.
		Assert.Equal(user["id"].n, ClientManagement.GetInstance().UserInfo["id"].n);
		AssertNoErrors();
	}

	// A Facebook profile without an email: the login is kept for the next start.
	[Fact]
	public void FacebookWithoutEmailKeepsTheLogin()
	{
		string profile = System.IO.Path.Combine(dataPath, "profile.json");
		// The profile has no "email" field.
		System.IO.File.WriteAllText(profile, "{\"id\": \"2\", \"name\": \"No Mail\", \"gender\": \"male\"}");
		System.Environment.SetEnvironmentVariable("FB_PROFILE", profile);
		Start();
		Do("click SCR_LOGIN/Start");
		Do("click POP_LOGIN/Facebook");
		WaitFor(() => Shown("SCR_MAINMENU"));
		Start();
		Do("click SCR_LOGIN/Start");
		WaitFor(() => Shown("SCR_MAINMENU"));
		AssertNoErrors();
	}

	// The server refuses the login: its message, and OK logs in again.
	[Fact]
	public void RefusedLoginShowsTheMessage()
	{
		// Only the first Login is refused, so the one sent after OK goes through.
		Proxy("Login");
		Start();
		Do("click SCR_LOGIN/Start");
		Do("click POP_LOGIN/Guest");
		WaitFor(() => Shown("POP_ERROR(Clone)"));
		Assert.Equal("No Login now.", Text("POP_ERROR(Clone)/Message"));
		Do("click POP_ERROR(Clone)/OK");
		WaitFor(() => Shown("SCR_MAINMENU"));
		AssertNoErrors();
	}

	// A stamina spent comes back on the menu a minute later.
	[Fact]
	public void StaminaComesBack()
	{
		Start();
		LoginAsGuest();
		// Spends one stamina on the server directly; the restart makes the client read the new
		// count.
		server.Handle("StartStage|{\"id\":1001,\"map\":1,\"stage\":1}");
		Start();
		Do("click SCR_LOGIN/Start");
		WaitFor(() => Shown("SCR_MAINMENU"));
		Assert.Equal("4/5", Text("SCR_MAINMENU/Stamina"));
		// One minute to regain a stamina, plus a second of margin.
		Player.Wait(61);
		Assert.Equal("5/5", Text("SCR_MAINMENU/Stamina"));
		AssertNoErrors();
	}

	// Not logged in to Facebook: the prefs are wiped and the game stays at the login popup.
	[Fact]
	public void FacebookWithoutProfileStaysAtLogin()
	{
		System.Environment.SetEnvironmentVariable("FB_PROFILE", "none");
		Start();
		Do("click SCR_LOGIN/Start");
		// Set after the title click, so its absence afterwards shows the wipe.
		PlayerPrefs.SetInt("mapPointer", 1);
		Do("click POP_LOGIN/Facebook");
		Player.Wait(1);
		Assert.True(Shown("POP_LOGIN") && !Shown("SCR_MAINMENU") && !PlayerPrefs.HasKey("mapPointer"));
		AssertNoErrors();
	}
}

using UnityEngine;
using Xunit;

public class NetworkTests : GameTest
{
	// Guest login with the server down shows the connection error; OK retries and, with the server up, reaches the menu.
	[Fact]
	public void GuestLoginRetriesUntilServerIsUp()
	{
		// Stopped before Start, so the very first connection fails.
		server.Stop();
		Start();
		Do("click SCR_LOGIN/Start");
		Do("click POP_LOGIN/Guest");
		// Read with no wait: the error popup opens within the click.
		Assert.Equal("Connection Error", Text("POP_ERROR(Clone)/Header"));
		Assert.Equal("Please check your network connection.", Text("POP_ERROR(Clone)/Message"));
		server.Listen();
		Do("click POP_ERROR(Clone)/OK");
		WaitFor(() => Shown("POP_ANNOUNCEMENT(Clone)"));
		Assert.False(Shown("POP_ERROR(Clone)") || Shown("POP_BLANK(Clone)"));
		AssertNoErrors();
	}

	// The Facebook button checks the connection first; OK tries to connect again.
	[Fact]
	public void FacebookButtonChecksConnection()
	{
		server.Stop();
		Start();
		Do("click SCR_LOGIN/Start");
		Do("click POP_LOGIN/Facebook");
		Assert.Equal("Server Connection Failed.", Text("POP_ERROR(Clone)/Message"));
		server.Listen();
		Do("click POP_ERROR(Clone)/OK");
		Assert.False(Shown("POP_ERROR(Clone)"));
		Do("click POP_LOGIN/Facebook");
		WaitFor(() => Shown("SCR_MAINMENU"));
		AssertNoErrors();
	}

	// An error answer shows the server's code and message; OK calls the failed callback (Request) or sends again (RequestRetry).
	[Fact]
	public void ErrorAnswerFailsOrRetries()
	{
		Start();
		LoginAsGuest();
		ClientManagement cm = ClientManagement.GetInstance();
		int failed = 0;
		// Counts calls of the failed callback; it must run exactly once.
		cm.Request("GetAll", "NoSuchTable", null, null, delegate { failed++; });
		WaitFor(() => Shown("POP_ERROR(Clone)"));
		Assert.Equal("Unknown table", Text("POP_ERROR(Clone)/Header"));
		Assert.Equal("There is no table NoSuchTable.", Text("POP_ERROR(Clone)/Message"));
		Do("click POP_ERROR(Clone)/OK");
		Assert.True(failed == 1 && !Shown("POP_ERROR(Clone)") && !Shown("POP_BLANK(Clone)"));
		cm.RequestRetry("GetAll", "NoSuchTable", null, null, delegate { });
		WaitFor(() => Shown("POP_ERROR(Clone)"));
		Do("click POP_ERROR(Clone)/OK");
		Assert.False(Shown("POP_ERROR(Clone)"));
		// The same popup returning after OK shows that RequestRetry sent the request again.
		WaitFor(() => Shown("POP_ERROR(Clone)"));
		AssertNoErrors();
	}

	// A stage's end with the server gone: the request times out after 11 s; OK sends it again (it carries "logid" by then),
	// six tries end in the retry form, and Retry, with the server back by the sixth try, sends it and the result comes
	// with no retry form; a continue that carries its log id is sent too.
	[Fact]
	public void FinishStageRetriedUntilServerIsBack()
	{
		Start();
		LoginAsGuest();
		ClientManagement cm = ClientManagement.GetInstance();
		JSONObject result = null, log = null;
		cm.RequestRetry("StartStage", null, JSONObject.Create("{\"map\":1,\"stage\":1}"), delegate(JSONObject j) { log = j; }, null);
		WaitFor(() => log != null);
		server.Stop();
		cm.RequestRetry("FinishStage", null, JSONObject.Create("{\"score\":1200}"), delegate(JSONObject j) { result = j; }, delegate { });
		// Game time, well over the 11 s timeout of each try.
		WaitFor(() => Shown("POP_ERROR(Clone)"), 600);
		Assert.Equal("Server connection failed.", Text("POP_ERROR(Clone)/Message"));
		Do("click POP_ERROR(Clone)/OK");
		WaitFor(() => Shown("POP_ERROR(Clone)/Retry"), 20);
		Assert.False(Shown("POP_ERROR(Clone)/OK") || Shown("POP_BLANK(Clone)"));
		Do("click POP_ERROR(Clone)/Retry");
		// The server comes back while the retries run, not before the first one.
		Player.Wait(6);
		server.Listen();
		WaitFor(() => result != null);
		// 1200 is over the 1000 minimum, so the server reports success.
		Assert.Equal(1, result["success"].n);
		WaitFor(() => !Shown("POP_BLANK(Clone)"));
		Assert.False(Shown("POP_ERROR(Clone)"));
		JSONObject continued = null;
		// The log id comes from the StartStage answer above.
		cm.RequestRetry("ContinueGame", null, JSONObject.Create("{\"logid\":" + log["id"].n + "}"), delegate(JSONObject j) { continued = j; }, null);
		WaitFor(() => continued != null);
		AssertNoErrors();
	}
}

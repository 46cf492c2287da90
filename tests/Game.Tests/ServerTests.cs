using UnityEngine;
using Xunit;

public class ServerTests : GameTest
{
	// The game's own Client against the server stand-in: a request answered, and an unknown one answered as an error.
	[Fact]
	public void ClientGetsAnswerAndError()
	{
		Player.Reset();
		new GameObject("_Interface").AddComponent<ScreenManagement>();
		GameObject go = new GameObject("_Client");
		Client client = go.AddComponent<Client>();
		go.AddComponent<ClientManagement>();
		// One step lets the new components start before the first request.
		Player.Step();
		JSONObject login = null, error = null;
		// An empty login object is answered with a new user, so its id is positive.
		client.Login(JSONObject.Create(), delegate(JSONObject json) { login = json; });
		WaitFor(() => login != null);
		Assert.True(login["id"].n > 0);
		// An unknown table comes back as a reply with status "error", and the callback still runs.
		client.GetAll("NoSuchTable", delegate(JSONObject json) { error = json; });
		WaitFor(() => error != null);
		Assert.Equal("error", error["status"].str);
		AssertNoErrors();
	}
}

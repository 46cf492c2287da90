using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Boots the game as Play does: the server stand-in in-process on a free port, the settings pointed at it and at a
// fresh data folder, then Program.Boot(); the test goes on with the Player's own commands.
public abstract class GameTest : IDisposable
{
	protected GameServer.Server server;
	protected string dataPath;
	protected List<string> sent = new List<string>();
	List<string> refused = new List<string>();
	TcpListener proxy;

	protected GameTest()
	{
		// Raises the thread pool's floor so work queued on it starts at once rather than waiting
		// for the pool to add threads slowly.
		System.Threading.ThreadPool.SetMinThreads(16, 16);
		// Port 0 lets the system pick a free port; server.Port is the one it got.
		server = GameServer.Server.Start(0);
		// A new folder for each test, so files saved by one test never reach another; Dispose
		// deletes it.
		dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataPath);
		// Environment variables are shared by the whole process, which is why the assembly turns
		// off parallel tests.
		Environment.SetEnvironmentVariable("GAME_SERVER_HOST", "127.0.0.1");
		Environment.SetEnvironmentVariable("GAME_SERVER_PORT", server.Port.ToString());
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
		// Null removes the variable, so a profile set by an earlier test does not carry over.
		Environment.SetEnvironmentVariable("FB_PROFILE", null);
	}

	// A new start of the app: a fresh scene and the statics a new process would have; the data folder stays.
	protected void Start()
	{
		Player.Reset();
		ClientManagement.language = Language_Const.Language.English;
		OptionSetting._BGM_On = OptionSetting._SFX_On = OptionSetting._Vibration_On = true;
		OptionSetting._Gyro_On = false;
		// The private static is cleared so a profile read at the last start does not survive the
		// restart.
		typeof(FB).GetField("profile", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Program.Boot();
		Player.Step();
	}

	// From the title: start, guest login, the main menu; a new user's announcement is closed.
	protected void LoginAsGuest()
	{
		Do("click SCR_LOGIN/Start");
		Do("click POP_LOGIN/Guest");
		WaitFor(() => Shown("POP_ANNOUNCEMENT(Clone)"));
		Do("click POP_ANNOUNCEMENT(Clone)/Panel/Buttons/Close");
		Player.Step();
	}

	// Puts a proxy between the game and the server (before Start): it keeps the lines the game sends, and answers each
	// request named here once with an error instead of passing it on.
	protected void Proxy(params string[] refuse)
	{
		// Each name is removed on its first match, so a request is refused once; a name given
		// twice is refused twice.
		refused.AddRange(refuse);
		proxy = new TcpListener(IPAddress.Loopback, 0);
		proxy.Start();
		// Read at boot, so Proxy has to come before Start for the game to connect here.
		Environment.SetEnvironmentVariable("GAME_SERVER_PORT", ((IPEndPoint)proxy.LocalEndpoint).Port.ToString());
		Background(() => {
			// AcceptTcpClient throws once Dispose stops the listener; Background swallows that,
			// which ends the loop.
			for (TcpClient game; (game = proxy.AcceptTcpClient()) != null; ) {
				StreamWriter toGame = new StreamWriter(game.GetStream()) { AutoFlush = true, NewLine = "\n" };
				TcpClient up = new TcpClient("127.0.0.1", server.Port);
				StreamWriter toServer = new StreamWriter(up.GetStream()) { AutoFlush = true, NewLine = "\n" };
				Background(() => Pass(new StreamReader(up.GetStream()), l => { lock (toGame) toGame.WriteLine(l); }));
				Background(() => Pass(new StreamReader(game.GetStream()), l => {
					lock (sent) sent.Add(l);
					// The request name is the text before the first '|', or the whole line if
					// there is none.
					string key = l.Split('|')[0];
					if (!refused.Remove(key)) {
						toServer.WriteLine(l);
					} else lock (toGame) {
						// Tests assert the message "No <name> now." exactly.
						toGame.WriteLine(key + "error|{\"status\":\"error\",\"code\":\"Refused\",\"message\":\"No " + key + " now.\"}");
					}
				}));
			}
		});
	}

	static void Pass(StreamReader from, Action<string> line)
	{
		for (string l; (l = from.ReadLine()) != null; ) {
			line(l);
		}
	}

	static void Background(Action a)
	{
		// Closed sockets end these threads with an exception, which is swallowed; background
		// threads do not hold the process open.
		new Thread(() => { try { a(); } catch (Exception) { } }) { IsBackground = true }.Start();
	}

	protected string Do(string command)
	{
		return Player.Command(command);
	}

	// Runs frames until the condition holds (or fails the test after the time given).
	protected void WaitFor(Func<bool> condition, float seconds = 10)
	{
		// Counts game time, not wall time: the default 10 s gives at most about 100 checks.
		for (float t = 0; !condition(); t += 0.1f) {
			Assert.True(t < seconds, "timed out; errors: " + string.Join("\n", Player.Errors));
			Player.Wait(0.1f);
		}
	}

	// No script logged an exception during the job.
	protected static void AssertNoErrors()
	{
		Assert.True(Player.Errors.Count == 0, string.Join("\n", Player.Errors));
	}

	protected static bool Shown(string path)
	{
		return GameObject.Find(path) != null;
	}

	protected static string Text(string path)
	{
		// Throws if nothing is found at the path; check with Shown or WaitFor first.
		return GameObject.Find(path).GetComponent<UILabel>().text;
	}

	public void Dispose()
	{
		Player.Reset();
		server.Stop();
		if (proxy != null) {
			proxy.Stop();
		}
		// A folder that cannot be deleted does not fail the test.
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}
}

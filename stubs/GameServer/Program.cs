// Stand-in for the game's server (not in the project): the console program that starts GameServer.Server.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port;
			if(!int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out port)) port = 7777;
			Server server = Server.Start(port);
			Console.WriteLine("Game server stand-in listening on 127.0.0.1:" + server.Port);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}

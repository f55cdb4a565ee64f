// Stand-in for the game's server, run alone: serves on 127.0.0.1 at a free port until the process
// is killed, and prints its base URL (give it to the game as LGS_SERVER_URL).
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Server server = new Server();
			server.Start();
			Console.WriteLine(server.Url);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}

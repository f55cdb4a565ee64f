using System;
using System.Globalization;

namespace Player
{
	/// <summary>
	/// The start: runs the game from BootScene and reads commands from standard input, one a line:
	/// wait SECONDS, tap PATH, hold PATH SECONDS, swipe PATH SECONDS, type PATH TEXT, show, pause, resume, quit,
	/// server stop|start (the game-server stand-in goes down or comes back on the same port).
	/// Options: --data DIR (save folder, default ./save), --debug, --seed N, --server URL (a game
	/// server already running, which outlives the game; else the player starts one of its own).
	/// The player ends on quit, at the end of input, or when the game quits.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = "save";
			bool debug = false;
			int seed = 0;
			string server = null;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
				else if (args[i] == "--debug") debug = true;
				else if (args[i] == "--seed" && i + 1 < args.Length) seed = int.Parse(args[++i], CultureInfo.InvariantCulture);
				else if (args[i] == "--server" && i + 1 < args.Length) server = args[++i];
				else
				{
					Console.Error.WriteLine("usage: Player [--data DIR] [--debug] [--seed N] [--server URL]");
					return 2;
				}
			}
			Host host = new Host(data, debug, seed, server);
			host.Start();
			host.Wait(1);
			string line;
			while (!host.Ended && (line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0) continue;
				Console.WriteLine("> " + line);
				string[] words = line.Split(' ', 2);
				string rest = words.Length > 1 ? words[1].Trim() : "";
				switch (words[0])
				{
					case "wait":
						host.Wait(float.Parse(rest, CultureInfo.InvariantCulture));
						break;
					case "tap":
						if (!host.Tap(rest)) Console.WriteLine("no active object at " + rest);
						break;
					case "hold":
						int space = rest.LastIndexOf(' ');
						if (space < 0 || !host.Hold(rest.Substring(0, space), float.Parse(rest.Substring(space + 1), CultureInfo.InvariantCulture))) Console.WriteLine("no active object at " + rest);
						break;
					case "swipe":
						int at = rest.LastIndexOf(' ');
						if (at < 0 || !host.Swipe(rest.Substring(0, at), float.Parse(rest.Substring(at + 1), CultureInfo.InvariantCulture))) Console.WriteLine("no active object at " + rest);
						break;
					case "type":
						string[] input = rest.Split(' ', 2);
						if (!host.Type(input[0], input.Length > 1 ? input[1] : "")) Console.WriteLine("no active object at " + input[0]);
						break;
					case "show":
						Console.Write(host.Show());
						break;
					case "pause":
						host.Pause();
						break;
					case "resume":
						host.Resume();
						break;
					case "server":
						if (host.server == null) Console.WriteLine("the server is not this player's own (--server)");
						else if (rest == "stop") host.server.Stop();
						else host.server.Start();
						break;
					case "quit":
						host.Quit();
						return 0;
					default:
						Console.WriteLine("unknown command: " + words[0]);
						break;
				}
			}
			host.Quit();
			return 0;
		}
	}
}

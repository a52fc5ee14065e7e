// The stand-in for the game's HTTP server: the console program. Usage: GameServer [--port N] [--force-update URL]
// (port 8082 by default). It listens on http://127.0.0.1:PORT/ until it is killed.
using System;
using System.Threading;

namespace InsectsWar.Server
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 8082;
			string updateUrl = null;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[i + 1], out port))
					i++;
				else if (args[i] == "--force-update" && i + 1 < args.Length)
					updateUrl = args[++i];
				else
				{
					Console.Error.WriteLine("usage: GameServer [--port N] [--force-update URL]");
					return 2;
				}
			}

			GameServer server = new GameServer(port);
			if (updateUrl != null)
			{
				server.ForceUpdate = true;
				server.UpdateUrl = updateUrl;
			}
			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
			server.Start();
			Console.WriteLine("GameServer listening on " + server.Url);
			stop.WaitOne();
			server.Stop();
			return 0;
		}
	}
}

// Stand-in for the game's web server: the console entry. Usage: GameServer [port] (default 8123).
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8123;
			Server server = new Server();
			server.Start(port);
			Console.WriteLine("Game server stand-in listening on " + server.BaseUrl + "<id>");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}

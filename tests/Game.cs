// One game for a test: the web server stand-in on a free loopback port and the scene built as the start builds it.
using System.IO;
using UnityEngine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game : IDisposable
{
	public readonly GameServer.Server Server = new GameServer.Server();
	public readonly string Prefs;

	// A game on a new server; run: false leaves the frames to the test.
	public Game(string prefs = null, bool run = true)
	{
		Prefs = prefs ?? Directory.CreateTempSubdirectory("prefs").FullName;
		Server.Start(0);
		GameScene.Start(Server.BaseUrl, Prefs);
		if (run)
			Engine.Run(3f);
	}

	// Typed lines, as a person gives them to the start; half a second passes after each.
	public void Do(params string[] lines)
	{
		foreach (string line in lines) {
			Program.Do(line);
			Engine.Run(0.5f);
		}
	}

	public static T Get<T>() where T : Component
	{
		return (T)GameScene.Scene[typeof(T)];
	}

	public static string Banner { get { return Get<msg_mg>().baseLabel.text; } }

	public void Dispose()
	{
		Engine.Output = System.Console.WriteLine;
		Server.Stop();
	}
}

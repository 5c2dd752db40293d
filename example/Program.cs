// Starts the game as the engine would: loads Landing, runs about 30 frames a second, and reads one
// command a line from standard input. Logs go to standard error.
//   dotnet run --project example -- [--prefs FILE]
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		int prefs = Array.IndexOf(args, "--prefs");
		if (prefs >= 0 && prefs + 1 < args.Length) {
			Host.prefsPath = args[prefs + 1];
		}
		ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
		bool ended = false;
		Thread reader = new Thread(() => {
			string line;
			while ((line = Console.In.ReadLine()) != null) {
				lines.Enqueue(line);
			}
			ended = true;
		});
		reader.IsBackground = true;
		reader.Start();

		Scenes.Register();
		Host.LoadScene("Landing");
		Stopwatch clock = Stopwatch.StartNew();
		float waitUntil = 0;
		while (true) {
			float frameStart = (float)clock.Elapsed.TotalSeconds;
			Host.Frame(frameStart - Host.time);
			if (Host.time >= waitUntil) {
				string line;
				if (lines.TryDequeue(out line)) {
					float wait = Commands.Run(line, Console.Out);
					if (wait < 0) {
						break;
					}
					waitUntil = Host.time + wait;
				} else if (ended && lines.IsEmpty) {
					break;
				}
			}
			int rest = 33 - (int)((clock.Elapsed.TotalSeconds - frameStart) * 1000);
			Thread.Sleep(Math.Max(rest, 1));
		}
		Host.Quit();
		Host.WaitForRequests(5000);
	}
}

// Drives the scenes that example/ builds, as the example does, against the server stand-in that
// it starts on a free loopback port. Each Start is a new start of the game: a fixed time step per
// frame, pending requests answered between frames, and a fixed random seed, so that a run repeats.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	static Process server;
	static int players;
	public static readonly string url;
	static readonly HttpClient client = new HttpClient();
	static readonly Dictionary<FieldInfo, object> firstValues = new Dictionary<FieldInfo, object>();

	static Game()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		url = "http://127.0.0.1:" + port;
		string dll = Path.Combine(AppContext.BaseDirectory, "GameServer.dll");
		server = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" --urls " + url) { RedirectStandardOutput = true });
		server.BeginOutputReadLine();
		AppDomain.CurrentDomain.ProcessExit += (s, e) => server.Kill();
		HttpClient.DefaultProxy = new WebProxy(url);
		for (int i = 0; i < 100 && Ask("checkUser.php?Name=") == null; i++) {
			System.Threading.Thread.Sleep(100);
		}
		foreach (Type type in typeof(GameManager).Assembly.GetTypes()) {
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (!field.IsLiteral && !field.IsInitOnly) {
					firstValues[field] = field.GetValue(null);
				}
			}
		}
		Scenes.Register();
		string logFile = Environment.GetEnvironmentVariable("GAME_LOG");
		Host.log = logFile != null ? new StreamWriter(logFile) { AutoFlush = true } : TextWriter.Null;
	}

	// A page of the server stand-in, asked directly.
	public static string Ask(string page)
	{
		try {
			return client.GetStringAsync(url + "/" + page).Result;
		} catch (AggregateException) {
			return null;
		}
	}

	public static string NewPrefs()
	{
		return Path.Combine(Path.GetTempPath(), "game-test-" + Environment.ProcessId + "-" + ++players + ".prefs");
	}

	// A new start of the game with this prefs file: static fields as a new process has them.
	public static void Start(string prefs, string scene = "Landing")
	{
		Host.prefsPath = prefs;
		Host.Reset();
		foreach (var field in firstValues) {
			field.Key.SetValue(null, field.Value);
		}
		AudioListener.volume = 1;
		UnityEngine.Random.InitState(1);
		Host.LoadScene(scene);
	}

	// A new player who has registered through the Username Panel; gives the name.
	public static string NewPlayer(out string prefs, bool skipTutorial = true)
	{
		prefs = NewPrefs();
		string name = "p" + Environment.ProcessId + "x" + players;
		Start(prefs);
		Do("type \"Name Field\" " + name, "call GameManager AssignTentativeName", "wait 0.5");
		if (skipTutorial) {
			Do("call GameManager SkipDemo", "close Messages");
		}
		return name;
	}

	// Runs commands as the example does, a frame after each; gives what they print.
	public static string Do(params string[] commands)
	{
		StringWriter output = new StringWriter();
		foreach (string command in commands) {
			float wait = Commands.Run(command, output);
			Wait(Math.Max(wait, 1 / 30f));
		}
		return output.ToString();
	}

	public static void Wait(float seconds, float step = 1 / 30f)
	{
		for (float t = 0; t < seconds - 0.001f; t += step) {
			Host.WaitForRequests(10000);
			Host.Frame(step);
		}
		Host.WaitForRequests(10000);
	}

	public static T Get<T>(string name) where T : Component
	{
		return Host.FindAny(name).GetComponent<T>();
	}

	// Sets a column on the server stand-in, as an earlier game would have saved it.
	public static void Save(string player, string page, object value)
	{
		Ask(page + ".php?Name=" + player + "&Value=" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
	}

	// The game started again with the same prefs file, one second in.
	public static GameManager Resume(string prefs)
	{
		Start(prefs);
		Wait(1);
		return Get<GameManager>("GameManager");
	}

	// A player who registered earlier, started again with this money and rate on the server.
	public static GameManager Returning(double money, float rate, out string name, out string prefs)
	{
		name = NewPlayer(out prefs);
		Save(name, "addMoney", money);
		Save(name, "addRate", rate);
		return Resume(prefs);
	}

	public static string Value(string player, string column)
	{
		return Ask("displayValues.php?name=" + player + "&value=" + column);
	}
}

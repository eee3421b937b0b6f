using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the Player as a user would, with fresh saved preferences, and records what it prints.</summary>
public static class Game
{
	public static readonly List<string> Output = new List<string>();
	public static string Prefs;

	/// <summary>Nothing listens on port 9, so the cross-promotion finds no server unless one is given.</summary>
	public static void Start(string server = "http://127.0.0.1:9/", string referral = null, int width = 1280, int height = 720, bool keepPrefs = false)
	{
		Output.Clear();
		Engine.Output = Output.Add;
		Time.timeScale = 1;
		Application.quit = false;
		Crosspromo.Main.ShowedInThisLaunch = false;
		if (!keepPrefs) { Prefs = Path.GetTempFileName(); File.Delete(Prefs); }
		Host.Start(Prefs, 7, width, height, server, referral);
	}

	/// <summary>Starts and waits past the splash until the main menu shows.</summary>
	public static void ToMainMenu(string server = "http://127.0.0.1:9/", bool keepPrefs = false)
	{
		Start(server, keepPrefs: keepPrefs);
		Do("wait 4");
	}

	public static void Do(params string[] commands)
	{
		foreach (string c in commands) Host.Execute(c);
	}

	public static GameObject Find(string name) { return GameObject.Find(name); }
	public static string Text(string name) { return Find(name).GetComponent<GUIText>().text; }
}

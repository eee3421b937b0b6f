/*
 * The host's stand-in for the Unity player: it does what the player does and no more. It makes the
 * one CrossLevelControl asset, registers a builder for each scene that Application.LoadLevel names,
 * starts with the splash, runs the frame loop and feeds typed input, one command a line:
 *   click NAME [N]      mouse press on the active object NAME (the N-th of that name) for one frame
 *   key NAME            a KeyCode pressed for one frame
 *   hold NAME SECONDS   a KeyCode held, or the mouse held on the object NAME
 *   wait SECONDS        runs the frame loop
 *   focus               the application regains focus
 *   show                every active object that shows something
 *   quit                ends (so does the end of input)
 * Settings, from KEY=VALUE arguments or the environment: PLAYER_PREFS (file of saved preferences),
 * PLAYER_SEED (random seed), PLAYER_SCREEN (WIDTHxHEIGHT), CROSSPROMO_URL (cross-promotion server),
 * REFERRAL_LINK (the install's referral link).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	public static GameObject crossLevelControl;
	/// <summary>UI buttons of the cross-promotion canvas: the method the scene wires to each name.</summary>
	public static readonly Dictionary<string, Action<GameObject>> uiButtons = new Dictionary<string, Action<GameObject>>();

	public static void Main(string[] args)
	{
		Func<string, string, string> setting = (key, fallback) =>
			args.Where(a => a.StartsWith(key + "=")).Select(a => a.Substring(key.Length + 1)).FirstOrDefault() ?? Environment.GetEnvironmentVariable(key) ?? fallback;
		string[] screen = setting("PLAYER_SCREEN", "1280x720").Split('x');
		Start(setting("PLAYER_PREFS", "playerprefs.txt"), int.Parse(setting("PLAYER_SEED", Environment.TickCount.ToString())),
			int.Parse(screen[0]), int.Parse(screen[1]), setting("CROSSPROMO_URL", "http://127.0.0.1:8765/"), setting("REFERRAL_LINK", null));
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null && Execute(line)) { }
	}

	public static void Start(string prefs, int seed, int width, int height, string serverUrl, string referralLink)
	{
		PlayerPrefs.path = prefs;
		UnityEngine.Random.seed = seed;
		Screen.SetResolution(width, height, true);
		Crosspromo.Main.ServerURL = serverUrl;
		AndroidJavaClass.answers.Clear();
		if (referralLink != null)
			AndroidJavaClass.answers["com.selretor.refreceiver.Refreceiver.GetReferralLink"] = referralLink;
		crossLevelControl = Engine.MakeAsset(new GameObject("CrossLevelControl"));
		crossLevelControl.AddComponent<CrossLevelControl>();
		Engine.RegisterScene("Splash", Scenes.Splash);
		Engine.RegisterScene("MainMenu", Scenes.MainMenu);
		Engine.RegisterScene("Mission", Scenes.Mission);
		Engine.LoadScene("Splash");
	}

	/// <summary>Runs one command; false when the program should end.</summary>
	public static bool Execute(string line)
	{
		string[] word = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (word.Length == 0) return true;
		KeyCode key = KeyCode.Space;
		bool isKey = word.Length > 1 && Enum.TryParse(word[1], out key);
		GameObject target = word.Length > 1 ? Object(word[1], word.Length > 2 && word[0] == "click" ? int.Parse(word[2]) : 1) : null;
		if (target == null && (word[0] == "click" || word[0] == "hold" && !isKey))
			Engine.Output("no active object " + word[1]);
		switch (word[0])
		{
			case "quit": return false;
			case "wait": Engine.Run(float.Parse(word[1], CultureInfo.InvariantCulture)); break;
			case "focus": Engine.Focus(); break;
			case "show": Show(); break;
			case "key":
				Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), word[1]));
				Engine.Step();
				break;
			case "hold":
				if (isKey) Input.Hold(key, true);
				else if (target != null) { Input.Click(ScreenPoint(target)); Input.HoldMouse(ScreenPoint(target), true); }
				Engine.Run(float.Parse(word[2], CultureInfo.InvariantCulture));
				if (isKey) Input.Hold(key, false);
				Input.HoldMouse(Input.mousePosition, false);
				break;
			case "click":
				if (!target) break;
				if (uiButtons.ContainsKey(word[1])) uiButtons[word[1]](target);
				else Input.Click(ScreenPoint(target));
				Engine.Step();
				break;
			default: Engine.Output("unknown command: " + word[0]); break;
		}
		return !Application.quit;
	}

	static GameObject Object(string name, int n)
	{
		return Engine.Objects.Where(g => g.name == name && g.activeInHierarchy).Skip(n - 1).FirstOrDefault();
	}

	static Vector3 ScreenPoint(GameObject g) { return Camera.main.WorldToScreenPoint(g.transform.position); }

	/// <summary>Prints every active object that shows something: its text or its sprite's name.</summary>
	public static void Show()
	{
		foreach (GameObject g in Engine.Objects.Where(o => o.activeInHierarchy))
		{
			string text = g.GetComponent<GUIText>() ? g.GetComponent<GUIText>().text : g.GetComponent<Text>() ? g.GetComponent<Text>().text : null;
			Sprite sprite = g.GetComponent<SpriteRenderer>() ? g.GetComponent<SpriteRenderer>().sprite : g.GetComponent<Image>() ? g.GetComponent<Image>().sprite : null;
			if (text != null) Engine.Output(g.name + ": " + text.Replace("\n", "\n    "));
			if (sprite) Engine.Output(g.name + " [" + sprite.name + "] at " + g.transform.position);
		}
	}
}

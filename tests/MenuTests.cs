/*
 * Drives the splash and the main menu scene through Game's commands and checks which frames show,
 * the texts and sprites, the saved preferences and the printed output; several tests end by
 * asserting no printed line starts with exception. The later tests put WorldMapControl,
 * GenericMissionControl and RankUp on bare objects and invoke their private methods through Call,
 * feeding them preference strings and reading back the strings they save. The CrossLevelControl
 * found through Host carries mission settings between screens, and several tests seed it with
 * values the game must overwrite. Wrapped checks every wrapped text by the same rules.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The splash and the main menu scene: each screen driven as a user would, then the rules under the career map and the menu texts.</summary>
public class MenuTests
{
	/// <summary>
	/// Shown joins the names Game.Find finds in this order with commas; an empty string means no
	/// frame shows, as while a mission loads.
	/// </summary>
	static readonly string[] Frames = { "MainMenu", "ClassicMenu", "Instruction", "WorldMap", "MissionBriefing", "ExitMenu" };

	static CrossLevelControl Cross { get { return Host.crossLevelControl.GetComponent<CrossLevelControl>(); } }
	static string Shown() { return string.Join(",", Frames.Where(f => Game.Find(f) != null)); }
	static string Sprite(string name) { return Game.Find(name).GetComponent<SpriteRenderer>().sprite.name; }
	/// <summary>
	/// Only active marker clones count, so markers hidden while the rank-up window is open are left
	/// out.
	/// </summary>
	static GameObject[] Markers() { return Engine.Objects.Where(g => g.name == "GenericWorldMission(Clone)" && g.activeInHierarchy).ToArray(); }
	static void NoExceptions() { Assert.DoesNotContain(Game.Output, l => l.StartsWith("exception")); }

	/// <summary>
	/// Wrapping may only insert line breaks: removing them must give back the original, at least
	/// one break must exist, and no line, trailing space included, may be longer than width.
	/// </summary>
	static void Wrapped(string name, string original, int width)
	{
		string text = Game.Text(name);
		Assert.Equal(original, text.Replace("\n", ""));
		Assert.Contains("\n", text);
		string[] lines = text.Split('\n');
		Assert.All(lines, l => Assert.True(l.Length <= width, l));
		// Greedy: a line breaks only where the next word would not fit (a full stop always breaks).
		for (int i = 0; i + 1 < lines.Length; i++)
			Assert.True(lines[i].EndsWith(".") || lines[i].Length + lines[i + 1].Split(' ')[0].Length >= width, lines[i]);
	}

	/// <summary>
	/// Only non-public instance methods are searched; a public name gives null and Invoke then
	/// throws, and an overloaded name makes GetMethod throw AmbiguousMatchException.
	/// </summary>
	static object Call(object target, string method, params object[] args)
	{
		return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
	}

	[Fact]
	public void SplashPicksThePreviewFillsSettingsAndOpensTheMenu()
	{
		// Both cultures are saved here and put back in finally, so the switch doesn't leak into
		// other tests.
		CultureInfo culture = CultureInfo.CurrentUICulture, numbers = CultureInfo.CurrentCulture;
		try
		{
			// On a Russian system the host still reads "0.1" seconds.
			CultureInfo.CurrentUICulture = CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
			// Pause is set before a launch with no saved soundOn, so the splash saving soundOn as
			// 1 and unpausing audio shows.
			AudioListener.pause = true;
			Game.Start();
			Game.Do("wait 0.1");
			Assert.Equal("ruPreview", Sprite("ImagePreview"));
			Assert.Equal(1, PlayerPrefs.GetInt("soundOn"));
			Assert.False(AudioListener.pause);

			CultureInfo.CurrentUICulture = CultureInfo.CurrentCulture = new CultureInfo("en-US");
			AudioListener.pause = false;
			Game.Start();
			// soundOn is written after Start but before the first wait, so the splash reads 0,
			// pauses audio and keeps the value; it clears the two CrossLevelControl flags set true
			// here.
			PlayerPrefs.SetInt("soundOn", 0);
			Cross.startBackToClassicAnimation = Cross.startBackToWorldMapAnimation = true;
			Game.Do("wait 0.1");
			Assert.Equal("enPreview", Sprite("ImagePreview"));
			Assert.Equal(0, PlayerPrefs.GetInt("soundOn"));
			Assert.True(AudioListener.pause);
			// -1 as default tells a missing key from a saved 0; the splash saves rank 1, no ships
			// or missions, and 2 missions to complete.
			Assert.Equal(new[] { 1, 0, 0, 2 }, new[] { "playerRank", "playerEnemyShipsDestroyed", "playerMissionsCompleted", "MissionsToComplete" }.Select(k => PlayerPrefs.GetInt(k, -1)));
			Assert.False(Cross.startBackToClassicAnimation);
			Assert.False(Cross.startBackToWorldMapAnimation);

			// At 0.1 + 3.3 = 3.4 s after start the menu scene hasn't loaded, by 4.0 s it has,
			// which is why ToMainMenu waits 4 s.
			Game.Do("wait 3.3");
			Assert.DoesNotContain("scene: MainMenu", Game.Output);
			Game.Do("wait 0.6");
			Assert.Contains("scene: MainMenu", Game.Output);
			Assert.Equal("MainMenu", Shown());
			Assert.Equal("Classic", Game.Text("ClassicLabel"));
			Assert.Equal("Career", Game.Text("CareerLabel"));
			Assert.Equal("How to play", Game.Text("InstructionLabel"));
			NoExceptions();
		}
		finally { CultureInfo.CurrentUICulture = culture; CultureInfo.CurrentCulture = numbers; }
	}

	[Fact]
	public void ButtonsKeysAndEscapeSwitchFrames()
	{
		Game.ToMainMenu();
		Game.Do("click ClassicGameButton", "wait 0.5");
		Assert.Equal("ClassicMenu", Shown());
		Game.Do("click BackToMainMenu", "wait 0.5", "click InstructionButton", "wait 0.5");
		Assert.Equal("Instruction", Shown());
		Game.Do("click BackToMainMenu", "wait 0.5", "click CareerButton", "wait 0.5");
		Assert.Equal("WorldMap", Shown());
		Game.Do("click BackToMainMenu", "wait 0.5");
		Assert.Equal("MainMenu", Shown());

		// Keypad 2, 3 and 1 open the classic menu, the instructions and the main menu.
		Game.Do("key Keypad2", "wait 0.5");
		Assert.Equal("ClassicMenu", Shown());
		Game.Do("key Keypad3", "wait 0.5");
		Assert.Equal("Instruction", Shown());
		Game.Do("key Keypad1", "wait 0.5");
		Assert.Equal("MainMenu", Shown());

		// Escape returns to the main menu from a sub-frame, opens the exit menu from the main
		// menu, and closes it again.
		Game.Do("key Keypad2", "wait 0.5", "key Escape", "wait 0.5");
		Assert.Equal("MainMenu", Shown());
		Game.Do("key Escape", "wait 0.5");
		Assert.Equal("ExitMenu", Shown());
		Game.Do("key Escape", "wait 0.5");
		Assert.Equal("MainMenu", Shown());
		NoExceptions();
	}

	[Fact]
	public void SoundButtonFlipsTheSavedSetting()
	{
		Game.ToMainMenu();
		Assert.NotNull(Game.Find("soundOn"));
		Game.Do("click SoundButton", "wait 0.1");
		Assert.Equal(0, PlayerPrefs.GetInt("soundOn"));
		Assert.True(AudioListener.pause);
		Assert.Null(Game.Find("soundOn"));
		Assert.NotNull(Game.Find("soundOff"));

		// keepPrefs reuses the same preferences file, so the off setting survives a fresh launch
		// and soundOff shows at once.
		Game.ToMainMenu(keepPrefs: true);
		Assert.Equal(0, PlayerPrefs.GetInt("soundOn"));
		Assert.True(AudioListener.pause);
		Assert.NotNull(Game.Find("soundOff"));
		Game.Do("click SoundButton", "wait 0.1");
		Assert.Equal(1, PlayerPrefs.GetInt("soundOn"));
		Assert.False(AudioListener.pause);
		Assert.NotNull(Game.Find("soundOn"));
		Assert.Null(Game.Find("soundOff"));
	}

	[Fact]
	public void ExitDialogLinksAndQuits()
	{
		Game.ToMainMenu();
		Game.Do("key Escape", "wait 0.1");
		Assert.Equal("Quit the game?", Game.Text("ExitTitle"));
		Assert.Equal("Yes", Game.Text("ExitYesLabel"));
		Assert.Equal("No", Game.Text("ExitNoLabel"));
		Game.Do("click ExitMenuNo", "wait 0.1");
		Assert.Equal("MainMenu", Shown());

		// The two links open this game's store page and the publisher's search; the game quits
		// only on Yes, printed as the last line and recorded in Application.quit.
		Game.Do("key Escape", "wait 0.1", "click DownloadThisGame", "click OtherFreeGames");
		Assert.Equal(new[] { "open url: market://details?id=com.example.game", "open url: market://search?q=pub:ExampleStudio" }, Game.Output.Where(l => l.StartsWith("open url")));
		Assert.DoesNotContain("quit", Game.Output);
		Game.Do("click ExitMenuYes");
		Assert.Equal("quit", Game.Output.Last());
		Assert.True(Application.quit);
	}

	[Fact]
	public void ClassicMenuShowsRecordAndStartsAClassicMission()
	{
		Game.ToMainMenu();
		PlayerPrefs.SetInt("ClassicRecords", 3);
		Game.Do("click ClassicGameButton", "wait 0.5");
		Assert.Equal("Classic game", Game.Text("ClassicTitle"));
		Assert.Equal("Record:", Game.Text("ClassicRecord"));
		Assert.Equal("Start", Game.Text("ClassicStartLabel"));
		Wrapped("ClassicDescription", Syladex.Localization.GetString("classicGameDescription"), 43);
		// A record of 3 shows three active ShipFighted objects.
		Assert.Equal(3, Engine.Objects.Count(g => g.name == "ShipFighted" && g.activeInHierarchy));

		CrossLevelControl c = Cross;
		// Off-default values go in first so the asserts below prove starting a classic game
		// overwrites each one: 10 ships, 10 torpedoes, medium ships only, by day, no mines or
		// icebergs.
		c.shipsToDestroy = c.torpedaAmmount = 1;
		c.allowLight = c.allowHeavy = c.isNight = c.hasMines = c.hasIcebergs = true;
		c.allowMedium = false;
		// Start is clicked twice, yet exactly one interstitial may be logged.
		Game.Do("click StartClassicGameButton", "click StartClassicGameButton");
		Assert.NotNull(Game.Find("loadingScreen"));
		Assert.Equal("", Shown());
		// The banner and the coin are gone while the loading screen shows.
		Assert.Null(Game.Find("AdMobBanner"));
		Assert.Null(Game.Find("SyladexCoin"));
		Game.Do("wait 1.5");
		Assert.Single(Game.Output, "log: AdMob interstitial 0 would be shown");
		int ad = Game.Output.IndexOf("log: AdMob interstitial 0 would be shown");
		// The interstitial must be logged before the Mission scene line; if that line were absent,
		// IndexOf gives -1, the range becomes 0 to -2 and the check fails.
		Assert.InRange(ad, 0, Game.Output.IndexOf("scene: Mission") - 1);
		Assert.Equal(CrossLevelControl.MissionType.classic, c.missionType);
		Assert.Equal(new[] { 10, 10 }, new[] { c.shipsToDestroy, c.torpedaAmmount });
		Assert.Equal(new[] { false, true, false, false, false, false }, new[] { c.allowLight, c.allowMedium, c.allowHeavy, c.isNight, c.hasMines, c.hasIcebergs });
		NoExceptions();
	}

	[Fact]
	public void InstructionShowsWrappedText()
	{
		Game.ToMainMenu();
		Game.Do("click InstructionButton", "wait 0.5");
		Assert.Equal("How to play", Game.Text("InstructionTitle"));
		Wrapped("InstructionText", Syladex.Localization.GetString("Instruction"), 43);
	}

	[Fact]
	public void CareerMapSeedsPlacesScansAndUnlocks()
	{
		Game.ToMainMenu();
		// The counters are written after the menu is up and before the career map opens, so the
		// map reads these values.
		PlayerPrefs.SetInt("playerMissionsCompleted", 4);
		PlayerPrefs.SetInt("playerEnemyShipsDestroyed", 37);
		Game.Do("click CareerButton", "wait 0.5");
		Assert.Equal(new[] { "1111223344550000", "1234567800", "111101001", "000011002" },
			new[] { "worldMapInfo", "worldMapPositions", "worldMapMissionDaytime", "worldMapMissionObstacles" }.Select(PlayerPrefs.GetString));
		Assert.Equal("Missions completed: 4", Game.Text("MissionsCompleted"));
		Assert.Equal("Ships sunk: 37", Game.Text("ShipsDestroyed"));
		// Rank 1, saved by the splash, shows as Captain Third Class with the cptLow straps.
		Assert.Equal("Rank: Captain Third Class", Game.Text("CurrentRank"));
		Assert.Equal("cptLow", Sprite("ShoulderStraps"));
		// missionsLocations is private, so reflection reads the map's location list; the two
		// markers sit at locations 0 and 1.
		Vector3[] places = (Vector3[])typeof(WorldMapControl).GetField("missionsLocations", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Game.Find("WorldMap").GetComponent<WorldMapControl>());
		GameObject[] markers = Markers();
		Assert.Equal(new[] { places[0], places[1] }, markers.Select(m => m.transform.position));
		Assert.All(markers, m => Assert.Equal("Combat", m.GetComponent<GenericMissionControl>().missionNameText.guiText.text));

		// The sonar sweeps in from the left edge and lights the leftmost marker first.
		MapCircles left = markers.OrderBy(m => m.transform.position.x).First().GetComponent<MapCircles>();
		// Until the sweep reaches it the marker is faint, alpha below 0.25; the loop waits up to
		// 200 steps of 0.02 s, 4 s in all, for its sonar to turn on, after which it is fully
		// opaque.
		Assert.True(left.GetComponent<SpriteRenderer>().color.a < 0.25f);
		for (int i = 0; i < 200 && !left.sonar.activeSelf; i++) Game.Do("wait 0.02");
		Assert.NotNull(Game.Find("ScanPulse(Clone)"));
		Assert.True(left.sonar.activeSelf);
		Assert.Equal(1f, left.GetComponent<SpriteRenderer>().color.a);

		// Rank 3 with empty slots: convoy unlocks, slots 2 and 3 get generated at rank 3 and saved.
		PlayerPrefs.SetInt("playerRank", 3);
		// Only the first two slots are filled; ToMainMenu with keepPrefs restarts on these values.
		PlayerPrefs.SetString("worldMapInfo", "1111000000000000");
		Game.ToMainMenu(keepPrefs: true);
		Game.Do("click CareerButton", "wait 0.5");
		WorldMapControl map = Game.Find("WorldMap").GetComponent<WorldMapControl>();
		// Rank 3 allows sniper and convoy missions but not protect ones.
		Assert.True(map.allowSniperMissions && map.allowConvoyMissions && !map.allowProtectMissions);
		// Each slot is a pair of characters here, the second its rank: slots 2 and 3 come out at
		// rank 3, with a first character from 1 to 3, and the rest stays zero.
		Assert.Matches("^1111[123]3[123]300000000$", PlayerPrefs.GetString("worldMapInfo"));
		string positions = PlayerPrefs.GetString("worldMapPositions");
		// Moving missions keeps each of the eight slot numbers in exactly one location.
		Assert.Equal("12345678", string.Concat(positions.Where(p => p != '0').OrderBy(p => p)));
		// Markers must sit at the locations holding slots 0 to 3, characters '1' to '4', compared
		// sorted by x so their order doesn't matter.
		Assert.Equal(Enumerable.Range(0, 10).Where(i => positions[i] >= '1' && positions[i] <= '4').Select(i => places[i]).OrderBy(p => p.x),
			Markers().Select(m => m.transform.position).OrderBy(p => p.x));
		Assert.Equal("Rank: Captain First Class", Game.Text("CurrentRank"));
		Assert.Equal("cptHigh", Sprite("ShoulderStraps"));
		NoExceptions();
	}

	[Fact]
	public void RankUpShowsTheNewRankUntilOk()
	{
		Game.ToMainMenu();
		// Rank 2 and the showRankUpMenu flag are set before the map opens; opening it shows the
		// rank-up window and clears the flag.
		PlayerPrefs.SetInt("playerRank", 2);
		Cross.showRankUpMenu = true;
		Game.Do("click CareerButton", "wait 0.5");
		Assert.NotNull(Game.Find("RankUp(Clone)"));
		Assert.False(Cross.showRankUpMenu);
		Assert.Equal("cptMid", Sprite("RankSprite"));
		Assert.Equal("Captain Second Class", Game.Text("RankName"));
		Assert.Equal("Promoted! Your new rank:", Game.Text("gratsText"));
		Wrapped("RankDescription", Syladex.Localization.GetString("cptMidDescription"), 35);
		// While the window is open no marker is active and the back button is gone; OK brings back
		// three markers for rank 2 and the button.
		Assert.Empty(Markers());
		Assert.Null(Game.Find("BackToMainMenu"));

		Game.Do("click OkRankUpButton", "wait 0.1");
		Assert.Null(Game.Find("RankUp(Clone)"));
		Assert.Null(Game.Find("gratsText"));
		Assert.Equal(3, Markers().Length);
		Assert.NotNull(Game.Find("BackToMainMenu"));
		NoExceptions();
	}

	[Fact]
	public void BriefingShowsTheMissionAndStartsIt()
	{
		Game.ToMainMenu();
		Game.Do("click CareerButton", "wait 0.5");
		CrossLevelControl c = Cross;
		// These values are set before the marker click, so the asserts after starting show that
		// the marker's mission replaced them: combat, index 0, 10 ships, 11 torpedoes, by day.
		c.missionType = CrossLevelControl.MissionType.sniper;
		c.shipsToDestroy = c.torpedaAmmount = c.missionIndex = 5;
		c.isNight = true;
		Game.Do("click GenericWorldMission(Clone) 1", "wait 0.5");
		Assert.Equal("MissionBriefing", Shown());
		string briefing = Game.Find("MissionBriefing").GetComponent<GUIText>().text;
		Assert.Equal(c.missionDescription, briefing);
		Assert.Contains("Mission type: Combat", briefing);
		Assert.Contains("Ships to sink: 10", briefing);
		Assert.Contains("Torpedoes: 11", briefing);

		Game.Do("click StartMission", "wait 1.5");
		Assert.Contains("scene: Mission", Game.Output);
		Assert.Equal(CrossLevelControl.MissionType.combat, c.missionType);
		Assert.Equal(new[] { 0, 10, 11 }, new[] { c.missionIndex, c.shipsToDestroy, c.torpedaAmmount });
		Assert.False(c.isNight);
		NoExceptions();
	}

	[Fact]
	public void MissionPositionsAreReadAndMovedInTheString()
	{
		Game.Start();
		WorldMapControl map = new GameObject("Map").AddComponent<WorldMapControl>();
		Func<string, int, int> get = (positions, slot) => { PlayerPrefs.SetString("worldMapPositions", positions); return (int)Call(map, "GetMissionPosition", slot); };
		// Each location holds its mission's slot number plus one, 0 when free: "1234567807" has
		// '7', slot 6, at location 9, hence 9, and "1234567800" has no '9', so slot 8 gives 0.
		Assert.Equal(9, get("1234567807", 6));
		Assert.Equal(0, get("1234567800", 8));

		// Slot 6 leaves location 6 for location 8 or 9; passing 8 always lands on 9, the last free one.
		var seen = Enumerable.Range(0, 60).Select(i =>
		{
			// Sixty runs from the same string collect every distinct result; both free locations,
			// 8 and 9, must turn up.
			PlayerPrefs.SetString("worldMapPositions", "1234567800");
			Call(map, "SetMissionPosition", 6);
			return PlayerPrefs.GetString("worldMapPositions");
		}).Distinct().OrderBy(s => s);
		Assert.Equal(new[] { "1234560807", "1234560870" }, seen);

		// No location holds 0, so slot 0 has nowhere to go and its location is only cleared.
		PlayerPrefs.SetString("worldMapPositions", "1234567888");
		Call(map, "SetMissionPosition", 0);
		Assert.Equal("0234567888", PlayerPrefs.GetString("worldMapPositions"));
	}

	[Fact]
	public void EmptySlotsUpToTheRankAreGeneratedAndSaved()
	{
		Game.Start();
		PlayerPrefs.SetInt("playerRank", 2);
		PlayerPrefs.SetString("worldMapInfo", "1111000000000000");
		PlayerPrefs.SetString("worldMapPositions", "1234567800");
		PlayerPrefs.SetString("worldMapMissionDaytime", "000000000");
		PlayerPrefs.SetString("worldMapMissionObstacles", "222222222");
		WorldMapControl map = new GameObject("Map").AddComponent<WorldMapControl>();
		map.allowSniperMissions = true;
		Call(map, "SaveAllowedMissions");
		Call(map, "ManageWorldMapMissionsData");
		// Slot 2 is generated at rank 2, by day, without obstacles, in a free location; slot 3 lies past the rank.
		Assert.Matches("^1111[12]2(00){5}$", PlayerPrefs.GetString("worldMapInfo"));
		// Slot 2, written '3', leaves location 2 for the free location 8 or 9; the daytime and
		// obstacle strings, one character per slot, change only at index 2.
		Assert.Matches("^12045678(30|03)$", PlayerPrefs.GetString("worldMapPositions"));
		Assert.Equal("001000000", PlayerPrefs.GetString("worldMapMissionDaytime"));
		Assert.Equal("220222222", PlayerPrefs.GetString("worldMapMissionObstacles"));
	}

	[Fact]
	public void WordWrapEdgeCases()
	{
		Game.Start();
		Func<string, string> name = s =>
		{
			// Each call builds a fresh marker and name object, so no text carries over between
			// cases.
			GenericMissionControl m = new GameObject("Marker").AddComponent<GenericMissionControl>();
			m.missionNameText = new GameObject("Name");
			m.missionNameText.AddComponent<GUIText>();
			Call(m, "FormatMissionName", s);
			return m.missionNameText.guiText.text;
		};
		// A line may hold 17 characters counting the space kept at its end: "Sink the pirates " is
		// exactly 17, while "before they reach " would be 18.
		Assert.Equal("Sink the pirates \nbefore they \nreach port", name("Sink the pirates before they reach port"));
		// A line with no space of its own breaks at its 17th character.
		Assert.Equal("ABCDEFGHIJKLMNOPQ\nRSTUV", name("ABCDEFGHIJKLMNOPQRSTUV"));
		Assert.Equal("Go \nABCDEFGHIJKLMNOPQ\nRSTUV", name("Go ABCDEFGHIJKLMNOPQRSTUV"));
		// A newline restarts the line, and a space before it is not the line's own.
		Assert.Equal("Day one\nstarts quietly \nhere", name("Day one\nstarts quietly here"));
		Assert.Equal("Day one\nABCDEFGHIJKLMNOPQ\nRS", name("Day one\nABCDEFGHIJKLMNOPQRS"));

		RankUp up = new GameObject("RankUp").AddComponent<RankUp>();
		up.rankDescription = new GameObject("Description");
		up.rankDescription.AddComponent<GUIText>();
		// A full stop ends the line, so the next sentence starts with its space.
		Call(up, "ShowText", "Aim well. Ships keep moving, so aim ahead of the target.");
		// The text also gets a newline after its last full stop.
		Assert.Equal("Aim well.\n Ships keep moving, so aim ahead \nof the target.\n", up.rankDescription.guiText.text);
	}
}

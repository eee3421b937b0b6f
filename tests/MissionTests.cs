/*
 * Play-mode tests for the submarine mission scene, driven through a scripted harness. Each test
 * calls Mission to write the mission settings onto the shared CrossLevelControl and load the
 * "Mission" scene. It then issues key, click, hold and wait commands through Game.Do and asserts
 * on scene objects, on MissionControl and MissionGUIControl fields, on PlayerPrefs and on the
 * harness output. Several tests load a few missions in a row. Each later Mission call replaces the
 * earlier scene, and assertions only concern the scene loaded last.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests
{
	/// <summary>Sets the mission on CrossLevelControl, as the menu does, and loads the Player's "Mission" scene.</summary>
	static CrossLevelControl Mission(CrossLevelControl.MissionType type, int ships = 2, int torpedoes = 5, Action<CrossLevelControl> set = null)
	{
		// Game.Start runs on every call, so a test may call Mission several times in a row.
		Game.Start();
		CrossLevelControl settings = Host.crossLevelControl.GetComponent<CrossLevelControl>();
		settings.missionType = type;
		settings.shipsToDestroy = ships;
		settings.torpedaAmmount = torpedoes;
		settings.allowMedium = true;
		// The callback runs after the defaults and before the scene loads, so it can override any
		// of them.
		if (set != null) set(settings);
		Engine.LoadScene("Mission");
		// The short wait lets the scene's start-up run before callers read its objects or fields.
		Game.Do("wait 0.1");
		return settings;
	}

	static MissionControl Control { get { return Game.Find("MissionControl").GetComponent<MissionControl>(); } }
	/// <summary>
	/// Counts the torpedo icons in the GUI. Fifteen torpedoes show 15 icons, but 10000 shows only
	/// one.
	/// </summary>
	static int Icons { get { return Engine.Objects.Count(g => g.name == "GUI_torpeda(Clone)"); } }

	/// <summary>Fires when the target is about to cross the torpedo's path (it needs about 3.2 s to reach the ship lane).</summary>
	static void FireAtShip(string ship = "MediumShip(Clone)")
	{
		// Last picks the most recently listed ship with that name when several share it.
		Transform target = Engine.Objects.Last(g => g.name == ship).transform;
		// Steps of 0.02 s, so the search gives up after 60 s of game time.
		for (int i = 0; i < 3000; i++)
		{
			float before = target.position.x;
			Game.Do("wait 0.02");
			// The distance moved in one 0.02 s step times 50 gives units per second.
			float x = target.position.x, speed = Math.Abs(x - before) * 50;
			// Fires only while the ship approaches x = 0 and is about 3.2 s away from it. At 0.5
			// units/s that is when |x| is within 0.05 of 1.6.
			if (Math.Abs(x) < Math.Abs(before) && Math.Abs(Math.Abs(x) - 3.2f * speed) < 0.05f) { Game.Do("key Space"); return; }
		}
		throw new Exception("the ship never came");
	}

	[Fact]
	public void SetUpFollowsTheMissionType()
	{
		// Night gives a MasterLight intensity of 0.11 instead of the daytime value.
		Mission(CrossLevelControl.MissionType.combat, 12, 15, s => { s.hasMines = true; s.isNight = true; });
		Assert.Equal("12", Game.Text("GUI_Ships_to_destroy"));
		Assert.Equal(15, Icons);
		Assert.Equal(3, Engine.Objects.Count(g => g.name == "Mine(Clone)"));
		Assert.Equal(0.11f, Game.Find("MasterLight").GetComponent<Light>().intensity);
		Assert.Null(Game.Find("Tower"));
		// Non-classic missions request the return animation to the world map.
		Assert.True(Host.crossLevelControl.GetComponent<CrossLevelControl>().startBackToWorldMapAnimation);

		// With 10000 torpedoes the GUI shows a single icon and the tower with its health display
		// appears.
		Mission(CrossLevelControl.MissionType.protect, 4, 10000);
		Assert.NotNull(Game.Find("Tower"));
		Assert.Equal("100", Game.Text("GUI_platform_health"));
		Assert.Equal(1, Icons);

		Mission(CrossLevelControl.MissionType.convoy);
		Assert.NotNull(Game.Find("ConvoyDestination"));

		Mission(CrossLevelControl.MissionType.pirate);
		Assert.NotNull(Game.Find("CivilianShip(Clone)"));
		Assert.NotNull(Game.Find("PirateShip(Clone)"));

		// Environment 1 swaps the Sea object for PolarSea, and classic mode requests the return
		// animation to the classic menu.
		Mission(CrossLevelControl.MissionType.classic, 10, 10, s => { s.environment = 1; s.hasIcebergs = true; });
		Assert.NotNull(Game.Find("PolarSea"));
		Assert.Null(Game.Find("Sea"));
		Assert.Equal(2, Engine.Objects.Count(g => g.name == "Iceberg(Clone)"));
		Assert.True(Host.crossLevelControl.GetComponent<CrossLevelControl>().startBackToClassicAnimation);
	}

	[Fact]
	public void FiringLaunchesOneTorpedoAtATime()
	{
		Mission(CrossLevelControl.MissionType.combat, 2, 3);
		// Two Spaces and a click within about 0.1 s still produce one torpedo and spend one of the
		// three.
		Game.Do("key Space", "wait 0.1", "key Space", "click FireButton", "wait 0.1");
		Assert.Single(Engine.Objects, g => g.name == "Torpeda(Clone)");
		Assert.Equal(2, Game.Find("MissionGUI").GetComponent<MissionGUIControl>().torpedaAmmount);
		// While a torpedo runs, MasterLight drops to 0.25; with none left it reads 0.55.
		Assert.Equal(0.25f, Game.Find("MasterLight").GetComponent<Light>().intensity);
		// Each 5 s wait lets a torpedo finish before the next launch, so all three are spent and
		// no icon is left.
		Game.Do("wait 5", "click FireButton", "wait 5", "key Space", "wait 5");
		Assert.Equal(0, Icons);
		// With the ammunition at zero, the fire button launches nothing.
		Game.Do("click FireButton", "wait 0.1");
		Assert.Null(Game.Find("Torpeda(Clone)"));
		Assert.Equal(0.55f, Game.Find("MasterLight").GetComponent<Light>().intensity);

		// Space still launches one past the last; its end destroys no icon and stops the GUI launch.
		Game.Do("key Space", "wait 5");
		// Checks that the extra launch logs no exception. The next check expects the output to
		// stop growing once it has ended.
		Assert.DoesNotContain(Game.Output, l => l.StartsWith("exception"));
		int lines = Game.Output.Count;
		Game.Do("wait 1");
		Assert.Equal(lines, Game.Output.Count);
	}

	[Fact]
	public void AHitShipCountsFlashesSinksAndGoes()
	{
		Mission(CrossLevelControl.MissionType.combat, 2, 5);
		GameObject ship = Game.Find("MediumShip(Clone)");
		FireAtShip();
		// 3.4 s covers the roughly 3.2 s run to the ship lane.
		Game.Do("wait 3.4");
		Assert.Equal(1, Control.shipsDestroyed);
		// The GUI shows ships still to sink: 2 minus 1.
		Assert.Equal("1", Game.Text("GUI_Ships_to_destroy"));
		Assert.Equal(1, PlayerPrefs.GetInt("playerEnemyShipsDestroyed"));
		Assert.True(ship.transform.FindChild("Blast").gameObject.activeSelf);
		// The hit flashes the master light, and the flash changes its green channel.
		Assert.NotEqual(1f, Game.Find("MasterLight").GetComponent<Light>().color.g);
		Assert.Null(Game.Find("Torpeda(Clone)"));
		// The hit ship stays in the scene while it sinks, next to another medium ship.
		Assert.Equal(2, Engine.Objects.Count(g => g.name == "MediumShip(Clone)"));
		Game.Do("wait 3");
		Assert.True(ship.transform.position.y < 0);
		Game.Do("wait 9");
		// The Unity object converts to false once it has been destroyed, here within 12 s of the
		// hit.
		Assert.False(ship);
	}

	[Fact]
	public void TorpedoesMeetMinesIcebergsAndMissCatcher()
	{
		Mission(CrossLevelControl.MissionType.combat, 2, 5, s => s.hasMines = true);
		// All mines but one are removed, and that one is moved to x = 0 on the torpedo's path.
		foreach (GameObject mine in Engine.Objects.Where(g => g.name == "Mine(Clone)").Skip(1)) UnityEngine.Object.Destroy(mine);
		GameObject first = Game.Find("Mine(Clone)");
		first.transform.position = new Vector3(0, first.transform.position.y, 0);
		Game.Do("key Space", "wait 1.5");
		Assert.False(first);
		// The mine absorbs the torpedo, which still counts as launched.
		Assert.Equal(1, Game.Find("MissionGUI").GetComponent<MissionGUIControl>().launchedTorpedasCount);
		Assert.Null(Game.Find("Torpeda(Clone)"));

		Mission(CrossLevelControl.MissionType.classic, 10, 10, s => s.hasIcebergs = true);
		GameObject iceberg = Game.Find("Iceberg(Clone)");
		// The ship is hidden so that only the iceberg at z = -1 stands in the torpedo's way.
		Game.Find("MediumShip(Clone)").SetActive(false);
		iceberg.transform.position = new Vector3(0, iceberg.transform.position.y, -1);
		Game.Do("key Space");
		while (Game.Find("Torpeda(Clone)") != null) Game.Do("wait 0.02");
		// Unlike a mine, the iceberg survives and leaves a small explosion.
		Assert.True(iceberg);
		Assert.Contains(Engine.Objects, g => g.name == "SmallExplosion(Clone)");

		// With no ship or iceberg in its path, the torpedo is still running after 4 s and is gone
		// 1.5 s later without sinking anything.
		Engine.Objects.Where(g => g.name == "Iceberg(Clone)").ToList().ForEach(g => g.SetActive(false));
		Game.Do("wait 1", "key Space", "wait 4");
		Assert.NotNull(Game.Find("Torpeda(Clone)"));
		Game.Do("wait 1.5");
		Assert.Null(Game.Find("Torpeda(Clone)"));
		Assert.Equal(0, Control.shipsDestroyed);
	}

	[Fact]
	public void ThePeriscopeTurnsWithinItsLimits()
	{
		Mission(CrossLevelControl.MissionType.combat);
		Transform stand = Game.Find("Periscope").transform;
		// Turning for 2 s or 3 s hits the stop, so the angle stays at about 195 or 165, 15 degrees
		// either side of 180.
		Game.Do("hold RightArrow 2");
		Assert.InRange(stand.eulerAngles.y, 195, 195.4f);
		Game.Do("hold RotateLeft 3");
		Assert.InRange(stand.eulerAngles.y, 164.6f, 165);
		// Holding the on-screen RotateRight button with the mouse plays the turning sound, and
		// releasing it stops the sound.
		Input.HoldMouse(Camera.main.WorldToScreenPoint(Game.Find("RotateRight").transform.position), true);
		Game.Do("wait 0.1");
		Assert.True(stand.GetComponent<AudioSource>().isPlaying);
		Input.HoldMouse(Input.mousePosition, false);
		Game.Do("wait 0.1");
		Assert.False(stand.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void ShipsEnterWrapAndActByMission()
	{
		Mission(CrossLevelControl.MissionType.sniper, 1, 1);
		Transform ship = Game.Find("MediumShip(Clone)").transform;
		// A sniper target enters 1.7 to 1.9 units from the centre and moves about 0.44 to 0.6
		// units per second.
		Assert.InRange(Math.Abs(ship.position.x), 1.7f, 1.9f);
		float x = ship.position.x;
		Game.Do("wait 1");
		Assert.InRange(Math.Abs(ship.position.x - x), 0.44f, 0.6f);
		Game.Do("wait 8");
		// After 8 more seconds it is still inside ±2, so it wraps instead of leaving.
		Assert.InRange(ship.position.x, -2, 2);

		Mission(CrossLevelControl.MissionType.convoy);
		// The convoy enters from the left, and after 18 s MissionControl marks it as having left.
		Assert.InRange(Game.Find("MediumShip(Clone)").transform.position.x, -1.9f, -1.8f);
		Game.Do("wait 18");
		Assert.True(Control.convoyLeft);

		Mission(CrossLevelControl.MissionType.pirate);
		// Unopposed, the pirate hijacks the civilian ship within 40 s.
		Game.Do("wait 40");
		Assert.True(Control.civilianHijacked);

		// A pirate entering from the right is sunk from the fully turned periscope before it reaches the civilian.
		Mission(CrossLevelControl.MissionType.pirate, set: s => UnityEngine.Random.seed = 2);
		Assert.True(Game.Find("PirateShip(Clone)").transform.position.x > 1.8f);
		Game.Do("hold LeftArrow 1.5", "key Space", "wait 5");
		Assert.Equal(1, Control.shipsDestroyed);
		Assert.False(Control.civilianHit || Control.civilianHijacked);

		Mission(CrossLevelControl.MissionType.protect, 4, 10000);
		int missiles = 0;
		// Counts missiles frame by frame over 25 steps of 0.02 s (0.5 s), because a missile may
		// live only briefly.
		for (int i = 0; i < 25; i++, Game.Do("wait 0.02")) missiles += Engine.Objects.Count(g => g.name == "Missile(Clone)");
		Assert.True(missiles > 0);
	}

	[Fact]
	public void ObstaclesAndSceneryMove()
	{
		Mission(CrossLevelControl.MissionType.combat, 2, 5, s => { s.hasMines = true; s.hasIcebergs = true; s.environment = 1; });
		Transform mine = Game.Find("Mine(Clone)").transform, fog = Game.Find("Fog").transform;
		Transform iceberg = Game.Find("Iceberg(Clone)").transform;
		float fogX = fog.position.x, mineY = mine.position.y;
		Game.Do("wait 1");
		Assert.NotEqual(mineY, mine.position.y);
		// The mine bobs up and down, staying between -1.11 and -0.99.
		Assert.InRange(mine.position.y, -1.11f, -0.99f);
		Assert.NotEqual(fogX, fog.position.x);
		// An iceberg pushed past x = 1 turns back, so its direction becomes -1.
		iceberg.position = new Vector3(1.01f, iceberg.position.y, iceberg.position.z);
		Game.Do("wait 1");
		Assert.Equal(-1, iceberg.GetComponent<IcebergControl>().direction);
		// The polar sea light is 4.1 times the 0.55 day value, and the normal sea light is 3 times
		// 0.55 by day or 0.11 by night. The last argument is the number of decimal places
		// compared.
		Assert.Equal(0.55f * 4.1f, Game.Find("PolarSeaLight").GetComponent<Light>().intensity, 3);

		Mission(CrossLevelControl.MissionType.combat);
		Assert.Equal(0.55f * 3, Game.Find("SeaLight").GetComponent<Light>().intensity, 3);
		Mission(CrossLevelControl.MissionType.combat, 2, 5, s => s.isNight = true);
		Assert.Equal(0.11f * 3, Game.Find("SeaLight").GetComponent<Light>().intensity, 3);
	}

	[Fact]
	public void ThePauseMenuPausesRestartsAndExits()
	{
		Mission(CrossLevelControl.MissionType.combat);
		Game.Do("click PauseButton");
		// Pausing stops time and turns the pause button's sprite into "play".
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("play", Game.Find("PauseButton").GetComponent<SpriteRenderer>().sprite.name);
		// The 0.1 s wait lets the pause menu appear, even with time stopped.
		Game.Do("wait 0.1");
		Assert.Equal("Paused", Game.Text("PauseHeader"));
		Assert.Null(Game.Find("FireButton"));
		Game.Do("key Escape");
		Assert.Equal(1, Time.timeScale);
		// The focus command pauses the game again after Escape resumed it.
		Game.Do("focus");
		Assert.Equal(0, Time.timeScale);
		Game.Do("click ExitButton", "wait 0.1");
		Assert.NotNull(Game.Find("ConfirmMenu(Clone)"));
		// Declining the exit confirmation returns to the pause menu texts.
		Game.Do("click NoButton", "wait 0.1");
		Assert.Null(Game.Find("ConfirmMenu(Clone)"));
		Assert.NotNull(Game.Find("PauseMenuTexts"));
		// Restart reloads the Mission scene and puts the time scale back to 1.
		Game.Do("click RestartButton");
		Assert.Equal("scene: Mission", Game.Output.Last());
		Assert.Equal(1, Time.timeScale);
		Game.Do("key Escape", "click ExitButton", "click YesButton");
		Assert.Equal("scene: MainMenu", Game.Output.Last());
	}

	/// <summary>Picks a map marker, keeps the briefing's settings but one ship, plays it and wins.</summary>
	static void WinCareerMission()
	{
		Game.Do("click GenericWorldMission(Clone) 1", "wait 0.5");
		// Lowering the target to one ship after the briefing lets a single hit win.
		Host.crossLevelControl.GetComponent<CrossLevelControl>().shipsToDestroy = 1;
		Game.Do("click StartMission", "wait 1.5");
		FireAtShip();
		Game.Do("wait 8");
		Assert.Equal("Mission complete", Game.Text("ResultText"));
		// Escape on the result screen returns to the world map.
		Game.Do("key Escape", "wait 1");
	}

	[Fact]
	public void MissionsEndAndTheCareerGoesOn()
	{
		Game.ToMainMenu();
		Game.Do("click CareerButton", "wait 1");
		WinCareerMission();
		// After the first win one mission remains and the first map marker has changed.
		Assert.Equal(1, PlayerPrefs.GetInt("playerMissionsCompleted"));
		Assert.Equal(1, PlayerPrefs.GetInt("MissionsToComplete"));
		Assert.NotEqual('1', PlayerPrefs.GetString("worldMapPositions")[0]);
		Assert.NotNull(Game.Find("WorldMap"));
		WinCareerMission();
		// The second win raises the rank to 2, shows the rank-up and offers three markers.
		Assert.Equal(2, PlayerPrefs.GetInt("playerRank"));
		Assert.NotNull(Game.Find("RankUp(Clone)"));
		Assert.Equal(3, Engine.Objects.Count(g => g.name == "GenericWorldMission(Clone)"));

		Game.ToMainMenu();
		Game.Do("click ClassicGameButton", "wait 1", "click StartClassicGameButton", "wait 1.5");
		FireAtShip();
		while (Game.Find("MissionCompleteMenu") == null) Game.Do("key Space", "wait 1");
		int record = Control.shipsDestroyed;
		Assert.InRange(record, 1, 10);
		// The ships sunk become the classic record.
		Assert.Equal(record, PlayerPrefs.GetInt("ClassicRecords"));
		Game.Do("key Escape", "wait 1");
		Assert.NotNull(Game.Find("ClassicMenu"));
		Game.Do("click BackToMainMenu", "wait 0.5", "click ClassicGameButton", "wait 0.5");
		// The classic menu shows one active ShipFighted mark per ship in the record.
		Assert.Equal(record, Engine.Objects.Count(g => g.name == "ShipFighted" && g.activeInHierarchy));
	}

	[Theory]
	[InlineData("civilianHit"), InlineData("civilianHijacked"), InlineData("convoyLeft"), InlineData("noTorpedo"), InlineData("won")]
	public void TheEndIsDecidedOnce(string condition)
	{
		Mission(CrossLevelControl.MissionType.combat, 2, 5);
		PlayerPrefs.SetInt("MissionsToComplete", 2);
		// Seeds the career progress so the assertions can see whether a result changed it.
		PlayerPrefs.SetString("worldMapInfo", "1111223344550000");
		if (condition == "noTorpedo") Game.Find("MissionGUI").GetComponent<MissionGUIControl>().torpedaAmmount = 0;
		else if (condition == "won") Control.shipsDestroyed = 2;
		else typeof(MissionControl).GetField(condition).SetValue(Control, true);
		// The 0.1 s wait lets the end be decided. The next two lines then set the opposite
		// outcome, so the final result shows the first decision is kept.
		Game.Do("wait 0.1");
		Control.civilianHit = condition == "won";
		Control.shipsDestroyed = condition == "won" ? 2 : 3;
		Game.Do("wait 1");
		AutoType result = Game.Find("ResultText").GetComponent<AutoType>();
		// The result text is still typing after 1 s and has finished 4 s later.
		Assert.True(result.typing);
		Game.Do("wait 4");
		Assert.False(result.typing);
		Assert.Equal(condition == "won" ? "Mission complete" : "Mission failed", Game.Text("ResultText"));
		Assert.Equal(condition == "won" ? 1 : 0, PlayerPrefs.GetInt("playerMissionsCompleted"));
		// Only a win counts a completed mission and lowers MissionsToComplete from 2 to 1.
		Assert.Equal(condition == "won" ? 1 : 2, PlayerPrefs.GetInt("MissionsToComplete"));
	}

	[Theory]
	[InlineData(3, 1, 2, 4, true, "1111023344550000")]
	[InlineData(7, 1, 2, 7, false, "1111023344550000")]
	[InlineData(3, 3, 0, 3, false, "0111223344550000")]
	public void AWonCareerMissionSavesProgress(int rank, int toComplete, int index, int newRank, bool rankUp, string map)
	{
		// One ship in a convoy mission, so setting shipsDestroyed to 1 wins at once.
		Mission(CrossLevelControl.MissionType.convoy, 1, 10000, s => s.missionIndex = index);
		PlayerPrefs.SetInt("playerRank", rank);
		PlayerPrefs.SetInt("MissionsToComplete", toComplete);
		PlayerPrefs.SetString("worldMapInfo", "1111223344550000");
		Control.shipsDestroyed = 1;
		Game.Do("wait 0.1");
		// Rank 3 with one mission left rises to 4 with a rank-up, rank 7 stays 7, and three
		// missions left keep rank 3. The map string gets a 0 at character 4 for index 2 and at
		// character 0 for index 0.
		Assert.Equal(newRank, PlayerPrefs.GetInt("playerRank"));
		Assert.Equal(rankUp, Host.crossLevelControl.GetComponent<CrossLevelControl>().showRankUpMenu);
		Assert.Equal(map, PlayerPrefs.GetString("worldMapInfo"));
	}

	[Theory]
	[InlineData(5, 3, 5), InlineData(2, 3, 3)]
	public void AClassicGameKeepsTheBestRecord(int saved, int destroyed, int record)
	{
		Mission(CrossLevelControl.MissionType.classic, 10, 10);
		PlayerPrefs.SetInt("ClassicRecords", saved);
		Control.shipsDestroyed = destroyed;
		Game.Find("MissionGUI").GetComponent<MissionGUIControl>().torpedaAmmount = 0;
		Game.Do("wait 0.1");
		// The stored record is the larger of the saved and current counts: 5 and 3 keep 5, 2 and 3
		// give 3.
		Assert.Equal(record, PlayerPrefs.GetInt("ClassicRecords"));
		// A classic game does not count as a completed mission.
		Assert.Equal(0, PlayerPrefs.GetInt("playerMissionsCompleted"));
	}

	[Fact]
	public void AboveTwentyTorpedoesOneIconStays()
	{
		Mission(CrossLevelControl.MissionType.protect, 4, 10000);
		Game.Do("key Space", "wait 5", "key Space", "wait 5");
		// Two launches lower 10000 to 9998, and the single icon stays.
		Assert.Equal(9998, Game.Find("MissionGUI").GetComponent<MissionGUIControl>().torpedaAmmount);
		Assert.Equal(1, Icons);
	}
}

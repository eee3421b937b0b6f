/*
 * Runs the mission's rules. Awake takes the settings from CrossLevelControl, sets the return flag
 * for the trip back to the menu and turns on what the settings ask for. Update sends one target
 * ship at a time and decides the end once: won when shipsToDestroy ships are hit, lost when a
 * civilian is hit or hijacked, the convoy leaves, or no torpedo is left. A won career mission
 * saves the progress and frees its map slot; a classic game keeps its record.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionControl : MonoBehaviour {

	public GameObject crossLevelControl;
	public GameObject missionGUI;

	public int torpedaAmmount;
	public int platformHealth = 100;
	public int shipsToDestroy;
	public int shipsDestroyed;

	public bool civilianHit;
	public bool civilianHijacked;
	public bool convoyLeft;

	public GameObject tower;
	public GameObject convoyDestination;
	public GameObject icebergField;
	public GameObject[] environments;
	public GameObject mine;
	public int minesCount = 3;

	public GameObject lightShip;
	public GameObject mediumShip;
	public GameObject heavyShip;
	public GameObject pirateShip;
	public GameObject civilianShip;

	public GameObject missionCompleteMenu;
	public GUIText resultText;

	private CrossLevelControl settings;
	private int shipsSent;
	private bool missionEnded;

	void Awake () {
		settings = crossLevelControl.GetComponent<CrossLevelControl>();
		torpedaAmmount = settings.torpedaAmmount;
		shipsToDestroy = settings.shipsToDestroy;

		// MainMenu.Start opens the classic menu or the world map from these flags.
		bool classic = settings.missionType == CrossLevelControl.MissionType.classic;
		settings.startBackToClassicAnimation = classic;
		settings.startBackToWorldMapAnimation = !classic;

		tower.SetActive(settings.missionType == CrossLevelControl.MissionType.protect);
		convoyDestination.SetActive(settings.missionType == CrossLevelControl.MissionType.convoy);
		icebergField.SetActive(settings.hasIcebergs);
		for (int i = 0; i < environments.Length; i++)
			environments[i].SetActive(i == settings.environment);

		// Mines lie at random x and depth in the torpedoes' path, as the icebergs do.
		if (settings.hasMines) {
			for (int i = 0; i < minesCount; i++)
				Instantiate(mine, new Vector3(Random.Range(-0.8f, 0.8f), mine.transform.position.y, Random.Range(-1.5f, 0.5f)), mine.transform.rotation);
		}

		if (settings.missionType == CrossLevelControl.MissionType.pirate)
			SendShip(civilianShip, civilianShip.transform.position);
	}

	void Update () {
		if (missionEnded)
			return;

		// One target at a time: the next comes once the current one is hit. At x = 2 the ship's
		// first step sends it in from a side.
		if (shipsSent <= shipsDestroyed && shipsSent < shipsToDestroy) {
			GameObject prefab = PickShip();
			SendShip(prefab, new Vector3(2f, prefab.transform.position.y, prefab.transform.position.z));
			shipsSent++;
		}

		if (shipsDestroyed >= shipsToDestroy)
			EndMission(true);
		else if (civilianHit || civilianHijacked || convoyLeft)
			EndMission(false);
		else if (missionGUI.GetComponent<MissionGUIControl>().torpedaAmmount <= 0 && GameObject.Find("Torpeda(Clone)") == null)
			EndMission(false);
	}

	GameObject PickShip () {
		if (settings.missionType == CrossLevelControl.MissionType.pirate)
			return pirateShip;

		List<GameObject> allowed = new List<GameObject>();
		if (settings.allowLight)
			allowed.Add(lightShip);
		if (settings.allowMedium)
			allowed.Add(mediumShip);
		if (settings.allowHeavy)
			allowed.Add(heavyShip);
		return allowed[Random.Range(0, allowed.Count)];
	}

	void SendShip (GameObject prefab, Vector3 position) {
		GameObject ship = Instantiate(prefab, position, prefab.transform.rotation) as GameObject;
		ship.GetComponent<ShipController>().currentMission = (ShipController.MissionType)settings.missionType;
		ship.GetComponent<ShipController>().crossLevelControl = crossLevelControl;
	}

	void EndMission (bool won) {
		missionEnded = true;

		if (settings.missionType == CrossLevelControl.MissionType.classic)
			PlayerPrefs.SetInt("ClassicRecords", Mathf.Max(PlayerPrefs.GetInt("ClassicRecords"), shipsDestroyed));
		else if (won)
			SaveProgress();

		missionCompleteMenu.SetActive(true);
		resultText.text = Syladex.Localization.GetString(won ? "missionResultWon" : "missionResultLost");
	}

	void SaveProgress () {
		PlayerPrefs.SetInt("playerMissionsCompleted", PlayerPrefs.GetInt("playerMissionsCompleted") + 1);
		PlayerPrefs.SetInt("MissionsToComplete", PlayerPrefs.GetInt("MissionsToComplete") - 1);

		// RankUp sets the next MissionsToComplete when it shows.
		int rank = PlayerPrefs.GetInt("playerRank");
		if (PlayerPrefs.GetInt("MissionsToComplete") <= 0 && rank < 7) {
			PlayerPrefs.SetInt("playerRank", rank + 1);
			settings.showRankUpMenu = true;
		}

		// A type digit of 0 frees the slot, so WorldMapControl generates a new mission there.
		char[] worldMapInfo = PlayerPrefs.GetString("worldMapInfo").ToCharArray();
		worldMapInfo[settings.missionIndex * 2] = '0';
		PlayerPrefs.SetString("worldMapInfo", new string(worldMapInfo));
	}
}

/*
 * Runs the main menu scene: one camera raycast per click, matched by collider name, drives every
 * button. ChangeFrame switches screens by playing a hide animation, swapping the active frame and
 * playing a show animation. CrossLevelControl carries data both ways. Its return flags choose the
 * opening frame. The classic button or a map mission's SendMissionData fills in the mission
 * settings before LoadGameScene opens the Mission scene.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour {
	
	public GameObject MenuGround;
	
	public GameObject FrameGround; 	// Фреймы в главном меню
	public GameObject FirstMenu; 	// Первое меню (Играть, Настройки...)
	public GameObject ClassicMenu; 	// Классика
	public GameObject[] ShipsFighted; 	// Классика
	public GameObject Instruction; 	// Инструкция
	
	public GameObject SlideSound;

	public GameObject WorldMap;
	public GameObject MissionBriefing;

	public GameObject ExitMenu; // Меню выхода
	
	public GameObject crossLevelControl;
	
	public GameObject loadingScreen;
	
	private Vector3 FrameZeroPosition = new Vector3(0.25f, 0, -1f); // Позиция для главного меню №1
	private Vector3 FrameChangePosition = new Vector3(-3.85f, 0, -1f); // Позиция для (Классика, Инструкция...)

	public int missionIndex;
	
	void Start () {
		// Every frame is hidden first; then the world map or the classic menu animates in when
		// returning, or the first menu when neither flag is set.
		if (crossLevelControl.GetComponent<CrossLevelControl>().startBackToWorldMapAnimation == true) { // fast menu change
			HideAllMenu();
			StartCoroutine(ChangeFrame( WorldMap));
		}
		if (crossLevelControl.GetComponent<CrossLevelControl>().startBackToClassicAnimation == true) { // fast menu change
			HideAllMenu();
			StartCoroutine(ChangeFrame(ClassicMenu));
		}
		if (crossLevelControl.GetComponent<CrossLevelControl>().startBackToClassicAnimation == false && crossLevelControl.GetComponent<CrossLevelControl>().startBackToWorldMapAnimation == false) {
			HideAllMenu();
			StartCoroutine(ChangeFrame(FirstMenu));
		}
	}
	
	/// <summary>
	/// Puts the career counters back to starting values and deletes the saved world-map keys.
	/// </summary>
	void ClearStats() {
		PlayerPrefs.SetInt("playerRank", 1);
		PlayerPrefs.SetInt("playerEnemyShipsDestroyed", 1);
		PlayerPrefs.SetInt("playerMissionsCompleted", 0);
		PlayerPrefs.SetInt("MissionsToComplete", 2);
		
		PlayerPrefs.DeleteKey("worldMapInfo");
		PlayerPrefs.DeleteKey("worldMapPositions");
		PlayerPrefs.DeleteKey("worldMapMissionDaytime");
		PlayerPrefs.DeleteKey("worldMapMissionObstacles");
	}
	
	void Update () {
		// Polled every frame so a change to soundOn takes effect without reloading.
		if (PlayerPrefs.GetInt("soundOn") == 1) {
			AudioListener.pause = false;
		}
		if (PlayerPrefs.GetInt("soundOn") == 0) {
			AudioListener.pause = true;
		}
		
		// GameObject.Find only sees active objects, so this chain acts on the screen showing. A
		// back button wins first. Next, an open exit dialog closes. Last, on the main menu with no
		// RankUp showing, the exit dialog opens.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if (GameObject.Find("BackToMainMenu")) { 	// Если кнопка "Назад"
				StartCoroutine(ChangeFrame(FirstMenu));
			}
			else if (GameObject.Find("BackToWorldMap")) { 	// Если кнопка "Назад"
				StartCoroutine(ChangeFrame(WorldMap));
			}
			// Если стоят в меню "Выход"
			else if (GameObject.Find("ExitMenu")) {
				FirstMenu.SetActive(true);
				ExitMenu.SetActive(false);
			}
			// Если стоят в главном меню
			else if ((!GameObject.Find("RankUp"))&&(GameObject.Find("MainMenu"))) {
				FirstMenu.SetActive(false);
				ExitMenu.SetActive(true);
			}
		}
		
		Control();
		
		if (Input.GetKeyDown(KeyCode.Keypad1)) {
			StartCoroutine(ChangeFrame(FirstMenu));
		}
		if (Input.GetKeyDown(KeyCode.Keypad2)) {
			StartCoroutine(ChangeFrame(ClassicMenu));
		}
		if (Input.GetKeyDown(KeyCode.Keypad3)) {
			StartCoroutine(ChangeFrame(Instruction));
		}
	}
	
	void Control () {
		if (Input.GetMouseButtonDown(0)) {
			
			// Needs a Camera on this object and colliders on the buttons. Each name below is
			// distinct, so one click triggers at most one action.
			Ray ray = GetComponent<Camera>().ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit)) {
				
				if (hit.collider.gameObject.name == "ClassicGameButton") {
					StartCoroutine(ChangeFrame(ClassicMenu));
					ShowClassicRecord();
				}
				
				if (hit.collider.gameObject.name == "InstructionButton") {
					StartCoroutine(ChangeFrame(Instruction));
				}
				
				if (hit.collider.gameObject.name == "BackToMainMenu") { // Кнопка "Назад"
					StartCoroutine(ChangeFrame(FirstMenu));
				}
				
				if (hit.collider.gameObject.name == "BackToWorldMap") { // Кнопка "Назад"
					StartCoroutine(ChangeFrame(WorldMap));
				}
				
				if (hit.collider.gameObject.name == "StartClassicGameButton") { // Запускает миссию
					// Classic uses fixed settings: 10 medium ships, 10 torpedoes, daytime and no
					// obstacles. It leaves environment and missionDescription as they were.
					crossLevelControl.GetComponent<CrossLevelControl>().missionType = CrossLevelControl.MissionType.classic;
					crossLevelControl.GetComponent<CrossLevelControl>().shipsToDestroy = 10;
					crossLevelControl.GetComponent<CrossLevelControl>().torpedaAmmount = 10;
					crossLevelControl.GetComponent<CrossLevelControl>().allowLight = false;
					crossLevelControl.GetComponent<CrossLevelControl>().allowMedium = true;
					crossLevelControl.GetComponent<CrossLevelControl>().allowHeavy = false;
					crossLevelControl.GetComponent<CrossLevelControl>().isNight = false;
					crossLevelControl.GetComponent<CrossLevelControl>().hasMines = false;
					crossLevelControl.GetComponent<CrossLevelControl>().hasIcebergs = false;
					
					FrameGround.SetActive(false);
					loadingScreen.SetActive(true);
					StartCoroutine(LoadGameScene());
				}
				
				if (hit.collider.gameObject.name == "CareerButton") { // Карьера
					StartCoroutine(ChangeFrame(WorldMap));
				}
				
				if (hit.collider.gameObject.name == "GenericWorldMission(Clone)") { // Покажет брифинг миссии на карте
					// The settings must reach CrossLevelControl here, before the briefing shows,
					// because StartMission only loads the scene with whatever was last sent.
					hit.collider.gameObject.GetComponent<GenericMissionControl>().SendMissionData();
					MissionBriefing.guiText.text = crossLevelControl.GetComponent<CrossLevelControl>().missionDescription;
					
					StartCoroutine (ChangeFrame(MissionBriefing));
				}
				
				if (hit.collider.gameObject.name == "StartMission") { // Запускает миссию
					FrameGround.SetActive(false);
					loadingScreen.SetActive(true);
					StartCoroutine(LoadGameScene());
				}
				
				
				
				if (hit.collider.gameObject.name == "ExitMenuYes") { // Выход
					Application.Quit();
				}
				
				if (hit.collider.gameObject.name == "ExitMenuNo") { // На главный экран
					FirstMenu.SetActive(true);
					ExitMenu.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Requires an active CrosspromoH object with the named child. After 1 s, interstitial id 0 is
	/// requested, and 0.2 s later the Mission scene loads.
	/// </summary>
	IEnumerator LoadGameScene() {
		
		AdMobWrapper.AdMobBanner _banner = FindObjectOfType<AdMobWrapper.AdMobBanner>();
		
		if (_banner != null) {
			_banner.gameObject.SetActive(false);
		}
		
		GameObject.Find("CrosspromoH").transform.FindChild("SyladexCoin").gameObject.SetActive(false);
		
		yield return new WaitForSeconds (1f);
		AdMobWrapper.AdMobInterstitial.ShowById(0);
		yield return new WaitForSeconds (0.2f);
		Application.LoadLevel("Mission");
	}
	
	
	void HideAllMenu() { // Скрывает все подменю
		FirstMenu.SetActive(false);
		ClassicMenu.SetActive(false);
		Instruction.SetActive(false);
		WorldMap.SetActive(false);
		MissionBriefing.SetActive(false);
		ExitMenu.SetActive(false);
	}
	
	void ShowClassicRecord() { // Показывает сетку рекордов
		// ClassicRecords (0 when unset) activates that many leading ShipsFighted entries, so it
		// must not exceed the array length.
		int count = PlayerPrefs.GetInt("ClassicRecords");
		for (int i = 0; i < count; i++) {
			ShipsFighted[i].SetActive(true);
		}
	}


	/// <summary>
	/// Hiding waits 0.35 s, so the old frame stays visible while HideFrame plays; with overlapping
	/// calls, the last one to finish decides the frame.
	/// </summary>
	IEnumerator ChangeFrame(GameObject CurrentFrame) { // Появление нового фрейма
		
		SlideSound.audio.Play();
		FrameGround.GetComponent<Animator>().Play("HideFrame");
		
		yield return new WaitForSeconds (0.35f);
		HideAllMenu();
		CurrentFrame.SetActive(true);
		FrameGround.GetComponent<Animator>().Play("ShowFrame");
	}
}

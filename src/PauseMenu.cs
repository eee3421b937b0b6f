/*
 * Runs the in-mission pause menu and its exit confirmation. Update handles all input by raycasting
 * mouse clicks against colliders and acting on their names. PauseControl switches Time.timeScale
 * between 0 and 1 and swaps the pause button sprite and menu objects to match; regaining app focus
 * also calls it. Exit spawns a confirmation prefab and sets levelToLoad. While levelToLoad holds a
 * name, Yes hides the HUD and loads that level, and No clears the name and restores the pause
 * menu. Whenever the mission complete menu is found, the pause state is forced off.
 */
using UnityEngine;
using System.Collections;
using AdMobWrapper;

public class PauseMenu : MonoBehaviour {

	public GameObject confirmMenu;
	public GameObject confirmMenuSprites;
	public GameObject gameMenu;
	public GameObject pauseMenu;
	public GameObject pauseMenuSprites;
	public Sprite pauseSprite;
	public Sprite playSprite;
	public GameObject pauseButton;
	public GameObject pauseButtonCollider;
	
	public GameObject header;
	public GUIText headerText;
	
	public GameObject restartButton;
	public GUIText restartButtonText;
	
	public GameObject exitButton;
	public GUIText exitButtonText;
	
	public AudioSource buttonSound;
	
	public GameObject loadingImage;
	
	/// <summary>
	/// Sentinel meaning no exit is pending; any other value turns on the Yes/No handling in Update.
	/// </summary>
	private string levelToLoad = "noLevelName";
	
	public GameObject MissionCompleteMenu;

	// Use this for initialization
	private void Start () {
	
		// Button captions are looked up by key in the localization table.
		headerText.text = Syladex.Localization.GetString("pauseMenuTitle");
		restartButtonText.text = Syladex.Localization.GetString("pauseMenuRestartButton");
		exitButtonText.text = Syladex.Localization.GetString("pauseMenuExitButton");
		
	
	}
	
	private void FixedUpdate () {
	
	
	}
	
	private void OnApplicationFocus(bool focusStatus){
	
		// Runs only when focus comes back while the game is running and the completion menu is
		// hidden, so the player returns to the pause menu.
		if (focusStatus == true && Time.timeScale != 0 && !MissionCompleteMenu.activeSelf)
			PauseControl();
	
	}
	
	private void PauseControl () {
				
		// The click sound plays on every toggle, including ones triggered by focus.
		buttonSound.Play();
			
		// Any non-zero time scale counts as running, so this branch pauses; a scale of exactly 0
		// resumes at 1.
		if (Time.timeScale != 0)
		{
				Time.timeScale = 0;
				pauseButton.GetComponent <SpriteRenderer>().sprite = playSprite;
				gameMenu.SetActive (false);
				pauseMenu.SetActive (true);
				pauseMenuSprites.SetActive (true);
				

		}
		else
		{
				Time.timeScale = 1;
				pauseButton.GetComponent <SpriteRenderer>().sprite = pauseSprite;
		
				pauseMenu.SetActive (false);	
				pauseMenuSprites.SetActive (false);
				gameMenu.SetActive (true);		
		}
	
	}
	
	private void Update () {
		
		// Checked every frame: while an active object named MissionCompleteMenu exists, the game
		// is kept unpaused and the pause menu hidden.
		if (GameObject.Find("MissionCompleteMenu"))
		{
				Time.timeScale = 1;
				pauseButton.GetComponent <SpriteRenderer>().sprite = pauseSprite;		
				pauseMenu.SetActive (false);	
				pauseMenuSprites.SetActive (false);	
		}
		// Escape toggles pause unless a confirmation clone is open or the completion menu is
		// showing; when the completion menu is showing, Escape loads MainMenu instead.
		if (Input.GetKeyDown (KeyCode.Escape) && !GameObject.Find("ConfirmMenu(Clone)") && !MissionCompleteMenu.activeSelf)
			PauseControl ();
			
		if (Input.GetKeyDown (KeyCode.Escape) && MissionCompleteMenu.activeSelf)
			Application.LoadLevel ("MainMenu");
		if (Input.GetMouseButtonDown (0)) {
	
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
		
				// Each action is chosen by the exact name of the object that was hit.
				if (Physics.Raycast (ray, out hit)) {			
						if (hit.collider.gameObject.name == "PauseButton") 
							PauseControl ();			
						if (hit.collider.gameObject.name == "RestartButton") {
								buttonSound.Play();
								pauseButton.SetActive (false);
								pauseMenu.SetActive(false);
								pauseMenuSprites.SetActive(false);
								// Time scale is reset before loading because it carries across
								// scene loads, and the reloaded mission would otherwise start
								// frozen.
								Time.timeScale = 1;
								Application.LoadLevel("Mission");
						}
						if (hit.collider.gameObject.name == "ExitButton"){
								buttonSound.Play();
							
								pauseButton.SetActive (false);
								pauseMenu.SetActive(false);
								pauseMenuSprites.SetActive(false);			
								// Only one confirmation clone is created, even if Exit is clicked
								// again.
								if (!GameObject.Find("ConfirmMenu(Clone)")) 
									Instantiate(confirmMenu, confirmMenu.transform.position, confirmMenu.transform.rotation); 
								levelToLoad = "MainMenu";
						}
							
						// This block runs on any click once levelToLoad is set, including the same
						// click that pressed Exit, which is what turns the confirmation sprites
						// on.
						if (levelToLoad != "noLevelName")
						{
							confirmMenuSprites.SetActive(true);
							
							if (hit.collider.gameObject.name == "YesButton") {
							
								buttonSound.Play();
								Time.timeScale = 1;
								
								pauseButton.SetActive (false);
								pauseMenu.SetActive(false);
								pauseMenuSprites.SetActive(false);
								confirmMenuSprites.SetActive(false);
								
								Destroy(GameObject.Find("ConfirmMenu(Clone)"));
								
								GameObject.Find("MissionGUI").SetActive(false);
								GameObject.Find("GUI_Ships_to_destroy").SetActive(false);
								// GameObject.Find returns only active objects, and the health HUD
								// is activated only once a Tower exists, so this lookup can fail;
								// the catch absorbs that.
								try
								{
									GameObject.Find("GUI_platform_health").SetActive(false);
								}
								catch
								{
									print("platform health not active");
								}								
								loadingImage.SetActive(true);
								
								Application.LoadLevel(levelToLoad);
							
							}
							if (hit.collider.gameObject.name == "NoButton") {
							
								buttonSound.Play();
								levelToLoad = "noLevelName";
								
								confirmMenuSprites.SetActive(false);
								Destroy(GameObject.Find("ConfirmMenu(Clone)"));
								
								pauseButton.SetActive(true);
								pauseMenu.SetActive(true);
								pauseMenuSprites.SetActive(true);		
							}
						}
				}
		}
	}
	
	/// <summary>
	/// Shows the loading image, waits 1 second, shows an interstitial ad, waits 0.2 seconds, then
	/// loads the scene. WaitForSeconds uses scaled time, so the waits do not pass while the game is
	/// paused.
	/// </summary>
	private IEnumerator LoadScene (string sceneName) {
		
		loadingImage.SetActive(true);
		
		yield return new WaitForSeconds(1.0f);
		
		AdMobInterstitial.ShowById(0);
		
		yield return new WaitForSeconds(0.2f);
		
		Application.LoadLevel(sceneName);
}
}

/*
 * Runs the splash screen. It shows the Russian or English preview by system language, fills in
 * missing saved settings, applies the sound setting and clears the CrossLevelControl return flags.
 * MainMenu loads 3.5 seconds later.
 */
using UnityEngine;
using System.Collections;

public class ImagePreview : MonoBehaviour {
	
	public GameObject crossLevelControl;
	public Sprite enPreview;
	public Sprite ruPreview;
	private TextAsset languageFile;
	

	
	/// <summary>
	/// Returns the SystemLanguage enum name, for example "Russian" or "English".
	/// </summary>
	public string DetectLanguage()
	{
		return Application.systemLanguage.ToString();
	}
	// Use this for initialization
	void Start () {
		
		languageFile = (TextAsset)Resources.Load ("Localization/"+DetectLanguage()+".xml");
			
		if(DetectLanguage() == "Russian")
			gameObject.GetComponent<SpriteRenderer>().sprite = ruPreview;
		
		
		
		if(DetectLanguage() != "Russian")
			gameObject.GetComponent<SpriteRenderer>().sprite = enPreview;
		
		
		
		// Only missing keys are written, so existing progress survives each launch;
		// MissionsToComplete starts at 2.
		if (PlayerPrefs.HasKey("soundOn") == false) {
			PlayerPrefs.SetInt("soundOn", 1);
		};
		if (PlayerPrefs.HasKey("playerRank") == false) {
			PlayerPrefs.SetInt("playerRank", 1);
		};
		if (PlayerPrefs.HasKey("playerEnemyShipsDestroyed") == false) {
			PlayerPrefs.SetInt("playerEnemyShipsDestroyed", 0);
		};
		if (PlayerPrefs.HasKey("playerMissionsCompleted") == false) {
			PlayerPrefs.SetInt("playerMissionsCompleted", 0);
		};
		if (PlayerPrefs.HasKey("MissionsToComplete") == false) {
			PlayerPrefs.SetInt("MissionsToComplete", 2);
		};
		
		
		
		if (PlayerPrefs.GetInt("soundOn") == 1) {
			AudioListener.pause = false;
		}
		if (PlayerPrefs.GetInt("soundOn") == 0) {
			AudioListener.pause = true;
		}
		// With both flags cleared, MainMenu.Start opens the first menu rather than a return frame.
		crossLevelControl.GetComponent<CrossLevelControl>().startBackToClassicAnimation = false;
		crossLevelControl.GetComponent<CrossLevelControl>().startBackToWorldMapAnimation = false;
		StartCoroutine (showPreview());
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	IEnumerator showPreview () {
		yield return new WaitForSeconds (3.5f);
		Application.LoadLevel("MainMenu");
	}
}

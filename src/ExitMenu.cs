/*
 * Sets up the exit dialog by picking the Russian or the other exit sprite according to the system
 * language and filling in localized labels. On each click it raycasts from the main camera and
 * opens a store page when an object named DownloadThisGame or OtherFreeGames is hit.
 */
using UnityEngine;

public class ExitMenu : MonoBehaviour {

	public GUIText header;
	public GUIText yes;
	public GUIText no;
	public Sprite rusExit;
	public Sprite enExit;
	public GameObject gameObjectExitSprite;
	TextAsset languageFile;
	
	public string DetectLanguage()
	{
		return Application.systemLanguage.ToString();
	}
	
	void Start () 
	{
		languageFile = (TextAsset)Resources.Load("Localization/" + DetectLanguage() + ".xml");

		// The two checks are complementary, so exactly one sprite is assigned; every language
		// except Russian gets the other sprite.
		if (DetectLanguage () == "Russian") 
		{
			gameObjectExitSprite.GetComponent<SpriteRenderer>().sprite = rusExit;
		}

		if (DetectLanguage () != "Russian") 
		{
			gameObjectExitSprite.GetComponent<SpriteRenderer>().sprite = enExit;
		}

		header.text = Syladex.Localization.GetString ("ExitMenuTitle");
		yes.text = Syladex.Localization.GetString ("ExitMenuYes");
		no.text = Syladex.Localization.GetString ("ExitMenuNo");

	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit))
			{
				if(hit.collider.gameObject.name == "DownloadThisGame")
				{
					Application.OpenURL("market://details?id=com.example.game");
				}
				
				if(hit.collider.gameObject.name == "OtherFreeGames")
				{
					Application.OpenURL("market://search?q=pub:ExampleStudio");
				}
				
			}
		}
	}
}

/*
 * Shows the rank-up screen. Start hides the world map missions, back button and player info, then
 * sets the sprite, title and description for the stored playerRank; values 2 through 7 are
 * handled, and any other value leaves them as they are. ShowText word-wraps the description into
 * rankDescription. Clicking the OK button restores the hidden objects and destroys this screen.
 * Start also saves a MissionsToComplete value derived from the rank.
 */
using UnityEngine;

public class RankUp : MonoBehaviour {

	private GameObject gratsText;	

	public GameObject currentRankSprite;	
	public GameObject rankName;
	public GameObject rankDescription;
	private GameObject[] worldMapMission;
	
	private GameObject backButton;
	private string tempString;
	
	/// <summary>
	/// Wrapping state for ShowText: characters on the current line, the tempString length just
	/// after the last space, and the characters typed since that space.
	/// </summary>
	private int count = 0;
	
	private int lineLength = 0;
	private int whitespacePosition;
	private int wordLength = 0;
	
	private GameObject playerInfo;
	
	public Sprite cptLow;
	public Sprite cptMid;
	public Sprite cptHigh;
	
	public Sprite admrlLow;
	public Sprite admrlMid;
	public Sprite admrlHigh;
	public Sprite admrlTop;

	// Use this for initialization
	private void Start () {
		
		// Missions needed are |rank * 10 / 3| with integer division, so rank 4 gives 40 / 3 = 13.
		PlayerPrefs.SetInt ("MissionsToComplete", Mathf.Abs(PlayerPrefs.GetInt("playerRank") * 10 / 3));
		// The missions are collected before hiding because FindGameObjectsWithTag returns only
		// active objects; Update reactivates this same array.
		worldMapMission = GameObject.FindGameObjectsWithTag("GenericWorldMission");	
		
		foreach (GameObject mission in worldMapMission)
			mission.SetActive(false);
		
		int storedPlayerRank = PlayerPrefs.GetInt("playerRank");
		// These are found by name while still active, since Find would miss them after
		// SetActive(false).
		backButton = GameObject.Find ("BackToMainMenu");
		playerInfo = GameObject.Find ("playerInfo");
		gratsText = GameObject.Find ("gratsText");
		backButton.SetActive (false);
		playerInfo.SetActive (false);
		
		gratsText.GetComponent <GUIText>().text = Syladex.Localization.GetString("rnkUpText");
		
		if (storedPlayerRank == 2)
		{
			currentRankSprite.GetComponent <SpriteRenderer>().sprite = cptMid;
			rankName.GetComponent <GUIText>().text = Syladex.Localization.GetString("cptMid");
			ShowText(Syladex.Localization.GetString("cptMidDescription"));
		}
		if (storedPlayerRank == 3)
		{
			currentRankSprite.GetComponent <SpriteRenderer>().sprite = cptHigh;
			rankName.GetComponent <GUIText>().text = Syladex.Localization.GetString("cptHigh");
			ShowText(Syladex.Localization.GetString("cptHighDescription"));

		}
		if (storedPlayerRank == 4)
		{
			currentRankSprite.GetComponent <SpriteRenderer>().sprite = admrlLow;
			rankName.GetComponent <GUIText>().text = Syladex.Localization.GetString("admrlLow");
			ShowText(Syladex.Localization.GetString("admrlLowDescription"));

		}
		if (storedPlayerRank == 5)
		{
			currentRankSprite.GetComponent <SpriteRenderer>().sprite = admrlMid;
			rankName.GetComponent <GUIText>().text = Syladex.Localization.GetString("admrlMid");
			ShowText(Syladex.Localization.GetString("admrlMidDescription"));

		}
		if (storedPlayerRank == 6)
		{
			currentRankSprite.GetComponent <SpriteRenderer>().sprite = admrlHigh;
			rankName.GetComponent <GUIText>().text = Syladex.Localization.GetString("admrlHigh");
			ShowText(Syladex.Localization.GetString("admrlHighDescription"));

		}
		if (storedPlayerRank == 7)
		{
			currentRankSprite.GetComponent <SpriteRenderer>().sprite = admrlTop;
			rankName.GetComponent <GUIText>().text = Syladex.Localization.GetString("admrlTop");
			ShowText(Syladex.Localization.GetString("admrlTopDescription"));

		}
	}
	
	/// <summary>
	/// Wraps text at 35 characters per line and breaks after every period. tempString is a field
	/// that is appended to, so each call adds to the output of earlier calls.
	/// </summary>
	private void ShowText(string description){
	
		foreach (char c in description) 
		{
			tempString += c;
			count++;
			lineLength++;
			wordLength++;
			
			// Records the break point just after a space or tab, but not after a newline, and
			// restarts the word count.
			if (char.IsWhiteSpace(c) && !c.Equals('\n'))
			{
				whitespacePosition = tempString.Length;
				wordLength = 0;				
			}
			
			if (c.Equals('\n'))
				lineLength = 0;
			
			// A period always ends the line, so "Done. Next" becomes "Done.\n Next".
			if (c.Equals('.')){ 
				tempString += '\n';
				lineLength = 0;
			}
			
			// At 35 characters, if the last character is not a space and the current word is
			// shorter than the line, a newline is inserted after the last space and the line
			// restarts holding that word. Otherwise the line is cut where it is. Example: with 5
			// letters since the last space, the break goes after that space and lineLength becomes
			// 5.
			if (lineLength == 35) 
			{				
				if (whitespacePosition != tempString.Length && wordLength < lineLength){
					
					tempString = tempString.Insert(whitespacePosition, "\n");
					lineLength = wordLength;
		
				}
				
				else{
					
					tempString += "\n";
					lineLength = 0;
				}		
			}
			
			if (tempString.Length == count)
				count = 0;
			
		}
			rankDescription.GetComponent <GUIText>().text = tempString;	
	
	}
	
	// Update is called once per frame
	private void Update () {		
		if (Input.GetMouseButtonDown (0)) 
		{	
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
		
			// Only a hit on the collider named OkRankUpButton closes the screen.
			if (Physics.Raycast (ray, out hit)) 
				if (hit.collider.gameObject.name == "OkRankUpButton")
				{	
					playerInfo.SetActive (true);
					foreach (GameObject mission in worldMapMission)
						mission.SetActive(true);
					backButton.SetActive (true);
					// The hidden objects are reactivated before this screen destroys itself.
					Destroy (gameObject);
				}
		}
	}
}

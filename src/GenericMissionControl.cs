/*
 * Drives one mission marker on the career map. At Start it writes the mission type's name,
 * word-wrapped, into a linked GUIText label. Every physics step it moves that label to follow the
 * marker. When MainMenu hits this marker, SendMissionData works out the target count, torpedo
 * count and allowed ship classes from missionType and rank, builds the briefing text, and copies
 * all of it onto the CrossLevelControl component for the mission scene. The marker's map height
 * decides the environment value and whether icebergs can appear.
 */
using UnityEngine;

public class GenericMissionControl : MonoBehaviour {

	public GameObject crossLevelControl;
	
	public enum MissionType{combat, sniper, convoy, protect, pirate};
	public MissionType missionType;
	
	public int shipsToDestroy = 1;
	public bool allowLight = false;
	public bool allowMedium = true;
	public bool allowHeavy = false;
	
	public int torpedaAmmount = 1;
	public bool isNight = false;
	public bool hasMines = false;
	public bool hasIcebergs = false;
	
	public GameObject missionNameText;
	
	public string description;
	public int missionIndex;
	
	/// <summary>
	/// The combat formula and the ship-class unlocks read this field; convoy, protect and pirate
	/// read the saved "playerRank" preference instead.
	/// </summary>
	public int playerRank = 1;
	
	/// <summary>
	/// These hold FormatMissionName's running word-wrap state between loop iterations.
	/// </summary>
	private string tempString;
	private int count;
	private int lineLength;
	private int whitespacePosition;
	private int wordLength;
	
	void Start() {
		ShowMissionName();
	}
	
	void Update() {
	}
	
	void FixedUpdate () {
		
		Vector3 thisNamePosition = gameObject.transform.position;
		thisNamePosition.x += 0.1f;
		thisNamePosition.y += 0.0098f;
		// GUIText is placed in viewport coordinates (0 to 1), so the offset world point is
		// converted that way; the label sits 0.1 units to the right of the marker and slightly
		// above it.
		missionNameText.transform.position = Camera.main.WorldToViewportPoint(thisNamePosition);
	}
	
	public void SendMissionData() {
		
		crossLevelControl.GetComponent<CrossLevelControl>().missionIndex = missionIndex;
		
		// Each call rebuilds description from the title onward, so repeated taps never append to
		// an older briefing.
		description = Syladex.Localization.GetString("briefingGameFrameTitle") + "\n\n" + Syladex.Localization.GetString("briefingGameFrameMissionType") + " ";
		
		/* MISSIONS */
		
		/* COMBAT MISSION */
		if (missionType == MissionType.combat) {
			crossLevelControl.GetComponent<CrossLevelControl>().missionType = CrossLevelControl.MissionType.combat;
			// Both use integer division. With playerRank 5, shipsToDestroy = 10 + 5/2 = 12 and
			// torpedaAmmount = 12 + 6/2 = 15. Any rank of 1 or more leaves at least one spare
			// torpedo.
			shipsToDestroy = 10 + Mathf.Abs(playerRank / 2);
			torpedaAmmount = shipsToDestroy + Mathf.Abs((playerRank + 1) / 2);
			
			description += Syladex.Localization.GetString("briefingGameFrameCombatMissionName") + "\n\n";
			description += Syladex.Localization.GetString("briefingGameFrameCombatMissionDescription") + "\n";
			description += Syladex.Localization.GetString("briefingGameFrameShipsToDestroy") + shipsToDestroy + "\n";
			description += Syladex.Localization.GetString("briefingGameFrameTorpedaAmmount") + torpedaAmmount + "\n\n";
		}
		
		/* SNIPER MISSION */
		if (missionType == MissionType.sniper) {
			crossLevelControl.GetComponent<CrossLevelControl>().missionType = CrossLevelControl.MissionType.sniper;
			// Sniper ignores rank: one target and exactly one torpedo.
			shipsToDestroy = 1;
			torpedaAmmount = 1;
			
			description += Syladex.Localization.GetString("briefingGameFrameSniperMissionName") + "\n\n";
			description += Syladex.Localization.GetString("briefingGameFrameSniperMissionDescription") + "\n";
			description += Syladex.Localization.GetString("briefingGameFrameShipsToDestroy") + shipsToDestroy + "\n";
			description += Syladex.Localization.GetString("briefingGameFrameTorpedaAmmount") + torpedaAmmount + "\n\n";
		}
		
		/* CONVOY MISSION */
		if (missionType == MissionType.convoy) {
			crossLevelControl.GetComponent<CrossLevelControl>().missionType = CrossLevelControl.MissionType.convoy;
			// The target count steps with the saved rank: 1–2 gives 1, 3–4 gives 2, 5–6 gives 3
			// and 7 gives 4. A missing key reads as 0 and falls in the first band. A rank above 7
			// matches no band and keeps the current shipsToDestroy.
			if (PlayerPrefs.GetInt("playerRank") <= 2) {
				shipsToDestroy = 1;
			}
			if ((PlayerPrefs.GetInt("playerRank") > 2) &&
				(PlayerPrefs.GetInt("playerRank") <= 4)){
					shipsToDestroy = 2;	
			}
			if ((PlayerPrefs.GetInt("playerRank") > 4) &&
				(PlayerPrefs.GetInt("playerRank") <= 6)){
					shipsToDestroy = 3;	
			}
			if (PlayerPrefs.GetInt("playerRank") == 7) {
				shipsToDestroy = 4;
			}
			// The briefing prints the TorpedaAmmountInfinite string rather than this count.
			torpedaAmmount = 10000;
			
			description += Syladex.Localization.GetString("briefingGameFrameConvoyMissionName") + "\n\n";
			description += Syladex.Localization.GetString("briefingGameFrameConvoyMissionDescription") + "\n";
			description += Syladex.Localization.GetString("briefingGameFrameShipsToDestroy") + shipsToDestroy + "\n";
			description += Syladex.Localization.GetString("briefingGameFrameTorpedaAmmountInfinite") + "\n\n";
		}
		
		/* PROTECT MISSION */
		if (missionType == MissionType.protect) {
			crossLevelControl.GetComponent<CrossLevelControl>().missionType = CrossLevelControl.MissionType.protect;
			// Only ranks 4 to 7 set the count, which equals the rank; any other saved rank keeps
			// the current shipsToDestroy.
			if (PlayerPrefs.GetInt("playerRank") == 4) {
				shipsToDestroy = 4;
			}
			if (PlayerPrefs.GetInt("playerRank") == 5) {
				shipsToDestroy = 5;
			}
			if (PlayerPrefs.GetInt("playerRank") == 6) {
				shipsToDestroy = 6;
			}
			if (PlayerPrefs.GetInt("playerRank") == 7) {
				shipsToDestroy = 7;
			}
			torpedaAmmount = 10000;
			
			description += Syladex.Localization.GetString("briefingGameFrameProtectMissionName") + "\n\n";
			description += Syladex.Localization.GetString("briefingGameFrameProtectMissionDescription") + "\n";
			description += Syladex.Localization.GetString("briefingGameFrameShipsToDestroy") + shipsToDestroy + "\n";
			description += Syladex.Localization.GetString("briefingGameFrameTorpedaAmmountInfinite") + "\n\n";
		}
		
		/* PIRATE MISSION */
		if (missionType == MissionType.pirate) {
			crossLevelControl.GetComponent<CrossLevelControl>().missionType = CrossLevelControl.MissionType.pirate;
			// Ranks 5 to 7 give rank minus one targets (5 → 4, 7 → 6); other ranks keep the
			// current value.
			if (PlayerPrefs.GetInt("playerRank") == 5) {
				shipsToDestroy = 4;
			}
			if (PlayerPrefs.GetInt("playerRank") == 6) {
				shipsToDestroy = 5;
			}
			if (PlayerPrefs.GetInt("playerRank") == 7) {
				shipsToDestroy = 6;
			}
			torpedaAmmount = 10000;
			
			description += Syladex.Localization.GetString("briefingGameFramePirateMissionName") + "\n\n";
			description += Syladex.Localization.GetString("briefingGameFramePirateMissionDescription") + "\n";
			description += Syladex.Localization.GetString("briefingGameFrameShipsToDestroy") + shipsToDestroy + "\n";
			description += Syladex.Localization.GetString("briefingGameFrameTorpedaAmmountInfinite") + "\n\n";
		}
		
		/* PLAYER RANK */
		if (playerRank > 2) {
			allowLight = true;
		}
		if (playerRank > 5) {
			allowHeavy = true;
		}
		
		/* TIME OF DAY */
		if (isNight == true) {
			description += Syladex.Localization.GetString("briefingGameFrameNight") + "\n";
		}
		if (isNight == false) {
			description += Syladex.Localization.GetString("briefingGameFrameDay") + "\n";
		}
		
		/* OBSTACLES */
		if (hasMines == true) {
			description += Syladex.Localization.GetString("briefingGameFrameIsMines") + "\n";
		}
		
		// The marker's world y picks the environment. At or above 0.6, or at or below -0.55, gives
		// environment 1, and there hasIcebergs decides both the briefing line and the flag. For
		// example, y = 0.7 with hasIcebergs true gives environment 1 with icebergs.
		if ((transform.position.y >= 0.6f) ||
			(transform.position.y <= -0.55f)) {
			crossLevelControl.GetComponent<CrossLevelControl>().environment = 1;
			crossLevelControl.GetComponent<CrossLevelControl>().hasIcebergs = false;
			if (hasIcebergs == true) {
				description += Syladex.Localization.GetString("briefingGameFrameIsIcebergs") + "\n";
				crossLevelControl.GetComponent<CrossLevelControl>().hasIcebergs = true;
			}
		}
		
		// The band strictly between -0.55 and 0.6 is environment 0 and always clears icebergs, so
		// no iceberg line is shown there.
		if ((transform.position.y > -0.55f) &&
			(transform.position.y < 0.6f)) {
			crossLevelControl.GetComponent<CrossLevelControl>().environment = 0;
			crossLevelControl.GetComponent<CrossLevelControl>().hasIcebergs = false;
		}
		
		//Send data to CrossLevelControl
		
		crossLevelControl.GetComponent<CrossLevelControl>().shipsToDestroy = shipsToDestroy;
		// Values are copied after every branch has run, so the rank unlocks and environment above
		// are included; StartMission later loads the scene without recomputing them.
		crossLevelControl.GetComponent<CrossLevelControl>().torpedaAmmount = torpedaAmmount;
		crossLevelControl.GetComponent<CrossLevelControl>().allowLight = allowLight;
		crossLevelControl.GetComponent<CrossLevelControl>().allowMedium = allowMedium;
		crossLevelControl.GetComponent<CrossLevelControl>().allowHeavy = allowHeavy;
		crossLevelControl.GetComponent<CrossLevelControl>().isNight = isNight;
		crossLevelControl.GetComponent<CrossLevelControl>().hasMines = hasMines;
		crossLevelControl.GetComponent<CrossLevelControl>().missionDescription = description;
	}
	
	/// <summary>
	/// Chooses the name key from missionType and hands the text to FormatMissionName, which writes
	/// the label.
	/// </summary>
	void ShowMissionName() {
		if (missionType == MissionType.combat) {
			FormatMissionName(Syladex.Localization.GetString("briefingGameFrameCombatMissionName"));
		}
		if (missionType == MissionType.sniper) {
			FormatMissionName(Syladex.Localization.GetString("briefingGameFrameSniperMissionName"));
		}
		if (missionType == MissionType.convoy) {
			FormatMissionName(Syladex.Localization.GetString("briefingGameFrameConvoyMissionName"));
		}
		if (missionType == MissionType.protect) {
			FormatMissionName(Syladex.Localization.GetString("briefingGameFrameProtectMissionName"));
		}
		if (missionType == MissionType.pirate) {
			FormatMissionName(Syladex.Localization.GetString("briefingGameFramePirateMissionName"));
		}
	}
	
	/// <summary>
	/// Greedy word wrap at 17 characters. lineLength counts the current line, wordLength counts the
	/// current word, and whitespacePosition holds the index just after the last space. A newline in
	/// the input restarts the line count.
	/// </summary>
	void FormatMissionName(string missionName) {
		char symbol;
		for (int i=0; i<missionName.Length; i++) {
			symbol = missionName[i];
			tempString += symbol;
			count += 1;
			lineLength += 1;
			wordLength += 1;
			if (char.IsWhiteSpace(symbol) && !symbol.Equals('\n')) {
				whitespacePosition = tempString.Length;
				wordLength = 0;
			}
			if (symbol.Equals('\n')) {
				lineLength = 0;
			}
			// At the 17th character, if the line has an earlier space, the newline goes right
			// after that space and the partial word carries over as the new line length. For
			// example, "AAAA " plus twelve B's breaks after the space, leaving lineLength 12. If
			// the 17th character is itself a space, or the line has no space, the newline is appended
			// and the count restarts at 0.
			if (lineLength == 17) {
				if (whitespacePosition != tempString.Length && wordLength < lineLength) {
					tempString = tempString.Insert(whitespacePosition, "\n");
					lineLength = wordLength;
				} else {
					tempString += "\n";
					lineLength = 0;
				}
			}
			if (tempString.Length == count) {
				count = 0;
			}
		}
		missionNameText.guiText.text = tempString;
	}
}

/*
 * Builds the career world map from four digit strings in player preferences and spawns one mission
 * marker per unlocked slot. worldMapInfo holds a type digit and a rank digit per slot.
 * worldMapPositions maps each of ten map locations to a slot index plus one, and the daytime and
 * obstacle strings hold one digit per slot. Start seeds missing strings and unlocks types from the
 * stored rank. It must then run SaveAllowedMissions, then ManageWorldMapMissionsData to regenerate
 * empty slots up to the rank, then ReadWorldMapMissionsData to spawn markers.
 */
using UnityEngine;

public class WorldMapControl : MonoBehaviour {
	
	public GameObject crossLevelControl; 

	public GameObject rankUpMenu; 
	private int playerRankID;
	private string playerRank;
	public bool allowCombatMissions = true;
	public bool allowSniperMissions = false;
	public bool allowConvoyMissions = false;
	public bool allowProtectMissions = false;
	public bool allowPirateMissions = false;
	/// <summary>
	/// Filled by SaveAllowedMissions and sampled by ManageWorldMapMissionsData, so it has to be
	/// built first.
	/// </summary>
	private string[] allowedMissions;



	private int missionsToShow = 1;

	public GameObject pulse;	
	private float pulseRateCurrent = 1f;
	private float pulseRateMax = 5f;

	/// <summary>
	/// Carries a request from a freshly generated type digit to the rank digit that follows it in
	/// the same scan.
	/// </summary>
	private bool setMissionRankToCurrent;

	public GameObject worldMission;

	public GameObject shipsDestroyedText;
	public GameObject missionsCompletedText; 
	public GameObject currentRankText; 

	public GameObject shoulderStraps;

	public Sprite cptLow;
	public Sprite cptMid;
	public Sprite cptHigh;
	public Sprite admrlLow;
	public Sprite admrlMid;
	public Sprite admrlHigh;
	public Sprite admrlTop;

	/// <summary>
	/// Ten map points, indexed by position in the worldMapPositions string;
	/// ReadWorldMapMissionsData offsets them by this object's position.
	/// </summary>
	Vector3[] missionsLocations = new Vector3[]{new Vector3(0.8853678f,0.1828519f,0f),
												new Vector3(-1.347257f,0.1168875f,0f),
												new Vector3(-0.9008069f,-0.163386f,0f),
												new Vector3(-0.6005448f,-0.4560366f,0f),
												new Vector3(0.3156397f,-0.4399297f,0f),
												new Vector3(-1.066984f,0.4555515f,0f),
												new Vector3(0.5204162f,-0.177279f,0f),
												new Vector3(-0.2237755f,0.01369184f,0f),
												new Vector3(0.00767839f,0.7066045f,0f),
												new Vector3(0.1777561f,0.3742162f,0f)};
	
	
		//"0": Non-existing mission
		//"1": Combat mission
		//"2": Sniper mission
		//"3": Convoy mission
		//"4": Protection mission
		//"5": Pirate mission
		
		//"00": Day
		//"01": Night
		
		//"00": No mission, icebergs or mines
		//"01": No mission, only mines
		//"10": No mission, only icebergs
		
		//"1","2","3": Player's rank necessary to play the mission (the higher the rank - the more difficult the mission)
		
		//"00","01","02","03","04","05","06","07","08","09": index of possible mission positions)


	void Start () {
		//if game played for the first time - create
		


	
		if (!PlayerPrefs.HasKey("worldMapInfo"))
		{
			// Eight slots as type-rank pairs: two combat missions at rank 1, then sniper, convoy,
			// protect and pirate at ranks 2 to 5, and two empty slots that get generated at ranks
			// 6 and 7.
			PlayerPrefs.SetString("worldMapInfo", "1111"+
												  "2233"+
												  "4455"+
												  "0000");	
		}	
		
		if (!PlayerPrefs.HasKey("worldMapPositions"))
		{
			// One digit per location: slot index plus one occupies it and 0 means free, so slots 0
			// to 7 start at locations 0 to 7 and locations 8 and 9 are free.
			PlayerPrefs.SetString("worldMapPositions", 	
													"12"+
													"34"+
													"56"+
													"78"+
													"00");	
		}	
		
		if (!PlayerPrefs.HasKey("worldMapMissionDaytime"))
		{
			
			// One digit per slot, read as 1 for day and 0 for night.
			PlayerPrefs.SetString("worldMapMissionDaytime", "1"+
															"1"+
															"1"+
															"1"+
															"0"+
															"1"+
															"0"+
															"0"+
															"1");	
		}	
		
		if (!PlayerPrefs.HasKey("worldMapMissionObstacles"))
		{
			// One digit per slot: 0 means no obstacles, 1 means mines only, 2 means icebergs only.
			PlayerPrefs.SetString("worldMapMissionObstacles",	"0"+
																"0"+
																"0"+
																"0"+
																"1"+
																"1"+
																"0"+
																"0"+
																"2");	
		}	
		
		
		
		//if player from earlier version and has 1 rank /combat missions/ - do nothing
		
		
		if (PlayerPrefs.GetInt("playerRank")>=1)
		{allowCombatMissions = true;}
		
		
		// Each rank from 2 to 5 unlocks one more mission type for SaveAllowedMissions.
		if (PlayerPrefs.GetInt("playerRank")>=2)
		{allowSniperMissions = true;}
		
		
		if (PlayerPrefs.GetInt("playerRank")>=3)
		{allowConvoyMissions = true;}
		
		
		if (PlayerPrefs.GetInt("playerRank")>=4)
		{allowProtectMissions = true;}
		
		
		if (PlayerPrefs.GetInt("playerRank")>=5)
		{allowPirateMissions = true;}
		
		
		missionsToShow = PlayerPrefs.GetInt("playerRank")+1;

		if (PlayerPrefs.GetInt("playerRank")>=7)
		{missionsToShow = PlayerPrefs.GetInt("playerRank");}






		ShowPlayerInformation();
		SaveAllowedMissions();
		
		// Generation must finish and save before reading; otherwise a shown slot could still hold
		// type 0.
		ManageWorldMapMissionsData();
		ReadWorldMapMissionsData();

		ScanPulse();

	}
	
	// Update is called once per frame
	void Update () {
	
	

		// The flag is cleared right after spawning, so each request instantiates the menu once.
		if (crossLevelControl.GetComponent<CrossLevelControl>().showRankUpMenu == true)
		{
			Instantiate(rankUpMenu, rankUpMenu.transform.position,  rankUpMenu.transform.rotation);
			crossLevelControl.GetComponent<CrossLevelControl>().showRankUpMenu = false;
		
		}
		ScanPulse();
	}

	void ShowPlayerInformation () {


		missionsCompletedText.guiText.text = Syladex.Localization.GetString("careerGameFrameMissionsCompleted") + PlayerPrefs.GetInt("playerMissionsCompleted");
		shipsDestroyedText.guiText.text = Syladex.Localization.GetString("careerGameFrameShipsDestroyed") + PlayerPrefs.GetInt("playerEnemyShipsDestroyed");



		// Ranks outside 1 to 7, such as the default 0, leave playerRank null and the sprite
		// unchanged, and the label then shows only its prefix.
		playerRankID =  PlayerPrefs.GetInt("playerRank");
		
		if (playerRankID == 1)
		{playerRank =  Syladex.Localization.GetString("cptLow");
			shoulderStraps.GetComponent<SpriteRenderer>().sprite = cptLow;}
		
		if (playerRankID == 2)	
		{playerRank =  Syladex.Localization.GetString("cptMid");
			shoulderStraps.GetComponent<SpriteRenderer>().sprite = cptMid;}
		
		if (playerRankID == 3)	
		{playerRank =  Syladex.Localization.GetString("cptHigh");
			shoulderStraps.GetComponent<SpriteRenderer>().sprite = cptHigh;}
		
		if (playerRankID == 4)	
		{playerRank =  Syladex.Localization.GetString("admrlLow");
			shoulderStraps.GetComponent<SpriteRenderer>().sprite = admrlLow;}
		
		if (playerRankID == 5)	
		{playerRank =  Syladex.Localization.GetString("admrlMid");
			shoulderStraps.GetComponent<SpriteRenderer>().sprite = admrlMid;}
		
		if (playerRankID == 6)	
		{playerRank =  Syladex.Localization.GetString("admrlHigh");
			shoulderStraps.GetComponent<SpriteRenderer>().sprite = admrlHigh;}
		
		if (playerRankID == 7)	
		{playerRank =  Syladex.Localization.GetString("admrlTop");
			shoulderStraps.GetComponent<SpriteRenderer>().sprite = admrlTop;}
		
		currentRankText.guiText.text =  Syladex.Localization.GetString("careerGameFrameCurrentRank")+ playerRank;

	}
		
	/// <summary>
	/// Returns the digit at missionIndex, or 0 when the index is past the end. Every character is
	/// parsed, so any non-digit throws FormatException.
	/// </summary>
	int GetMissionObstacles(int missionIndex)
	{
		int actualChar = 0;
		string worldMapMissionObstaclesString = PlayerPrefs.GetString("worldMapMissionObstacles");
		int currentValue = 0;
		foreach( char character in worldMapMissionObstaclesString.ToCharArray())
		{
			
			int selectedValue = int.Parse(character.ToString());
			

			
			
			if (actualChar == missionIndex)
			{
				currentValue = selectedValue;
			}
			
			if (actualChar == worldMapMissionObstaclesString.ToCharArray().Length)
			{
				//not found - return 0
				print("NOTHING FOUND, RETURNING 0");
			}
			
			actualChar++;
		}
		return currentValue;
	}

	//it doesn't return - it sets the value in string!
	void SetMissionObstacles(int missionIndex)
	{
		// Ranks up to 4 always get 0, and rank 5 draws 0 or 1 because Range's integer upper bound
		// is exclusive. Rank 6 and up draw 0, 1 or 2, and that second draw replaces the first.
		int actualChar = 0;
		
		string worldMapMissionObstaclesString = PlayerPrefs.GetString("worldMapMissionObstacles");
		foreach( char character in worldMapMissionObstaclesString.ToCharArray())
		{

			int selectedValue = int.Parse(character.ToString());

			
			if (actualChar == missionIndex)
			{
				int r = 0;
				
				if (PlayerPrefs.GetInt("playerRank")>4)
				{
				r = UnityEngine.Random.Range(0,2);
				}
				if (PlayerPrefs.GetInt("playerRank")>=6)
				{
					r = UnityEngine.Random.Range(0,3);
				}

				// Insert followed by Remove swaps exactly one character, which keeps the string
				// length as long as r is a single digit.
				worldMapMissionObstaclesString = worldMapMissionObstaclesString.Insert(actualChar,r.ToString());
				//save
				worldMapMissionObstaclesString = worldMapMissionObstaclesString.Remove(actualChar+1,1);


				PlayerPrefs.SetString("worldMapMissionObstacles", worldMapMissionObstaclesString);
				
				return;
				
			}
			

			actualChar++;
			
		}

			return;

	}


	/// <summary>
	/// Uses the same scan as GetMissionObstacles; an index past the end yields 0, which
	/// ReadWorldMapMissionsData treats as night.
	/// </summary>
	int GetMissionDaytime(int missionIndex)
	{
		int actualChar = 0;
		string worldMapMissionDaytimeString = PlayerPrefs.GetString("worldMapMissionDaytime");
		int currentValue = 0;
		foreach( char character in worldMapMissionDaytimeString.ToCharArray())
		{
			
			int selectedValue = int.Parse(character.ToString());
			
			
			
			
			if (actualChar == missionIndex)
			{
				currentValue = selectedValue;
			}
			
			if (actualChar == worldMapMissionDaytimeString.ToCharArray().Length)
			{
				//not found - return 0
				print("NOTHING FOUND, RETURNING 0");
			}
			
			actualChar++;
		}
		return currentValue;
	}
	
	//it doesn't return - it sets the value in string!
	void SetMissionDaytime(int missionIndex)
	{
		int actualChar = 0;
		
		string worldMapMissionDaytimeString = PlayerPrefs.GetString("worldMapMissionDaytime");
		foreach( char character in worldMapMissionDaytimeString.ToCharArray())
		{
			
			int selectedValue = int.Parse(character.ToString());
			
			
			if (actualChar == missionIndex)
			{
				
				int r = 1;

				// Up to rank 3 every regenerated mission is set by day; above that, day and night
				// are equally likely.
				if (PlayerPrefs.GetInt("playerRank")>3)
				{
					r = UnityEngine.Random.Range(0,2);
				}
				
				else
				{
					r = 1;
			}
				
				worldMapMissionDaytimeString = worldMapMissionDaytimeString.Insert(actualChar,r.ToString());
				//save
				worldMapMissionDaytimeString = worldMapMissionDaytimeString.Remove(actualChar+1,1);


				
				PlayerPrefs.SetString("worldMapMissionDaytime", worldMapMissionDaytimeString);
				
				return;
				
			}


			actualChar++;
			
		}
		
		return;
		
	}

	//it doesn't return - it sets the value in string!
	void SetMissionPosition(int missionIndex)
	{

		// The value stored is slot index plus one, so 0 can mean free, and 9 serves as a temporary
		// marker. Slot indexes must therefore stay at 7 or below.
		missionIndex++;

		int freePositions = 0;
		int actualChar = 0 ;
		
		bool posChecked = false;
		
		
		string worldMapPositionsString = PlayerPrefs.GetString("worldMapPositions");
		foreach( char character in worldMapPositionsString.ToCharArray())
		{
			
				int selectedValue = int.Parse(character.ToString());
			
			// Marking the current location 9 keeps the search below from choosing it again.
			// freePositions ends up as the number of free locations.
			if (selectedValue == missionIndex)
			{
				selectedValue = 9;
				char[] copy = worldMapPositionsString.ToCharArray();
				copy[actualChar] = char.Parse(selectedValue.ToString());
				worldMapPositionsString = new string (copy);
			}
			
			
			if (selectedValue == 0)
			{freePositions++;}
			
			actualChar++;
		}
		


		actualChar = 0;
		//now, set the values of missions 
		

		foreach( char character in worldMapPositionsString.ToCharArray())
		{
			
			int selectedValue = int.Parse(character.ToString());



			
			if (selectedValue == 0 && posChecked == false )
			{		
				
				
				int r = UnityEngine.Random.Range(0,5);
				
				
				
				// Each free location is taken with chance 1 in 5, and freePositions counts down the
				// free ones still ahead, so the last one is always taken. For example, 1234567800
				// with slot 6 marks location 6, then writes 7 at location 8 with chance 1/5 and
				// otherwise at location 9.
				if (r == 4 || freePositions == 1)
				{
					posChecked = true;	
					worldMapPositionsString = worldMapPositionsString.Insert(actualChar,missionIndex.ToString());
					//save
					worldMapPositionsString = worldMapPositionsString.Remove(actualChar+1,1);
		
				}
				
				
				
				freePositions--;
				
			}
			
			actualChar++;
		}


		

		//revert the mission that haven't got any position
		actualChar = 0;
		// Turning the 9 back into 0 frees the old location. With no free location, the slot is
		// left with none, and GetMissionPosition then falls back to 0.
		foreach( char character in worldMapPositionsString.ToCharArray())
		{
			
			int selectedValue = int.Parse(character.ToString());
			
			if (selectedValue == 9)
			{
				selectedValue = 0;
				char[] copy = worldMapPositionsString.ToCharArray();
				copy[actualChar] = char.Parse(selectedValue.ToString());
				worldMapPositionsString = new string (copy);
				}

				actualChar++;
			}

		PlayerPrefs.SetString("worldMapPositions", worldMapPositionsString);




	}

	/// <summary>
	/// Returns the location holding slot index plus one, taking the last match if it repeats, or 0
	/// when none matches. For example, 1234560807 with slot 6 gives 9.
	/// </summary>
	int GetMissionPosition(int missionIndex)
	{
		missionIndex++;

		int actualChar = 0;
		string worldMapPositionsString = PlayerPrefs.GetString("worldMapPositions");
		int currentValue = 0;
		foreach( char character in worldMapPositionsString.ToCharArray())
		{
			
			int selectedValue = int.Parse(character.ToString());
		
			if (selectedValue == missionIndex)
			{currentValue = actualChar;}
			
			if (actualChar == worldMapPositionsString.ToCharArray().Length)
			{
				//not found - return 0
				print("NOTHING FOUND, RETURNING 0");
			}
			
			actualChar++;
		}
		return currentValue;
	}
	


	/// <summary>
	/// Walks worldMapInfo in pairs: setRankAvailable is 0 on a type digit and 1 on a rank digit, and
	/// missionIndex is the slot index, which rises after each pair.
	/// </summary>
	void ManageWorldMapMissionsData ()
	{
	 	int actualChar = 0;
		int setRankAvailable = 0;
		int missionIndex = 0;


		string worldMapInfoString = PlayerPrefs.GetString("worldMapInfo");

		foreach( char character in worldMapInfoString.ToCharArray())
			{
			
			int selectedValue = int.Parse(character.ToString());

					// An empty slot first gets a new location, daytime and obstacles, then a
					// random unlocked type, and the following rank digit is overwritten with the
					// player's rank.
					if (setRankAvailable == 0 && selectedValue == 0)
					{
						//set mission position

						SetMissionPosition(missionIndex); 
						//set daytime
						SetMissionDaytime(missionIndex); 
						//set obstacles
						SetMissionObstacles(missionIndex); 
						//rank

						setMissionRankToCurrent = true;
						
				
						// Range with integer bounds excludes the upper one, so every entry of
						// allowedMissions is equally likely.
						int selected = UnityEngine.Random.Range(0,allowedMissions.Length);
						
						
						if (allowedMissions[selected] == "CombatMission")
						{selectedValue = 1;}
						
						if (allowedMissions[selected] == "SniperMission")
						{selectedValue = 2;}
						
						if (allowedMissions[selected] == "ConvoyMission")
						{selectedValue = 3;}
						
						if (allowedMissions[selected] == "ProtectMission")
						{selectedValue = 4;}
						
						
						if (allowedMissions[selected] == "PirateMission")
						{selectedValue = 5;}

						worldMapInfoString = worldMapInfoString.Insert(actualChar,selectedValue.ToString());
						//save
						worldMapInfoString = worldMapInfoString.Remove(actualChar+1,1);

						

		
					}

						if (setRankAvailable == 1)
					{
						if (setMissionRankToCurrent == true)
						{
							setMissionRankToCurrent = false;
							// The rank has to be a single digit here, because only one character
							// is removed after the insert.
							worldMapInfoString = worldMapInfoString.Insert(actualChar,PlayerPrefs.GetInt("playerRank").ToString());
							worldMapInfoString = worldMapInfoString.Remove(actualChar+1,1);
						}
						
					}
						if (setRankAvailable == 1)
					{
						setRankAvailable = 0;
						missionIndex ++;
					}
				else
					{setRankAvailable ++;}
				
				


					actualChar++;


				// Saving happens only on this exit, after slot playerRank. For example, rank 6
				// with 1111223344550000 saves 1111223344552600 when sniper is drawn.
				if (missionIndex > PlayerPrefs.GetInt("playerRank"))
						{PlayerPrefs.SetString("worldMapInfo", worldMapInfoString);
							
							return;}


			}
		
	}
	
	/// <summary>
	/// Spawns a marker for every type digit whose slot is at most the player's rank. The marker
	/// takes its rank from the next digit and its location, daytime and obstacles from the other
	/// strings, and is parented to this object.
	/// </summary>
	void ReadWorldMapMissionsData ()
	{
	
		int actualChar = 0;
		int setRankAvailable = 0;
		int missionIndex = 0;


			string worldMapInfoString = PlayerPrefs.GetString("worldMapInfo");
			
			foreach( char character in worldMapInfoString.ToCharArray())
			{
				
				int selectedValue = int.Parse(character.ToString());
				

				
				if (setRankAvailable == 0 &&
					missionIndex <= PlayerPrefs.GetInt("playerRank")
					)
				{
					GameObject mission =  Instantiate (worldMission, 
					                                   missionsLocations[GetMissionPosition(missionIndex)]+transform.position,
					                                   transform.rotation)as GameObject;
					
					
					
					mission.GetComponent<GenericMissionControl>().playerRank = int.Parse( worldMapInfoString[actualChar+1].ToString());

							
							//add missionIndex
							mission.GetComponent<GenericMissionControl>().missionIndex = missionIndex;
					
					
					//and make a child of it
					mission.transform.parent = transform;
					
					
					
					//add type
					if (selectedValue == 1)
					{mission.GetComponent<GenericMissionControl>().missionType = GenericMissionControl.MissionType.combat;}
					
					// Digits 1 to 5 map to combat, sniper, convoy, protect and pirate, the same
					// order ManageWorldMapMissionsData writes them in. A 0 sets no type.
					if (selectedValue == 2)
					{mission.GetComponent<GenericMissionControl>().missionType = GenericMissionControl.MissionType.sniper;}
					
					if (selectedValue == 3)
					{mission.GetComponent<GenericMissionControl>().missionType = GenericMissionControl.MissionType.convoy;}
					
					if (selectedValue == 4)
					{mission.GetComponent<GenericMissionControl>().missionType = GenericMissionControl.MissionType.protect;}


					
					if (selectedValue == 5)
					{mission.GetComponent<GenericMissionControl>().missionType = GenericMissionControl.MissionType.pirate;}

					//add daytime
						if (GetMissionDaytime(missionIndex) == 1)
					{mission.GetComponent<GenericMissionControl>().isNight = false;}
						if (GetMissionDaytime(missionIndex) == 0)
					{mission.GetComponent<GenericMissionControl>().isNight = true;}
					
					
					// Obstacle digits outside 0 to 2 leave the prefab's mine and iceberg flags
					// untouched.
					if (GetMissionObstacles(missionIndex) == 0)
					{mission.GetComponent<GenericMissionControl>().hasMines = false;
						mission.GetComponent<GenericMissionControl>().hasIcebergs = false;}
					
					if (GetMissionObstacles(missionIndex) == 1)
					{mission.GetComponent<GenericMissionControl>().hasMines = true;
						mission.GetComponent<GenericMissionControl>().hasIcebergs = false;}
					
					if (GetMissionObstacles(missionIndex) == 2)
					{mission.GetComponent<GenericMissionControl>().hasMines = false;
						mission.GetComponent<GenericMissionControl>().hasIcebergs = true;}

				}


					if (setRankAvailable == 1)
				{setRankAvailable = 0;
					missionIndex ++;}
				else
				{setRankAvailable ++;}



				
				actualChar++;
			}				
		}


	/// <summary>
	/// Counts pulseRateCurrent down by frame time. At zero it resets to pulseRateMax and spawns a
	/// pulse at the screen's top-left corner, 9.8 units in front of the main camera, so the first
	/// pulse comes after about a second and the rest every 5.
	/// </summary>
	void ScanPulse () {
				
				if (pulseRateCurrent > 0)
				{
					pulseRateCurrent -= Time.deltaTime;
				}
				
				if (pulseRateCurrent <= 0)
				{
					pulseRateCurrent = pulseRateMax;
					Vector3 pos = Camera.main.ScreenToWorldPoint (new Vector3 (0,Screen.height, 9.8f));
					Instantiate(pulse, pos, pulse.transform.rotation);
				}
		}
	
	/// <summary>
	/// The first pass counts the flags to size the array exactly, and the second fills it in a
	/// fixed order. For example, rank 3 gives Combat, Sniper and Convoy.
	/// </summary>
	void SaveAllowedMissions()
	{
		int current = 0;
		
		if (allowCombatMissions == true)
		{current += 1;}
		
		if (allowSniperMissions == true)
		{current += 1;}
		
		if (allowConvoyMissions == true)
		{current += 1;}
		
		if (allowProtectMissions == true)
		{current += 1;}
		
		if (allowPirateMissions == true)
		{current += 1;}
		
		allowedMissions = new string[current];
		
		current = 0;
		if (allowCombatMissions == true)
		{allowedMissions[current] = "CombatMission";
			current += 1;}
		
		if (allowSniperMissions == true)
		{allowedMissions[current] = "SniperMission";
			current += 1;}
		
		if (allowConvoyMissions == true)
		{allowedMissions[current] = "ConvoyMission";
			current += 1;}
		
		if (allowProtectMissions == true)
		{allowedMissions[current] = "ProtectMission";
			current += 1;}
		
		if (allowPirateMissions == true)
		{allowedMissions[current] = "PirateMission";
			current = 0;}
	}
}

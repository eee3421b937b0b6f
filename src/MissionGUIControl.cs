/*
 * Drives the mission HUD. It shows how many ships are left to destroy and, once a tower exists in
 * the scene, the platform health. It also keeps a row of torpedo icons that follows the ammunition
 * count. Start copies the ammo count from MissionControl and spawns the icons. Update treats a
 * drop in torpedaAmmount as a launch and slides the active icon upward while the others shift
 * left, until TerminateTorpeda destroys that icon and moves on. Above 20 rounds, one icon stands
 * for the whole stock and is rebuilt after each launch.
 */
using UnityEngine;

public class MissionGUIControl : MonoBehaviour {

	public GameObject missionControl;

	/// <summary>
	/// Index of the icon that is launching or will launch next; TerminateTorpeda advances it only
	/// while the count is 20 or less.
	/// </summary>
	private int torpedaIndex;
	public int launchedTorpedasCount;
	
	private GameObject[] torpedasArray;
	
	/// <summary>
	/// Last ammo value seen by Update. Any drop below it counts as one launch for that frame, and
	/// the field then takes the new value.
	/// </summary>
	private int lastTorpedaAmmount;
	private bool startTorpeda;
	
	public int shipsToDestroy;
	public int shipsDestroyed;
	
	public int torpedaAmmount = 1;
	
	public GameObject shipsDestroyedText;
	public GameObject platformHealthText;
	public GameObject guiTower;
	
	public GameObject guiTorpeda;
	/// <summary>
	/// Local position of the first icon; each further icon is placed 0.01 to the left, so with 3
	/// rounds the icons sit at x 0.2, 0.19 and 0.18.
	/// </summary>
	private Vector3 offset = new Vector3 (0.2f, -0.02f, -0.5f);
	/// <summary>
	/// Moving x threshold for the icons that shift left; it drops 0.01 per icon in the loop and
	/// returns to 0.2 at the last icon.
	/// </summary>
	private float xPos = 0.2f;
	
	private bool protectMission;
	private bool searchForTower = true;

	private void Start () {

		torpedaAmmount = missionControl.GetComponent<MissionControl> ().torpedaAmmount; 
		lastTorpedaAmmount = torpedaAmmount;
		TorpedaGUISpawn ();

	}
	
	private void Update () {

		// Looks up Tower by name each frame until it appears, then shows the health HUD once and
		// stops looking.
		if (searchForTower && GameObject.Find ("Tower")) { 

			platformHealthText.SetActive (true);
			guiTower.SetActive (true);
			protectMission = true;
			searchForTower = false;

		}
		if (protectMission) {
		int storedPlatformHealth = missionControl.GetComponent<MissionControl> ().platformHealth;

			// Negative health is shown as 0.
			if (storedPlatformHealth >= 0) {
				platformHealthText.guiText.text = storedPlatformHealth.ToString ();	
			}
			else
				platformHealthText.guiText.text = "0";
		}

		if (torpedaAmmount < lastTorpedaAmmount) {
			launchedTorpedasCount++;
			startTorpeda = true;
			lastTorpedaAmmount = torpedaAmmount;
		}

		LaunchGUITorpeda ();

	}

	private void FixedUpdate () { 
	
		ShipsToKill(); 
	
	}

	private void LaunchGUITorpeda () {
			
		if (startTorpeda) {
			try{
			// An index past the array end throws here; the catch only logs it and skips the rest
			// of this frame's icon movement.
			torpedasArray[torpedaIndex].transform.Translate(Vector3.up* Time.deltaTime / 5);
			
			for (int i = torpedaIndex; i < torpedasArray.Length; i++)
			{
				if (i != torpedaIndex)
				{
					// The threshold steps per icon: the first remaining icon is tested against
					// 0.2, the next against 0.19, and so on, and each icon at or left of it moves
					// left by deltaTime/15.
					if (torpedasArray[i].transform.localPosition.x <= xPos)
						torpedasArray[i].transform.Translate(Vector3.left * Time.deltaTime / 15);
					if (i != torpedasArray.Length-1)
						xPos -= 0.01f;
					if (i == torpedasArray.Length-1)
						xPos = 0.2f;
						
					}
				}	
			}
		catch{
			Debug.LogError("GUI torpeda index is out of range ");
			}
		}
		
		
	}
		
	private void ShipsToKill () {
		// Remaining ships are MissionControl.shipsToDestroy minus shipsDestroyed, so 10 and 3 show
		// "7"; this class's own fields of those names are not read.
		shipsDestroyedText.GetComponent<GUIText>().text = (missionControl.GetComponent<MissionControl>().shipsToDestroy - missionControl.GetComponent<MissionControl>().shipsDestroyed).ToString();
	
	}
	
	/// <summary>
	/// Destroys the launched icon if the index is inside the array. At 20 rounds or fewer it then
	/// moves to the next icon; above 20 it rebuilds the single shared icon. Clearing startTorpeda
	/// stops LaunchGUITorpeda until Update sees the next drop.
	/// </summary>
	public void TerminateTorpeda () {
		
		if (torpedaIndex < torpedasArray.Length)
			Destroy (torpedasArray [torpedaIndex]);
		if (torpedaAmmount <= 20)
			torpedaIndex++;
		
		startTorpeda = false;
		
		if (torpedaAmmount > 20)
			TorpedaGUISpawn ();
		}
	
	private void TorpedaGUISpawn () {

		// Above 20 rounds a single icon represents the whole stock. Otherwise one icon per round
		// is created, parented to this panel, and each is placed 0.01 further left.
		if (torpedaAmmount > 20) {
			torpedasArray = new GameObject[1];
			
			GameObject newGuiTorpeda = Instantiate (guiTorpeda, offset, guiTorpeda.transform.rotation) as GameObject;
			
			// Parent the object to the control panel
			newGuiTorpeda.transform.parent = transform;
			newGuiTorpeda.transform.localPosition = offset;
			
			torpedasArray[0] = newGuiTorpeda;
			}
		if (torpedaAmmount <= 20) {
			torpedasArray = new GameObject[torpedaAmmount];
			for (int i = 1; i <= torpedaAmmount; i++)
			{
			GameObject newGuiTorpeda = Instantiate (guiTorpeda, offset, guiTorpeda.transform.rotation) as GameObject;
			
			// Parent the object to the control panel
			newGuiTorpeda.transform.parent = transform;
			newGuiTorpeda.transform.localPosition = offset;
			
			torpedasArray[i-1] = newGuiTorpeda;
			offset -= new Vector3 (0.01f,0,0);
			}
		}
				
	}
	
}

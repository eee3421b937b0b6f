/*
 * Moves a torpedo forward on each physics step and reacts to its first trigger contact. On start
 * it lowers the mission GUI's torpedo count. On the first contact it destroys itself and calls
 * TerminateTorpeda. A mine hit spawns a short-lived explosion and removes the mine, while an
 * iceberg hit only spawns the explosion.
 */
using UnityEngine;

public class Torpeda : MonoBehaviour {

	private GameObject MasterLight;
	
	private bool allowToDestroyGUITorpeda = true;

	public GameObject crossLevelControl;
	private bool isNight;

	public GameObject smallExplosion;

	// Use this for initialization
	void Start () {

		isNight = crossLevelControl.GetComponent<CrossLevelControl>().isNight;

		// If no object named MissionGUI exists, the lookup throws, the message is printed, and the
		// count stays unchanged.
		try
		{
			GameObject.Find("MissionGUI").GetComponent<MissionGUIControl>().torpedaAmmount --;
		}
		catch 
		{
			print("gui not found");
		}
}
	
	// Update is called once per frame
	void Update () {

	}

	void FixedUpdate(){
			
		// The step is 0.03 units along local z, which is 1.5 units per second at Unity's default
		// 50 Hz fixed step.
		transform.Translate (0, 0, 0.03f);

	}
	void AllowNextTorpeda () {
		Destroy (gameObject);
		GameObject.Find ("MissionGUI").GetComponent<MissionGUIControl>().TerminateTorpeda();
		}

	void OnTriggerEnter (Collider collision) {


		// The flag keeps the GUI notification to a single call. Destroy takes effect at frame end,
		// so the checks below still run for this contact.
		if (allowToDestroyGUITorpeda) {
			AllowNextTorpeda ();
			allowToDestroyGUITorpeda = false;
				

						}
	

		

		if (collision.gameObject.name == "MissCatcher"){
		
		
		} 

		if (collision.gameObject.name == "Mine(Clone)"){
		
			GameObject expl = (GameObject)Instantiate(smallExplosion, transform.position, transform.rotation);
			Destroy(expl, 1f);
			Destroy(collision.gameObject);
					
		} 

		if (collision.gameObject.name == "Iceberg(Clone)"){
		
			// The iceberg is left in place, and the explosion appears 0.05 above the torpedo's
			// local position.
			GameObject expl = (GameObject)Instantiate(smallExplosion, transform.localPosition + new Vector3(0,0.05f,0), transform.rotation);
			Destroy(expl, 1f);
			
		} 


	}
}

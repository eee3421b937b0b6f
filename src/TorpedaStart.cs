/*
 * Launches a torpedo from the gun transform when Space is pressed or when a click raycasts onto
 * the collider named FireButton. Only one torpedo may exist at a time, detected by the clone name
 * Torpeda(Clone). The click path also requires the mission GUI's torpedo count to be above zero,
 * while the Space path skips that check.
 */
using UnityEngine;

public class TorpedaStart : MonoBehaviour {

	public GameObject Torpeda;

	public Transform TorpedaGun;

	// Use this for initialization
	void Start () {


	
	}
	
	// Update is called once per frame
	void Update () {
		

		
		if (Input.GetKeyDown(KeyCode.Space))
				{	
			
			if (GameObject.Find("Torpeda(Clone)") == null)
			{
				
			LaunchTorpeda();
			
			}
		}		
		
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit))
			{
				if (hit.collider.gameObject.name == "FireButton")
				{	
					
					if (GameObject.Find("Torpeda(Clone)") == null)
					{	if (GameObject.Find("MissionGUI").GetComponent<MissionGUIControl>().torpedaAmmount > 0)
						{
						
						LaunchTorpeda();
						
						}
					}
							
				}	
					
			}
		
		}


	
	}

	void LaunchTorpeda(){
		
		
	
	Instantiate(Torpeda, TorpedaGun.position, TorpedaGun.rotation);
	
	
	}


}

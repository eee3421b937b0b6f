/*
 * Controls one ship in a mission. Start sets the salvo size and speed factor from the ship type,
 * then overrides the speed for the mission type. FixedUpdate moves the ship sideways and moves it
 * back to an edge once it passes x ±2. A torpedo hit reports to MissionControl, plays a blast,
 * runs the red light flash and starts sinking, after which the ship's triggers are ignored. In
 * protect missions, entering the fire zone starts a missile salvo that Update releases at 0.1
 * second intervals. Pirate and convoy triggers set flags on MissionControl.
 */
using UnityEngine;
using System.Collections;

public class ShipController : MonoBehaviour {

	public enum ShipType {light, medium, heavy, civilian} public ShipType shipType = ShipType.medium;
	public enum MissionType {combat, sniper, convoy, protect, pirate, classic} public MissionType currentMission;
	
	private GameObject MasterLight;
	
	public GameObject BlastSound;
	public GameObject blast;

	/// <summary>
	/// Missiles per salvo: 1 for light, 2 for medium, 3 for heavy; civilian ships keep 1.
	/// </summary>
	private int maxMissilesFired = 1;
	private float rof;
	private int missilesFired; 
	private int modifier = 1;
	
	private bool fireSalvo;
	private bool startSunkAnimation; 
	private bool canBeKilled = true;
	
	public GameObject missile;
	public GameObject shootingPoint;
	public GameObject spriteContainer;
	
	/// <summary>
	/// Seconds between the hit and the start of sinking.
	/// </summary>
	private float sunkAnimationDelay = 1.5f;
	
	public float shipSpeed = 0.3f;
	private float speedModifier = 1.0f;
	/// <summary>
	/// Set only by SpawnAtSide: right when placed at the left edge, left when placed at the right
	/// edge.
	/// </summary>
	private Vector3 direction;
	private bool lookRight;
	private int convoySpawnPosition;
	
	public GameObject crossLevelControl;
	
	private bool isNight = false;
	
	public GameObject normalSprite;
	public GameObject pirateSprite;
	
	// Use this for initialization
	private void Start () {
	
		isNight = crossLevelControl.GetComponent<CrossLevelControl>().isNight;
		MasterLight = GameObject.Find("MasterLight");
		
		// Order matters because later checks overwrite speedModifier: a light ship in a sniper
		// mission ends at 1.5 to 1.9, not a fixed 1.5, and civilians in pirate missions stay at 0.
		if (currentMission == MissionType.pirate && shipType == ShipType.civilian)
			speedModifier = 0;
		if (shipType == ShipType.light)
		{	
			maxMissilesFired = 1;
			speedModifier = 1.5f;
		}
		if (shipType == ShipType.medium)
		{
			maxMissilesFired = 2;
			speedModifier = 1.0f;
		}
		if (shipType == ShipType.heavy)
		{
			maxMissilesFired = 3;
			speedModifier = 0.5f;
		}
		if (currentMission == MissionType.sniper)
		{
			// Integer Random.Range excludes 20, giving 1.5, 1.6, 1.7, 1.8 or 1.9.
			speedModifier = Random.Range(15, 20) / 10.0f;
		}
		if (currentMission == MissionType.convoy)
		{
			speedModifier = 0.7f;
		}
		// Pirate ships move at 0.4 and are placed at a random side edge right away.
		if (shipType != ShipType.civilian && currentMission == MissionType.pirate){
			
			speedModifier = 0.4f;
			SpawnAtSide();
		}
	}
	
	// Update is called once per frame
	private void Update () {
		
		FireMissiles();
		SunkAnimation();
		
	}
	
	private void FixedUpdate () {
	
		Movement();
		
	}
	
	private void Movement () {
				
		// Distance per step is shipSpeed * speedModifier * deltaTime; with 0.3 and 1.5 that is
		// 0.45 units per second.
		transform.Translate((shipSpeed * speedModifier) * direction * Time.deltaTime);
				
		// Reaching x ±2 moves the ship to ±1.9, inside the bounds, so this check does not fire
		// again on the next step.
		if (transform.position.x >= 2.0f || transform.position.x <= -2.0f)
			SpawnAtSide ();

	}
	
	private void FireMissiles () {
				
		if (fireSalvo){
			if (rof > 0)
				rof -= Time.deltaTime;	
			
			// Each missile resets the 0.1 second timer; once maxMissilesFired are out, the count
			// resets and the salvo stops.
			if (rof <= 0){
					rof = 0.1f;
					Instantiate(missile, shootingPoint.transform.position, missile.transform.rotation);
					missilesFired++;	

				if (missilesFired >= maxMissilesFired) {
					missilesFired = 0;
					fireSalvo = false;
				}
			}
		}
	}
	
	private void SpawnAtSide() {
		
		// Random.Range(0, 2) yields 0 or 1; convoys always enter from the left, moving right.
		int randomSide = Random.Range(0, 2);
		if (currentMission == MissionType.convoy)
			randomSide = 0;
		
		Vector3 position = transform.position;
		
		if (randomSide == 0){
				position.x = -1.9f;
				direction = Vector3.right;
				// Flips only when the ship faces the wrong way, which keeps lookRight in step with
				// the mirrored scale.
				if (!lookRight) 
					DoFlip();
				}
		
		if (randomSide == 1){
				position.x = 1.9f;
				direction = Vector3.left;
				 if (lookRight) 
					DoFlip();
		}
		
		transform.position = position;

	}
	
	private void DoFlip(){

		Vector3 scale = transform.localScale;
		// Negating the x scale mirrors the ship and all its children.
		scale.x *= -1;
		transform.localScale = scale;
		
		lookRight = !lookRight;
	
	}
	
	private void SunkAnimation () {
				
		if (startSunkAnimation){
		
			if (sunkAnimationDelay > 0)
				sunkAnimationDelay -= Time.deltaTime;	
			
			// After the delay the ship sinks at 0.1 units per second while its sprite tilts 20
			// degrees per second.
			if (sunkAnimationDelay <= 0)
			{
			transform.Translate(Vector3.down * Time.deltaTime / 10);
			spriteContainer.transform.Rotate(Vector3.forward * -1 * Time.deltaTime * 20, Space.Self);
			}	
		
		}
	}
	
	private void OnTriggerEnter (Collider collision){

		// canBeKilled is cleared on the first torpedo hit, so every later trigger is ignored.
		if (canBeKilled){
		
			if (collision.gameObject.name == "Torpeda(Clone)"){ 
					
					// A civilian hit sets a flag; a hit on any other type adds one to the kill
					// count.
					if (shipType == ShipType.civilian)
						GameObject.Find ("MissionControl").GetComponent <MissionControl>().civilianHit = true;
					if (shipType != ShipType.civilian)
						GameObject.Find ("MissionControl").GetComponent <MissionControl>().shipsDestroyed += 1;
					
					Object blastSoundClone = Instantiate (BlastSound, transform.position, transform.rotation);
				
					shipSpeed = 0.0f;
					StartCoroutine(LightRed());
					
					// The saved playerEnemyShipsDestroyed total rises for every torpedo hit
					// outside classic missions, civilian hits included.
					if (currentMission != MissionType.classic) {
						int playerEnemyShipsDestroyed = PlayerPrefs.GetInt ("playerEnemyShipsDestroyed");
						playerEnemyShipsDestroyed++;
						PlayerPrefs.SetInt("playerEnemyShipsDestroyed", playerEnemyShipsDestroyed);
					}
					startSunkAnimation = true;
					canBeKilled = false;
					
					Destroy(blastSoundClone, 3.0f);
					
				}
			
			if (collision.gameObject.name == "FireZone" && currentMission == MissionType.protect){
				
				// Fires only when the ship is near an outer edge and heading inward: right of 0.9
				// facing left, or left of -0.9 facing right.
				if (transform.position.x >= 0.9 && !lookRight) {
					modifier = 0;
					fireSalvo = true;
				}
				if (transform.position.x <= -0.9 && lookRight){ 
					modifier = -150;
					fireSalvo = true;
				}
			}
			
			// A pirate touching a civilian is removed after one second, and the civilian counts as
			// hijacked.
			if (collision.gameObject.name == "PirateShip(Clone)" && currentMission == MissionType.pirate && shipType == ShipType.civilian){ 
					
					Destroy(collision.gameObject, 1.0f);
					GameObject.Find("MissionControl").GetComponent<MissionControl>().civilianHijacked = true;
			}	
			if (collision.gameObject.name == "ConvoyDestination" && currentMission == MissionType.convoy && shipType != ShipType.civilian){ 
				
				GameObject.Find("MissionControl").GetComponent<MissionControl>().convoyLeft = true;
			}
		}
	}
	
	/// <summary>
	/// Flashes MasterLight toward red in nine steps 0.05 seconds apart, lowering intensity from 1
	/// to 0.5 and the green and blue channels from 0.9 to 0.1. It holds for 0.7 seconds, then
	/// clears coroutineWorking, hides the blast and schedules this ship's removal 10 seconds later.
	/// </summary>
	private IEnumerator LightRed () {
		
		MasterLight.GetComponent <MasterLightControl>().coroutineWorking = true;
		blast.SetActive (true);
		
		MasterLight.light.intensity = 1f;
		MasterLight.light.color = new Color(1f, 0.9f, 0.9f, 1.0f);
		yield return new WaitForSeconds (0.05f);
		MasterLight.light.intensity = 0.9f;
		MasterLight.light.color = new Color(1f, 0.8f, 0.8f, 1.0f); 
		yield return new WaitForSeconds (0.05f);
		MasterLight.light.intensity = 0.8f;
		MasterLight.light.color = new Color(1f, 0.7f, 0.7f, 1.0f); 
		yield return new WaitForSeconds (0.05f);
		MasterLight.light.intensity = 0.7f;
		MasterLight.light.color = new Color(1f, 0.6f, 0.6f, 1.0f); 
		yield return new WaitForSeconds (0.05f);
		MasterLight.light.intensity = 0.6f;
		MasterLight.light.color = new Color(1f, 0.5f, 0.5f, 1.0f); 
		yield return new WaitForSeconds (0.05f);
		MasterLight.light.intensity = 0.5f;
		MasterLight.light.color = new Color(1f, 0.4f, 0.4f, 1.0f); 
		yield return new WaitForSeconds (0.05f);
		MasterLight.light.intensity = 0.5f;
		MasterLight.light.color = new Color(1f, 0.3f, 0.3f, 1.0f); 
		yield return new WaitForSeconds (0.05f);
		MasterLight.light.intensity = 0.5f;
		MasterLight.light.color = new Color(1f, 0.2f, 0.2f, 1.0f); 
		yield return new WaitForSeconds (0.05f);
		MasterLight.light.intensity = 0.5f;
		MasterLight.light.color = new Color(1f, 0.1f, 0.1f, 1.0f); 
		
		yield return new WaitForSeconds (0.7f);
		
		MasterLight.GetComponent<MasterLightControl>().coroutineWorking = false;
		blast.SetActive (false);
		Destroy(gameObject,10.0f);
	}
}

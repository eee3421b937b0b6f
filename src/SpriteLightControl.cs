/*
 * Drives this object's Light from the scene object named MasterLight on every physics step.
 * Outside ice levels it copies the master's color at triple intensity. On ice levels it uses white
 * light while the master's MasterLightControl reports no coroutine running. While a coroutine runs
 * and the master is not white, it uses a tinted light instead. Dim master light is replaced by a
 * fixed intensity of 1.
 */
using UnityEngine;

public class SpriteLightControl : MonoBehaviour {

	private GameObject masterLight;
	private float light;

	public bool iceLevel = false;
	// Use this for initialization
	void Start () {

		masterLight = GameObject.Find("MasterLight");

	}
	
	void FixedUpdate () {
	

		if (iceLevel)
		{

			if (!masterLight.GetComponent<MasterLightControl>().coroutineWorking)
			{			
				// Below 0.55 the scaled value gives way to a fixed 1: a master of 0.5 gives 1
				// instead of 2.05, while 0.6 gives 2.46.
				if (masterLight.light.intensity < 0.55f)
				{
					this.gameObject.GetComponent<Light>().intensity = 1f;
					this.gameObject.GetComponent<Light>().color = Color.white;  
				}
			
				else
				{
				this.gameObject.GetComponent<Light>().color = Color.white;
				this.gameObject.GetComponent<Light>().intensity = masterLight.light.intensity * 4.1f;
				}
			}	
			
				if (masterLight.GetComponent<MasterLightControl>().coroutineWorking)
				{if (masterLight.light.color != Color.white){
						// Under 0.25 the intensity is pinned at 1. A master of 0.2 gives 1 rather
						// than 0.46, and 0.4 gives 0.92.
						if (masterLight.light.intensity < 0.25f)
							{
								this.gameObject.GetComponent<Light>().intensity = 1f;
								this.gameObject.GetComponent<Light>().color = masterLight.light.color;
							}
					
							else
					{
						this.gameObject.GetComponent<Light>().intensity = masterLight.light.intensity * 2.3f;
						this.gameObject.GetComponent<Light>().color = masterLight.light.color + new Color(0.2f,0.6f,0.6f);
					}
				}
				}

	}

		if (!iceLevel)
		{
	this.gameObject.GetComponent<Light>().color = masterLight.light.color;
	this.gameObject.GetComponent<Light>().intensity = masterLight.light.intensity * 3f;
	}

	}
}

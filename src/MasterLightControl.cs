/*
 * Sets the scene light each physics step from the night flag, which is read once at Start. Day is
 * 0.55 white, dimmed to 0.25 grey while any Torpeda clone exists. Night stays 0.11 white.
 */
using UnityEngine;

public class MasterLightControl : MonoBehaviour {
	
	public GameObject crossLevelControl;
	
	private bool isNight;
	
	public bool coroutineWorking = false;
	
	// Use this for initialization
	void Start () {
		isNight = crossLevelControl.GetComponent<CrossLevelControl>().isNight;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// While coroutineWorking is true, this script leaves the light alone.
		if (!coroutineWorking) {
			if (GameObject.Find("Torpeda(Clone)") == null) {
				if (isNight) {
					light.intensity = 0.11f;
					light.color = Color.white;
				}
				else {
					light.intensity = 0.55f;
					light.color = Color.white;
				}
			}
			else {
					if (!isNight) {
						light.intensity = 0.25f;
						light.color = new Color(0.5f, 0.5f, 0.5f, 1f);
					}
					else {
						light.intensity = 0.11f;
						light.color = Color.white;
					}
			}
		}
	}
}

/*
 * Makes a map marker react to a sonar pulse. When a ScanPulse clone enters its trigger, the marker
 * jumps to full opacity, shows sonar and starts growing border. It then fades until opacity drops
 * below 0.2, when border resets to scale 1 and sonar hides.
 */
using UnityEngine;

public class MapCircles : MonoBehaviour {
	
	public GameObject border;
	public GameObject sonar;
	
	private bool startExpand = false;
	private float opacity = 0.2f;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, opacity);
		// Fading continues only while opacity is at least 0.2, so from 1 it takes about 80 frames
		// at 0.01 per frame.
		if (opacity >= 0.2f) {
			opacity = gameObject.GetComponent<SpriteRenderer>().color.a - 0.01f;
		}
		
		StartExpanding();
	}
	
	void OnTriggerEnter (Collider collider) {
		if (collider.name == "ScanPulse(Clone)") {
			sonar.SetActive(true);
			opacity = 1;
			gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, opacity);
			startExpand = true;
		}
	}
	
	void StartExpanding() {
		if (startExpand == true) {
			border.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, opacity);
			// Growth is per frame, adding 0.02 scale each time.
			border.GetComponent<Transform>().localScale += new Vector3(0.02f, 0.02f, 0);
			if (opacity <= 0.2f) {
				sonar.SetActive(false);
				startExpand = false;
				border.GetComponent<Transform>().localScale = new Vector3(1f, 1f, 0);
			}
		}
	}
}

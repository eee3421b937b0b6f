/*
 * Bobs a mine between local y -1.1 and -1.0 at 0.05 units per second, heading down at the top and
 * up at the bottom.
 */
using UnityEngine;

public class MineControl : MonoBehaviour {

	Vector3 waveDirection = Vector3.up;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (transform.localPosition.y >= -1.0f) {
			waveDirection = Vector3.down;
		}
		if (transform.localPosition.y <= -1.1f) {
			waveDirection = Vector3.up;
		}
		transform.Translate(waveDirection * 0.05f * Time.deltaTime);
	}
}

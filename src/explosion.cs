/*
 * Removes its own object 0.07 seconds after it starts.
 */
using UnityEngine;

public class explosion : MonoBehaviour {

	// Use this for initialization
	void Start () {

	Destroy(gameObject, 0.07f);
	
	
	}

	// Update is called once per frame
	void Update () {

	}
}

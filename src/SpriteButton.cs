/*
 * Each frame sets this object's local position to the assigned sprite's viewport coordinates as
 * seen by the main camera.
 */
using UnityEngine;

public class SpriteButton : MonoBehaviour {

	public GameObject defaultSprite;

	public Vector3 offset = Vector3.zero;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		transform.localPosition =  Camera.main.WorldToViewportPoint(defaultSprite.transform.position);
			
		}

	
}

using UnityEngine;

public class PulseControl : MonoBehaviour {
	
	private GameObject worldMap;
	// Use this for initialization
	private void Start () {
	
		worldMap = GameObject.Find("WorldMap");
	}
	
	// Update is called once per frame
	private void Update () {

		if (transform.position.x < 3.1f)
			transform.Translate(Vector3.left * Time.deltaTime);
		
		else
			Destroy(gameObject);
		
		if (!worldMap.activeSelf)
			Destroy(gameObject);
	
	}
}

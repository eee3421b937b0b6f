using UnityEngine;

public class ShoulderStrapsControl : MonoBehaviour {

	public GameObject strap;
	public Vector3 viewportPosition;
	
	// Use this for initialization
	private void Start () {
	
	}
	
	// Update is called once per frame
	private void Update () {
	
       transform.localPosition= Camera.main.ViewportToWorldPoint(viewportPosition);
    }
}

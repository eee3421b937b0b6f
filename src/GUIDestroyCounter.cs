using UnityEngine;

public class GUIDestroyCounter : MonoBehaviour {

    public GameObject sprite;
    Vector3 offset = new Vector3(0, -0.009f, 0);

    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        transform.localPosition = Camera.main.WorldToViewportPoint(sprite.transform.position + offset);

	}
}

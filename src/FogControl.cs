/*
 * Slides the object left and right between minX and maxX at one twentieth of a unit per second,
 * turning around once it passes either bound.
 */
using UnityEngine;

public class FogControl : MonoBehaviour {

	public float minX = 0;
	public float maxX = 0;
	public bool moveRight;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () 
    {

        if (moveRight)
        {
            transform.Translate(Vector3.right * Time.deltaTime/20);
        }
        
        if (!moveRight)
        {
            transform.Translate(Vector3.left * Time.deltaTime/20);
        }

        // Bounds are checked after moving, so the object can overshoot by one frame's step.
        if (transform.position.x > maxX)
        {
            moveRight = false;
        }
        
        if (transform.position.x < minX)
        {
            moveRight = true;
        }
	}
}

/*
 * Makes one iceberg drift. It bobs slowly between two local heights while sliding sideways, and
 * turns back once it passes world x = ±1. Start picks its speed, its bob limits and, when both
 * sprites are assigned, one sprite at random.
 */
using UnityEngine;

public class IcebergControl : MonoBehaviour {
	
	public Sprite icebergSprite_1;
	public Sprite icebergSprite_2;
	public GameObject mySprite;
	
	private float maxHeight;
	private float minHeight;
	private float speed;
	
	public int direction = 1;
	
	private bool moveDown = true;
	
	// Use this for initialization
	void Start () {
		// Integer Random.Range excludes the upper bound, so speed is 100 to 119. Speed divides the
		// bob step, so at 100 the iceberg moves 0.01 units per second.
		speed = Random.Range (100, 120);
		
		maxHeight = Random.Range (-93, -96) / 100f;
		minHeight = Random.Range (-89, -88) / 100f;
		
		if ((icebergSprite_1 != null) && (icebergSprite_2 != null)) {
			if (Random.Range (0, 2) == 0) {
				gameObject.GetComponent<SpriteRenderer>().sprite = icebergSprite_1;
			} else {
				gameObject.GetComponent<SpriteRenderer>().sprite = icebergSprite_2;
			}
		}
		
		SetDirection();
	}
	
	// Update is called once per frame
	void Update () {
		// Below maxHeight it turns upward and above minHeight it turns downward, so it oscillates
		// in the band between them.
		if (transform.localPosition.y < maxHeight) {
			moveDown = false;
		}
		if (transform.localPosition.y > minHeight) {
			moveDown = true;
		}
		if (moveDown == true) {
			transform.Translate(Vector3.down * Time.deltaTime / speed);
		}
		if (moveDown == false) {
			transform.Translate(Vector3.up * Time.deltaTime / speed);
		}
		// Sideways drift is a fixed 0.05 units per second in the current direction.
		transform.Translate(direction * Vector3.right * Time.deltaTime / 20);
		
		SetDirection();
	}
	
	private void SetDirection() {
		if (transform.position.x < -1.0f) {
			direction = 1;
		}
		if (transform.position.x > 1.0f) {
			direction = -1;
		}
	}
}

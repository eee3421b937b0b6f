/*
 * Spawns two iceberg copies at random x (-0.8 to 0.8) and z (-1.5 to 0.5), at the prefab's height;
 * the first heads left and the second right.
 */
using UnityEngine;

public class IcebergFieldControl : MonoBehaviour {
	
	public GameObject iceberg;
	
	// Use this for initialization
	void Start () {
		
		for (int i=0; i<=1; i++) {
			GameObject curIceberg;
			curIceberg = Instantiate (iceberg, new Vector3 (Random.Range(-0.8f, 0.8f), iceberg.transform.position.y, Random.Range(-1.5f, 0.5f)), iceberg.transform.rotation) as GameObject;
			if (i == 0) {
				// Spawn x stays inside ±1, so SetDirection keeps these directions until the
				// iceberg reaches an edge.
				curIceberg.GetComponent<IcebergControl>().direction = -1;
			}
			if (i == 1) {
				curIceberg.GetComponent<IcebergControl>().direction = 1;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

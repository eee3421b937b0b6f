/*
 * Mirrors the stored "soundOn" preference onto the global audio pause every frame and on focus
 * changes, pausing for 0 and resuming for 1.
 */
using UnityEngine;

public class SoundCheck : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (PlayerPrefs.GetInt("soundOn")==0)
		{
			AudioListener.pause = true;
			return  ;

		}
		
		if (PlayerPrefs.GetInt("soundOn")==1)
		{
			AudioListener.pause = false;
			return  ;

		}


	}

	void OnApplicationFocus () {
		
		if (PlayerPrefs.GetInt("soundOn")==0)
		{
			AudioListener.pause = true;
			return  ;
			
		}
		
		if (PlayerPrefs.GetInt("soundOn")==1)
		{
			AudioListener.pause = false;
			return  ;
			
		}
		
		
		
	}
}

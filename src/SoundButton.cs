/*
 * Keeps a sound toggle's on and off sprites and the global audio pause in step with the integer
 * preference "soundOn" (1 plays, 0 pauses). Each frame, a click that raycasts onto the collider
 * named SoundButton flips the stored value, and then the pause and sprites are reapplied from it.
 */
using UnityEngine;

public class SoundButton : MonoBehaviour {

	public GameObject soundSpriteOn;
	public GameObject soundSpriteOff;


	// Use this for initialization
	void Start () {

		// A missing key reads as 0, so a first run starts paused with the off sprite shown.
		if (PlayerPrefs.GetInt("soundOn")==1)
		{
			AudioListener.pause = false;
			soundSpriteOn.SetActive(true);
			soundSpriteOff.SetActive(false);

		}

		if (PlayerPrefs.GetInt("soundOn")==0)
		{
			AudioListener.pause = true;
			soundSpriteOn.SetActive(false);
			soundSpriteOff.SetActive(true);

		}



}

	void PressMe(){
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit))
			{
				if (hit.collider.gameObject.name == "SoundButton")
				{	
					
					// The else stops the freshly written 0 from being flipped straight back to 1
					// by the same click.
					if (PlayerPrefs.GetInt("soundOn")==1)
					{
						PlayerPrefs.SetInt("soundOn", 0);
						soundSpriteOn.SetActive(false);
						soundSpriteOff.SetActive(true);
						
					}
					
					else
					if (PlayerPrefs.GetInt("soundOn")==0)

					{
						PlayerPrefs.SetInt("soundOn", 1);
						soundSpriteOn.SetActive(true);
						soundSpriteOff.SetActive(false);
						
						
					}

				}


			}

		}


	}
	void Update () {
		PressMe();

		if (PlayerPrefs.GetInt("soundOn")==1)
		{
			AudioListener.pause = false;
			soundSpriteOn.SetActive(true);
			soundSpriteOff.SetActive(false);
			
		}
		
		if (PlayerPrefs.GetInt("soundOn")==0)
		{
			AudioListener.pause = true;
			soundSpriteOn.SetActive(false);
			soundSpriteOff.SetActive(true);
			
		}
	}

}

/*
 * Reveals a GUIText's own text one character at a time after a countdown. Start stores and clears
 * the text, Update starts the typing coroutine once the delay runs out, and the coroutine sets
 * typing to false after the last letter.
 */
using UnityEngine;
using System.Collections;

public class AutoType : MonoBehaviour {

	public float startDelay;
	public AudioClip sound;
	public float letterPause = 0.2f;
	
	private int count;
	string message;
	public bool typing = true;
	
	bool startTimer = true;
	
	
	// Use this for initialization
	void Start () {
		message = guiText.text;
		guiText.text = "";
	}
	
	// Update is called once per frame
	void Update () {
	
		if(startTimer == true)
		{
			if(startDelay > 0)
			{
				startDelay -= Time.deltaTime;
			}
			
			if(startDelay <= 0)
			{
				StartCoroutine(TypeText());
				startTimer = false;
			}
		
		}
	}
	
	IEnumerator TypeText()
	{
		foreach (char letter in message.ToCharArray())
		{
			
			guiText.text += letter;	
			count++;
			if(sound)
				audio.PlayOneShot(sound);
			
			if(count == message.Length)
			{
				count = 0;
				typing = false;
			}
			yield return 0;
			// Each letter waits one frame plus letterPause seconds, so at 0.2 a 10-letter message
			// takes a little over two seconds.
			yield return new WaitForSeconds(letterPause);
		}
	}
	
	
}

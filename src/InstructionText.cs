/*
 * Wraps the localized instruction text into lines of at most 43 characters, breaking after the
 * last space, and shows it under a localized title.
 */
using UnityEngine;

public class InstructionText : MonoBehaviour {
	
	public GUIText titleText;
	public GUIText instructionText;
	
	private string tempString;
	private string instruction;
	private int count;
	private int lineLength;
	private int whitespacePosition;
	private int wordLength;
	
	void Start () 
	{
		titleText.text = Syladex.Localization.GetString("InstructionTitle");
		instruction = Syladex.Localization.GetString("Instruction");
		foreach (char c in instruction) 
			{	
				// tempString starts null, and appending to null gives just the character.
				tempString += c;
				count++;
				lineLength++;
				wordLength++;
				
					if (char.IsWhiteSpace(c) && !c.Equals('\n'))
					{
						// Saves the index just past this space, where a break would go, and
						// restarts the word count.
						whitespacePosition = tempString.Length;
						wordLength = 0;
					}
					
					if (c.Equals('\n')) 
					{
						lineLength = 0;
					}
					
					// Example: a 5-letter word ending at column 43 gets "\n" after its space, so
					// the new line starts at length 5.
					if (lineLength == 43)
					{
						if (whitespacePosition != tempString.Length && wordLength < lineLength) {
							tempString = tempString.Insert(whitespacePosition, "\n");
							lineLength = wordLength;
						}
						else {
							// The 43rd character is a space, or one word fills the line, so the
							// break goes here.
							tempString += "\n";
							lineLength = 0;
						}	
					}
					
				if (tempString.Length == count)
				{
					count = 0;
				}
			}
			instructionText.text = tempString;
			
				
	}

	// Update is called once per frame
	void Update () 
	{
	}
}

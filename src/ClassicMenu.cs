using UnityEngine;

public class ClassicMenu : MonoBehaviour {

	public GameObject crossLevelControl;

	public GUIText classicGameTitle;
	public GUIText classicGameDescription;
	public GUIText classicGameRecord;
	public GUIText classicGameButtonText;
	
	
	string tempString;
	string missionDescription;
	private int count=0;
	private int lineLength;
	private int whitespacePosition = 0;
	private int wordLength = 0;
	// Use this for initialization
	void Start () {

		
		classicGameTitle.text = Syladex.Localization.GetString("classicGameTitle");
		missionDescription = Syladex.Localization.GetString("classicGameDescription");
		classicGameRecord.text = Syladex.Localization.GetString("classicGameRecord");
		classicGameButtonText.text = Syladex.Localization.GetString("classicGameButtonText");

		//Авторюхтер потому что тупой и не умеет делать перенос слов
		foreach (char c in missionDescription)
		{
			tempString += c;	
			count++;
			lineLength++;
			wordLength++;
			//Если текущий символ пробел или табуляция
			if (char.IsWhiteSpace(c) & (c.Equals('\n') == false))
			{
				whitespacePosition = tempString.Length;
				wordLength = 0;
			}

			if (c.Equals('\n'))
			{
				lineLength = 0;
			}

			//Если длинна строки равна 43 и последняя буква не пробел
			if (lineLength == 43)
			{
				if (whitespacePosition != tempString.Length && wordLength < lineLength)
				{
					tempString = tempString.Insert (whitespacePosition,"\n");
					lineLength=wordLength;
				}
				else
				{
					tempString += "\n"; 
					lineLength=0;
				}
			}
		
			if (tempString.Length == count)
			{
				count = 0;
			}

		}	

		classicGameDescription.text = tempString;

	}
	
	// Update is called once per frame
	void Update () 
    {

		crossLevelControl.GetComponent<CrossLevelControl>().missionType = CrossLevelControl.MissionType.classic;


    }
}

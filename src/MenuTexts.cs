/*
 * Fills the four menu button labels with localized strings once, at Start, so later language
 * changes are not picked up until Start runs again.
 */
using UnityEngine;

public class MenuTexts : MonoBehaviour {
	
	public GUIText classicButton;
	public GUIText careerButton;
	public GUIText instructionButton;
	public GUIText startMissionButtonText;
	
	// Use this for initialization
	void Start () {
		classicButton.text = Syladex.Localization.GetString ("classicGameButton");
		careerButton.text = Syladex.Localization.GetString ("careerGameButton");
		instructionButton.text = Syladex.Localization.GetString ("instructionButton");
		startMissionButtonText.text = Syladex.Localization.GetString ("briefingGameFrameStartMissionButton");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

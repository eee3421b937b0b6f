/*
 * Fills the confirm menu's header, accept and decline labels with localized strings once, at
 * start.
 */
using UnityEngine;

public class ConfirmMenuText : MonoBehaviour {

	public GUIText confirmMenuHeaderText;
	public GUIText acceptButtonText;
	public GUIText exitButtonText;
	public GameObject pauseButton;
	// Use this for initialization
	void Start () {
		confirmMenuHeaderText.text = Syladex.Localization.GetString("pauseMenuButtonConfirmMenuHeader");
		acceptButtonText.text = Syladex.Localization.GetString("pauseMenuButtonAccept");
		exitButtonText.text = Syladex.Localization.GetString("pauseMenuButtonDecline");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

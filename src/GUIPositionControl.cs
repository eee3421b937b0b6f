using UnityEngine;

public class GUIPositionControl : MonoBehaviour {

    public GameObject missionGUI;
    public GameObject missionGUIPosition;
    public GameObject pauseButton;
    public GameObject gameMenu;

    

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        print(Screen.width);
    }
}

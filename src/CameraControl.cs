/*
 * Turns this object around its vertical axis from the arrow keys, or from a held click on objects
 * named RotateRight and RotateLeft, and keeps the yaw roughly between 165 and 195 degrees. An
 * audio source loops while it turns. Input is read in FixedUpdate, so the speed is 0.3 degrees per
 * physics step rather than per frame.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {

    private Transform CameraStand;
    private Vector3 waveDirection = Vector3.up;
	public Camera MyCamera;

	// Use this for initialization
	void Start () 
    {
        CameraStand = this.transform;
	}
	
	// Update is called once per frame
	void Update ()
    {

    }

    void FixedUpdate()
    {
        Control();
    }

    void WaveEffect()
    {
        if (Camera.main.transform.localPosition.y >= -0.19f)
        {
            waveDirection *= -1;
        }

        if (Camera.main.transform.localPosition.y <= -0.2f)
        {
            waveDirection *= -1;
        }

        Camera.main.transform.Translate(waveDirection * 0.003f * Time.deltaTime);
    }

    void Control()
    {
        // The limit is checked before rotating, so the yaw can pass it by up to one step: at 194.9
        // it becomes 195.2 and then stops.
        if (Input.GetKey(KeyCode.RightArrow) & CameraStand.eulerAngles.y <= 195)
        {
            CameraStand.Rotate(0, 0.3f, 0);
            RotationSound(true);
        }

        if (Input.GetKey(KeyCode.LeftArrow) & CameraStand.eulerAngles.y >= 165)
        {
            CameraStand.Rotate(0, -0.3f, 0);
            RotationSound(true);
        }

		if (Input.GetMouseButton(0))
		{
			Ray ray = MyCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit; 
			if(Physics.Raycast(ray, out hit))
            {
                if (hit.collider.gameObject.name == "RotateRight" & CameraStand.eulerAngles.y <= 195)
				{
					CameraStand.Rotate(0, 0.3f, 0);
                    RotationSound(true);
                }

				if (hit.collider.gameObject.name == "RotateLeft" & CameraStand.eulerAngles.y >= 165)
				{
					CameraStand.Rotate(0, -0.3f, 0);
                    RotationSound(true);
                }
            }
		}
        else if (!Input.GetKey(KeyCode.RightArrow) & !Input.GetKey(KeyCode.LeftArrow))
        {
            RotationSound(false);
        }

    }

    void RotationSound(bool play)
    {
        if (play && !audio.isPlaying)
        {
            audio.Play();
        }
        if (!play && audio.isPlaying)
        {
            audio.Stop();
        }
    }
}

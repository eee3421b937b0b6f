/*
 * Registers the canvas on Main and picks the CanvasScaler reference resolution from the screen
 * orientation once, at Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Crosspromo
{
    public class CrosspromoCanvas : MonoBehaviour
    {
        void Awake()
        {
            Main.CrosspromoCanvas = this.gameObject;
            GetCurrentResolution();
        }

        void GetCurrentResolution()
        {
            // Landscape uses 1920x1080, while portrait or square uses 1080x1920; a 1280x720 screen
            // gets 1920x1080. The orientation is not checked again later.
            if (Screen.width > Screen.height)
            {
                Main.CrosspromoCanvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1920, 1080);
            }
            else
            {
                Main.CrosspromoCanvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);
            }
        }
    }
}

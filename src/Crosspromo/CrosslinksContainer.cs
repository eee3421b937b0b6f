/*
 * Publishes its horizontal and vertical cross-links panels to Main in Awake, before Start runs on
 * the scene's objects, so Coin can open them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Crosspromo
{
    public class CrosslinksContainer : MonoBehaviour
    {
        public GameObject CrossLinksHorizontal;
        public GameObject CrossLinksVertical;

        void Awake() {
            Main.CrosslinksHorizontal = CrossLinksHorizontal;
            Main.CrosslinksVertical = CrossLinksVertical;
        }
    }
}

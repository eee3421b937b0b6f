/*
 * Spins two circles about the z axis every frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Crosspromo
{
    public class LoadingAnimation : MonoBehaviour
    {
        public GameObject OuterCircle;
        public GameObject InnerCircle;

        void Update()
        {
            // Scaling by deltaTime gives 100 and 80 degrees per second at any frame rate, and the
            // different rates make the circles drift apart.
            OuterCircle.transform.Rotate(0, 0, -100 * Time.deltaTime);
            InnerCircle.transform.Rotate(0, 0, -80 * Time.deltaTime);
        }
    }
}

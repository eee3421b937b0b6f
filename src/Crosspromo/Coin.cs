/*
 * A coin UI element that opens the cross-links panel and plays a spin-down on its Animator. At
 * Start it registers itself and its screen position on Main. CurrentState serialises the actions:
 * opening and pausing act only in Idle. Each speed-ramp coroutine returns the state to Idle when
 * it ends, so a second click during a ramp is ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Crosspromo
{
    public class Coin : MonoBehaviour
    {
        /// <summary>
        /// Written by the coroutines and by QuickTurnBehaviour; any state other than Idle blocks
        /// OpenCrosslinksPanel and SetZeroSpeed.
        /// </summary>
        public CoinState CurrentState;
        public Camera MainCamera;

        public enum CoinState
        {
            Idle = 0,
            QuickTurn = 1,
            TurnDown = 2,
            OpenPanel = 3
        }

        void Start()
        {
            Main.SyladexCoin = this;
            Debugger.Log("Позиция монетки:" + RectTransformUtility.WorldToScreenPoint(null, transform.position));
            // The stored point is projected with MainCamera, while the value logged above uses no
            // camera.
            Main.SyladexCoinScreenPosition = RectTransformUtility.WorldToScreenPoint(MainCamera, transform.position);
        }

        void Update()
        {
            QuickTurnBehaviour();
        }

        void QuickTurnBehaviour()
        {
            // The state switches to TurnDown right after the coroutine starts, so the next frame's
            // Update does not start a second one.
            if (CurrentState == CoinState.QuickTurn)
            {
                StartCoroutine(TurnDown());
                CurrentState = CoinState.TurnDown;
            }
        }

        public void OpenCrosslinksPanel()
        {
            if (CurrentState == CoinState.Idle)
            {
                StartCoroutine(OpenCrossLinkPanel());
                CurrentState = CoinState.OpenPanel;
            }
        }

        public void SetZeroSpeed() {
            if (CurrentState == CoinState.Idle)
            {
                // Acts only from Idle; the animator stays paused for 10 seconds until SetSpeed1
                // sets its speed back to 1.
                this.gameObject.GetComponent<Animator>().speed = 0;
                StartCoroutine(SetSpeed1());
            }
                
        }

        /// <summary>
        /// Steps the Animator speed through 5, 4, 3, 2 and 1 with 0.2 s waits, so the slowdown
        /// takes 0.8 s before the state returns to Idle.
        /// </summary>
        IEnumerator TurnDown()
        {

            float Interval = 0.2f;

            this.gameObject.GetComponent<Animator>().speed = 5;

            yield return new WaitForSeconds(Interval);

            this.gameObject.GetComponent<Animator>().speed = 4;

            yield return new WaitForSeconds(Interval);

            this.gameObject.GetComponent<Animator>().speed = 3;

            yield return new WaitForSeconds(Interval);

            this.gameObject.GetComponent<Animator>().speed = 2;

            yield return new WaitForSeconds(Interval);

            this.gameObject.GetComponent<Animator>().speed = 1;

            CurrentState = CoinState.Idle;
        }

        IEnumerator OpenCrossLinkPanel()
        {
            // Screens wider than they are tall get the horizontal panel: 1920x1080 activates
            // CrosslinksHorizontal and 1080x1920 activates the vertical one. Both objects must
            // already be stored on Main, which CrosslinksContainer does in Awake.
            if (Screen.width > Screen.height)
            {
                Main.CrosslinksHorizontal.SetActive(true);
            }
            else {
                Main.CrosslinksVertical.SetActive(true);
            }

            // The same 0.8 s speed ramp as TurnDown; the state stays OpenPanel until the ramp
            // finishes.
            float Interval = 0.2f;

            this.gameObject.GetComponent<Animator>().speed = 5;

            yield return new WaitForSeconds(Interval);

            this.gameObject.GetComponent<Animator>().speed = 4;

            yield return new WaitForSeconds(Interval);

            this.gameObject.GetComponent<Animator>().speed = 3;

            yield return new WaitForSeconds(Interval);

            this.gameObject.GetComponent<Animator>().speed = 2;

            yield return new WaitForSeconds(Interval);

            this.gameObject.GetComponent<Animator>().speed = 1;

            CurrentState = CoinState.Idle;
        }

        IEnumerator SetSpeed1() {

            float Interval = 10f;

            yield return new WaitForSeconds(Interval);

            this.gameObject.GetComponent<Animator>().speed = 1;
        }
    }
}

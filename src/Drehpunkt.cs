/*
 * Shows a pivot marker while a rotation gesture is in progress and hides it 0.3 seconds after the
 * gesture ends. With more than one Unity touch, the second touch's phase drives it. Otherwise the
 * joystickAktiv flag, more than two Lean fingers, or a held right or middle mouse button shows it,
 * and releasing them starts the delayed hide. The marker is hidden whenever the camera object is
 * inactive.
 */
using Lean.Touch;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Drehpunkt : MonoBehaviour
{
    [Header("Drehpunkt GameObject")]
    public GameObject drehpunktGameObject;
    [Header("Kamera")]
    public Camera camera;
    private IEnumerator coroutineDrehpunkt;
    /// <summary>
    /// This is true while the marker should be visible, and it stops the else branch from showing
    /// again or restarting the hide each frame.
    /// </summary>
    private bool drehpunktAktiv;
    public bool joystickAktiv;

    // Start is called before the first frame update
    void Start()
    {
        drehpunktGameObject.SetActive(false);
        coroutineDrehpunkt = DrehpunktAusblenden();
    }

    // Update is called once per frame
    void Update()
    {
        if (!camera.gameObject.activeSelf)
        {
            if (drehpunktGameObject.activeSelf)
            {
                drehpunktGameObject.SetActive(false);
            }

        }
        else
        {

            if (Input.touchCount > 1)
            {
                // Index 1 is the second touch; Began and Moved show the marker, Stationary changes
                // nothing, and Ended starts the delayed hide.
                Touch touch = Input.GetTouch(1);

                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        StopCoroutine(coroutineDrehpunkt);
                        drehpunktAktiv = true;
                        if (!drehpunktGameObject.activeSelf)
                        {

                            drehpunktGameObject.SetActive(true);
                        }
                        break;
                    case TouchPhase.Moved:
                        drehpunktAktiv = true;
                        if (!drehpunktGameObject.activeSelf)
                        {

                            drehpunktGameObject.SetActive(true);
                        }
                        break;
                    case TouchPhase.Stationary:
                        break;
                    case TouchPhase.Ended:
                        StopCoroutine(coroutineDrehpunkt);
                        StartCoroutine(DrehpunktAusblenden());
                        break;
                }
            }
            else
            {
                List<LeanFinger> fingers = LeanTouch.Fingers;

                if (joystickAktiv == true || fingers.Count > 2 || Input.GetKey(KeyCode.Mouse1) || Input.GetKey(KeyCode.Mouse2))
                {
                    // Showing happens once per activation, and the return skips the hide check in
                    // the same frame.
                    if (drehpunktAktiv == false)
                    {
                        StopCoroutine(coroutineDrehpunkt);
                        drehpunktAktiv = true;
                        drehpunktGameObject.SetActive(true);
                        return;
                    }

                }
                // The hide starts only when no joystick or rotation mouse button is active and
                // fewer than two Lean fingers remain.
                if (joystickAktiv == false && !Input.GetKey(KeyCode.Mouse1) && !Input.GetKey(KeyCode.Mouse2))
                {
                    // Hiding starts only once fewer than two Lean fingers remain and no joystick
                    // or rotation mouse button is active.
                    if (fingers.Count < 2)
                    {
                        if (drehpunktAktiv == true)
                        {
                            StopCoroutine(coroutineDrehpunkt);
                            StartCoroutine(DrehpunktAusblenden());
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// After 0.3 seconds this clears the flag and hides the marker, unless a stop has ended it
    /// first.
    /// </summary>
    private IEnumerator DrehpunktAusblenden()
    {
        yield return new WaitForSeconds(0.3f);

        drehpunktAktiv = false;
        drehpunktGameObject.SetActive(false);
    }


}

using Lean.Touch;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Changes the camera field of view from the mouse wheel, the zoom joystick or a two-finger pinch,
/// always clamped to 1..100 degrees.
/// </summary>
public class PinchAndZoom : MonoBehaviour
{
    public Camera cam;
    private float MouseZoomSpeed = 1f;
    private float TouchZoomSpeed = 0.05f;
    private float ZoomMinBound = 1f;
    private float ZoomMaxBound = 100f;

    private Camera3DBewegung camera3DBewegung;
    private Camera3DBewegungBeleuchtungswand camera3DBewegungBeleuchtungswand;

    bool joystickRotation;
    bool joystickLinieEntlang;

    private ZoomJoystick zoomJoystick;

    protected float YaxisZoom;

    private float xAccumulator = 0;
    private const float Snappiness = 10;

    private List<RectTransform> _uiElements;


    void Start()
    {
        zoomJoystick = FindObjectOfType<ZoomJoystick>();
    }

    void OnEnable()
    {
        camera3DBewegung = GameObject.FindAnyObjectByType<Camera3DBewegung>();
        camera3DBewegungBeleuchtungswand = GameObject.FindAnyObjectByType<Camera3DBewegungBeleuchtungswand>();
        
    }

    void Update()
    {
        //Mit Mausrad des Pc's vergrößern und verkleinern
        if (PlayerPrefs.GetString("OS") == "windows" || PlayerPrefs.GetString("OS") == "mac")
        {
            float mouseWheelMagnitudeDiff = 0;
            if (!IsMouseOverUIWithIgnores())
            {
                // Sign flipped so scrolling up lowers the field of view, which zooms in.
                mouseWheelMagnitudeDiff = -Input.mouseScrollDelta.y; // Positive values means mouse wheel scroll up, negative value means scroll down
            }

            // Lerping toward the wheel input eases in and out instead of jumping; at 60 fps each
            // frame moves about 10/60, or a sixth, of the remaining gap.
            xAccumulator = Mathf.Lerp(xAccumulator, mouseWheelMagnitudeDiff, Snappiness * Time.deltaTime);
            if (PlayerPrefs.GetString("OS") == "windows")
            {
                // Once set to 3 on windows, this speed is also used by the joystick zoom below and
                // is never reset.
                MouseZoomSpeed = 3;
            }
            Zoom(xAccumulator, MouseZoomSpeed);
        }



        if (zoomJoystick != null && zoomJoystick.wurdeGedruckt)
        {
            // Example: full upward deflection gives -0.12 per frame before smoothing, a slight
            // zoom in.
            YaxisZoom = -zoomJoystick.Vertical * 0.12f;

            xAccumulator = Mathf.Lerp(xAccumulator, YaxisZoom, Snappiness * Time.deltaTime);
            Zoom(xAccumulator, MouseZoomSpeed);
        }


        //Mit 2 Fingern vergrößern und verkleinern
        if (Input.touchSupported)
        {
            //manchmal ist nach den beiden Zeilen camera3DBewegung null, Try catch hilft.
            try
            {
                joystickRotation = false;
                joystickLinieEntlang = false;

                if (camera3DBewegung != null)
                {
                    joystickRotation = camera3DBewegung.rotationJoystick.wurdeGedruckt;
                    joystickLinieEntlang = camera3DBewegung.entlangLinieJoystick.wurdeGedruckt;
                }
                else if (camera3DBewegungBeleuchtungswand != null)
                {
                    joystickRotation = camera3DBewegungBeleuchtungswand.rotationJoystick.wurdeGedruckt;
                    joystickLinieEntlang = camera3DBewegungBeleuchtungswand.entlangLinieJoystick.wurdeGedruckt;
                }


                if (Input.touchCount == 2)
                {
                    // Pinch is skipped when either joystick is held, because then at least one of
                    // the touches belongs to a joystick.
                    if (!joystickRotation && !joystickLinieEntlang)
                    {
                        //store both touches
                        Touch touchZero = Input.GetTouch(0);
                        Touch touchOne = Input.GetTouch(1);

                        //find the position in the previous frame of each touch
                        Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                        Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

                        //find the magnitude of the vektor (the distance) between the touches in each frame
                        float previousDeltaMagnitude = Vector2.Distance(touchZeroPrevPos, touchOnePrevPos);
                        float deltaMagnitude = Vector2.Distance(touchZero.position, touchOne.position);

                        //find the distance distance delta between frames
                        float deltaMagnitudeDiff = previousDeltaMagnitude - deltaMagnitude;

                        //change the FoV with deltaMagnitudeDiff
                        Zoom(deltaMagnitudeDiff, TouchZoomSpeed);
                    }

                }
            }
            catch (Exception e)
            {

            }

        }
        
    }

    /// <summary>
    /// Hits on objects with MouseZoomErlauben are dropped, so the wheel still zooms over those UI
    /// elements but not over other UI.
    /// </summary>
    private bool IsMouseOverUIWithIgnores()
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = Input.mousePosition;
        var raycastResults = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, raycastResults);

        for (int index = 0; index < raycastResults.Count; index++)
        {
            var curRaysastResult = raycastResults[index];
            if (curRaysastResult.gameObject.GetComponent<MouseZoomErlauben>() != null)
            {
                raycastResults.RemoveAt(index);
                // Steps back after RemoveAt so the element shifted into this slot is not skipped.
                index--;
            }
        }
        return raycastResults.Count > 0;
    }


    private void Zoom(float deltaMagnitudeDiff, float speed)
    {
        //change the camera FoV with deltaMagnitudeDiff
        cam.fieldOfView += deltaMagnitudeDiff * speed;

        //make sure it stays within bounds
        cam.fieldOfView = Mathf.Clamp(cam.fieldOfView, ZoomMinBound, ZoomMaxBound);
    }
}

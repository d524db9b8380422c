/*
 * Moves a placement marker each frame to wherever a ray from the screen centre hits any AR
 * trackable. Its first child stays hidden until the first hit. Once shown, it stays visible and
 * keeps its last pose on frames that hit nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.XR.ARFoundation;
using UnityEngine.XR.ARSubsystems;

public class VisualARObjectDummy : MonoBehaviour
{
    private ARRaycastManager rayManager;
    private GameObject visual;


    void Start()
    {
        rayManager = FindObjectOfType<ARRaycastManager>();
        visual = transform.GetChild(0).gameObject;

        visual.SetActive(false);
    }

    void Update()
    {
        List<ARRaycastHit> arHit = new List<ARRaycastHit>();
        rayManager.Raycast(new Vector2(Screen.width / 2, Screen.height / 2), arHit, TrackableType.AllTypes);

        if (arHit.Count > 0)
        {
            transform.position = arHit[0].pose.position;
            transform.rotation = arHit[0].pose.rotation;

            if (visual.activeInHierarchy == false)
            {
                visual.SetActive(true);
            }
        }
    }
}

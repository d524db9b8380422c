using Microsoft.Win32.SafeHandles;
using UnityEngine;

/// <summary>
/// Drags the object with the mouse along an axis-aligned plane and checks its drop target.
/// </summary>
public class TestBewegung : MonoBehaviour
{
    public enum DragPlane { XY, XZ, YZ } //Defines values for manipulation drag axis

    [Header("Standardwert: XY-Ebene")]
    public DragPlane DragPlaneType;

    [Header("Wert der fixeb Achse während des Ziehens")]
    public float OtherAxisValue;

    [Header("Bewegen erlaubt")]
    [SerializeField] private bool _dragAllowed;

    private Vector3 _screenPoint;

    private Vector3 _offset;

    private Vector3 _initialPos;

    private Vector3 _resetPos;

    private Plane _dragPlane;

    private bool _dropped;

    private PlaceObjectOnPlane placeObjectOnPlane;

    public GameObject zielObject;
    public GameObject collisionObject;

    // Start is called before the first frame update
    void Start()
    {
        placeObjectOnPlane = FindObjectOfType<PlaceObjectOnPlane>();

        _initialPos = transform.position; //Stores initial position

        //Set the plane along which you want to drag.
        switch (DragPlaneType)
        {
            case DragPlane.XY:
                // Plane(normal, point): the XY plane lies at z = OtherAxisValue. XZ below uses y
                // and YZ uses x.
                _dragPlane = new Plane(Vector3.forward, Vector3.forward * OtherAxisValue);
                break;
            case DragPlane.XZ:
                _dragPlane = new Plane(Vector3.up, Vector3.up * OtherAxisValue);
                break;
            case DragPlane.YZ:
                _dragPlane = new Plane(Vector3.right, Vector3.right * OtherAxisValue);
                break;
        }
    }
    private void OnMouseDown()
    {
        if (_dragAllowed)
        {
            _dropped = false;

            //To be used while dragging the object. Object moves relative to the initial position
            _screenPoint = Camera.main.WorldToScreenPoint(transform.position);
            _offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, _screenPoint.z));

            // Requires a PlaceObjectOnPlane in the scene. Its hit height becomes OtherAxisValue
            // for every plane type, even where that value sets z or x.
            Pose placementPose = placeObjectOnPlane.hitPose;
            OtherAxisValue = placementPose.position.y;

            //Set the plane along which you want to drag.
            switch (DragPlaneType)
            {
                case DragPlane.XY:
                    _dragPlane = new Plane(Vector3.forward, Vector3.forward * OtherAxisValue);
                    break;
                case DragPlane.XZ:
                    _dragPlane = new Plane(Vector3.up, Vector3.up * OtherAxisValue);
                    break;
                case DragPlane.YZ:
                    _dragPlane = new Plane(Vector3.right, Vector3.right * OtherAxisValue);
                    break;
            }
        }      
    }

    private void OnMouseDrag()
    {
        if (_dragAllowed)
        {
            //A ray to be cast from camera through the direction of the mouse cursor.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            float distance;

            // Raycast fails when the ray is parallel to the plane or the plane is behind the
            // camera; the object then stays put.
            if (_dragPlane.Raycast(ray, out distance))
            {
                //Sets the position of the object linked with the script to the position of the ray
                transform.position = ray.GetPoint(distance);
                Debug.Log("ray.GetPoint(distance) " + ray.GetPoint(distance));
            }
        }
    }

    private void OnMouseUp()
    {
        // Set even when dragging is not allowed.
        _dropped = true;

        // If zielObject is unassigned, a null collisionObject also counts as a match.
        if (collisionObject == zielObject)
        {
            Debug.Log("Boden richtig positioniert");
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("Kollision: " + other.name);
        // Only the last trigger entered is kept.
        collisionObject = other.gameObject;
    }

    private void OnTriggerExit(Collider other)
    {
        // Any exit clears it, even while another trigger still overlaps.
        collisionObject = null;
    }
}

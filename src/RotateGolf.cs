/*
 * Spins the object about the world Y axis while it is dragged with one touch or the left mouse
 * button, then lets the spin coast and slow down in Update after release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using static UnityEngine.EventSystems.EventTrigger;

public class RotateGolf : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [Header("Rotationsgeschwindigkeit in Verhältnis zu den Weg des Verschiebens")]
    public float rotationSpeed;
    [Header("Die Nachbewegung nach den Loslassen")]
    public float rotationDamping;

    private float _rotationVelocity;
    private float verticalPosStart = 40;
    private float verticalPos;
    private bool _dragged = false;


    public void OnBeginDrag(PointerEventData eventData)
    {
        if (Input.touchCount == 1 || Input.GetMouseButton(0))
        {
            _dragged = true;
            verticalPosStart = eventData.delta.y;
        }
        
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (Input.touchCount == 1 || Input.GetMouseButton(0))
        {
            // Velocity is this frame's horizontal pointer movement times rotationSpeed; e.g.
            // delta.x 10 with rotationSpeed 0.5 turns 5 degrees, and the last value is kept for
            // coasting.
            _rotationVelocity = eventData.delta.x * rotationSpeed;
            transform.Rotate(new Vector3(0, -_rotationVelocity, 0), Space.World);
        }
        
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        _dragged = false;
        if (Input.touchCount == 1 || Input.GetMouseButton(0))
        {
            verticalPos = verticalPosStart - eventData.delta.y;
        }

    }

    void Update()
    {
        // Coasting runs only once a drag has ended and while velocity isn't roughly zero, and
        // pauses while any touch or the left mouse button is down.
        if (!_dragged && !Mathf.Approximately(_rotationVelocity, 0.0f))
        {
            if (Input.touchCount == 0 && !Input.GetMouseButton(0))
            {
                // Shrinks the velocity by rotationDamping per second; e.g. velocity 2, damping 4
                // and deltaTime 0.02 give delta 0.08, leaving 1.92.
                float delta = Mathf.Min(Mathf.Sign(_rotationVelocity) * Time.deltaTime * rotationDamping, Mathf.Sign(_rotationVelocity) * _rotationVelocity);
                _rotationVelocity -= delta;

                transform.Rotate(new Vector3(0, -_rotationVelocity, 0), Space.World);
            }
            
        }
    }
}

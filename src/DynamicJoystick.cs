using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Joystick whose background appears where the pointer goes down, hides on release, and is dragged
/// along once the handle is pulled past MoveThreshold.
/// </summary>
public class DynamicJoystick : Joystick
{
    [SerializeField] private float moveThreshold = 1;

    /// <summary>
    /// The setter stores the absolute value, so a negative threshold such as -2 becomes 2.
    /// </summary>
    public float MoveThreshold { get { return moveThreshold; } set { moveThreshold = Mathf.Abs( value ); } }
    
    protected override void Start()
    {
        // Routes the Inspector value through the setter so a negative serialized value is also
        // made positive.
        MoveThreshold = moveThreshold;
        base.Start();
        background.gameObject.SetActive( false );
    }

    public override void OnPointerDown( PointerEventData eventData )
    {
        background.anchoredPosition = ScreenPointToAnchoredPosition( eventData.position );
    background.gameObject.SetActive( true );
        base.OnPointerDown( eventData );
    }
    
    public override void OnPointerUp( PointerEventData eventData )
    {
        background.gameObject.SetActive( false );
        base.OnPointerUp( eventData );
    }

    protected override void HandleInput( float magnitude, Vector2 normalised, Vector2 radius, Camera cam )
    {
        if( magnitude > moveThreshold )
        {
            // Moves the background by the overshoot: magnitude 1.5, threshold 1, normalised (1,0)
            // and radius (100,100) give (50,0).
            Vector2 difference = normalised * ( magnitude - moveThreshold ) * radius;
            background.anchoredPosition += difference;
        }
        base.HandleInput( magnitude, normalised, radius, cam );
    }
}

using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Joystick whose background stays hidden until a pointer goes down, is then placed under the
/// pointer and shown, and hides again on release. Unlike DynamicJoystick, it stays where it was
/// placed during a drag.
/// </summary>
public class FloatingJoystick : Joystick
{
    protected override void Start()
    {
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
}

using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Adds nothing to Joystick and behaves exactly as the base class.
/// </summary>
public class FixedJoystick : Joystick
{
    
}

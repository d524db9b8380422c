using UnityEngine;

/// <summary>
/// On each physics step, turns the joystick's vertical and horizontal values into a force along
/// world Z and X on the rigidbody.
/// </summary>
public class JoystickPlayerExample : MonoBehaviour
{
	public float speed;
	public VariableJoystick variableJoystick;
	public Rigidbody rb;
	
	public void FixedUpdate ()
	{
		Vector3 direction = Vector3.forward * variableJoystick.Vertical + Vector3.right * variableJoystick.Horizontal;
		// VelocityChange ignores the body's mass, so speed scales the velocity added per step
		// directly.
		rb.AddForce (direction * speed * Time.fixedDeltaTime, ForceMode.VelocityChange);
	}
}

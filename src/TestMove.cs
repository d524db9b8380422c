/*
 * Drags the object across the XZ plane with the first touch: on Moved, the finger's x delta moves
 * x and its y delta moves z.
 */
using UnityEngine;

public class TestMove : MonoBehaviour
{
    private Touch touch;
    /// <summary>
    /// Pixels to world units: a 50-pixel swipe moves the object 0.5 units.
    /// </summary>
    private float speedModifier = 0.01f;

    // Update is called once per frame
    void Update()
    {
        Debug.Log("Input.touchCount " + Input.touchCount);
        if (Input.touchCount > 0)
        {
            touch = Input.GetTouch(0);

            if(touch.phase == TouchPhase.Moved)
            {
                transform.position = new Vector3(transform.position.x + touch.deltaPosition.x * speedModifier, transform.position.y, transform.position.z + touch.deltaPosition.y * speedModifier);
            }
        }
    }
}

/*
 * Moves this object toward zielPosition at speed units per second in a coroutine started by
 * StartMoveToPosition. The target position is read once at start, so later movement of the target
 * is not followed.
 */
using System.Collections;
using UnityEngine;

public class MoveTo : MonoBehaviour
{
    [Header("Zielposition")]
    public Transform zielPosition;

    [Header("Geschwindigkeit")]
    public float speed = 3.0f;

    public void StartMoveToPosition()
    {
        // Stopping earlier runs first keeps two moves from pulling at the object at once. It stops
        // every coroutine on this component, not only moves.
        StopAllCoroutines();
        StartCoroutine(MoveToPosition(transform.position, zielPosition.transform.position, speed));
    }

    private IEnumerator MoveToPosition(Vector3 start, Vector3 destination, float speed)
    {
        // The loop ends once the object is within 0.1 units, which is a squared distance of 0.01.
        // MoveTowards never overshoots, so with speed 3 at 60 frames per second the object steps
        // 0.05 per frame until it arrives.
        while ((transform.position - destination).sqrMagnitude > 0.01f)
        {
            transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
            yield return null;
        }
    }
}

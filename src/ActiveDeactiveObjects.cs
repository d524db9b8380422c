/*
 * Awake deactivates its own object at load. Whenever it becomes active, OnEnable switches on every
 * non-null entry of enableObjects and switches off every non-null entry of disableObjects.
 */
using UnityEngine;

public class ActiveDeactiveObjects : MonoBehaviour
{
    [Header("Objekte aktivieren")]
    public GameObject[] enableObjects;

    [Header("Objekte deaktivieren")]
    public GameObject[] disableObjects;

    void Awake()
    {
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        foreach (GameObject obj in enableObjects)
        {
            if (obj != null)
            {
                obj.SetActive(true);
            }
        }

        // Disabling runs second, so an object listed in both arrays ends up inactive.
        foreach (GameObject obj in disableObjects)
        {
            if (obj != null)
            {
                obj.SetActive(false);
            }
        }
    }
}

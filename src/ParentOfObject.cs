/*
 * Reparents this object under the inspector-assigned object during Awake.
 */
using UnityEngine;

public class ParentOfObject : MonoBehaviour
{
    [Header("Parent Object")]
    public GameObject parentObject;

    void Awake()
    {
        gameObject.transform.SetParent(parentObject.transform);
    }
}

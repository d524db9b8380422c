/*
 * Holds only inspector references to the AR session and its ground and image-marker origins; it
 * has no behaviour.
 */
using UnityEngine;

public class LoadARSession : MonoBehaviour
{
    [Header("AR Session")]
    public GameObject arSession;
    [Header("AR Session Origin Ground")]
    public GameObject arSessionOriginGround;
    [Header("AR Session Origin ImageMarker")]
    public GameObject arSessionOriginImageMarker;
}

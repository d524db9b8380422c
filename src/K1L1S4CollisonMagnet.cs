/*
 * Click handler on the magnet that asks K1L1S4Manager to move the magnet forward or back.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class K1L1S4CollisonMagnet : MonoBehaviour, IPointerClickHandler
{
    public K1L1S4Manager k1L1S4Manager;

    public void OnPointerClick(PointerEventData pointerEventData)
    {
        k1L1S4Manager.MagnetBewegen();
    }
}

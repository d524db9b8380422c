/*
 * Click handler on the housing that forwards to K1L1S5Manager.GehaeuseClick, which toggles its
 * transparency.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class K1L1S5CollisonStator : MonoBehaviour, IPointerClickHandler
{
    public K1L1S5Manager k1L1S5Manager;


    public void OnPointerClick(PointerEventData pointerEventData)
    {
        k1L1S5Manager.GehaeuseClick();
    }
}

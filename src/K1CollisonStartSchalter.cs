/*
 * Unity's EventSystem calls OnPointerClick on this object; each click first plays the plus box's
 * PlusClick, then toggles the K1L1S1Manager switch.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class K1CollisonStartSchalter : MonoBehaviour, IPointerClickHandler
{
    public K1L1S1Manager k1L1S1Manager;
    public PlusTextBoxExtendedNurPlusMitAnimation plusTextBoxExtendedNurPlusMitAnimation;

    public void OnPointerClick(PointerEventData pointerEventData)
    {
        plusTextBoxExtendedNurPlusMitAnimation.PlusClick();
        k1L1S1Manager.KopfEinschaltenDruecken();
    }
}

/*
 * Unity's EventSystem calls OnPointerClick here; each click plays the plus box's PlusClick first,
 * then toggles the K1L1S2Manager switch.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class K1L1S2CollisonStartSchalter : MonoBehaviour, IPointerClickHandler
{
    public K1L1S2Manager k1L1S2Manager;
    public PlusTextBoxExtendedNurPlusMitAnimation plusTextBoxExtendedNurPlusMitAnimation;

    public void OnPointerClick(PointerEventData pointerEventData)
    {
        plusTextBoxExtendedNurPlusMitAnimation.PlusClick();
        k1L1S2Manager.KopfEinschaltenDruecken();
    }
}

/*
 * Click handler on the start switch: a click first runs the plus box's PlusClick and then toggles
 * the circuit through K1L1S3Manager.KopfEinschaltenDruecken.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class K1L1S3CollisonStartSchalter : MonoBehaviour, IPointerClickHandler
{
    public K1L1S3Manager k1L1S3Manager;

    public PlusTextBoxExtendedNurPlusMitAnimation plusTextBoxExtendedNurPlusMitAnimation;

    public void OnPointerClick(PointerEventData pointerEventData)
    {
        plusTextBoxExtendedNurPlusMitAnimation.PlusClick();
        k1L1S3Manager.KopfEinschaltenDruecken();
    }
}

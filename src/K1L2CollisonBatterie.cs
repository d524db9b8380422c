/*
 * Click handler that finds the K1L2Manager in the scene during Awake and calls its BatterieKlick
 * on each click.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class K1L2CollisonBatterie : MonoBehaviour, IPointerClickHandler
{
    private K1L2Manager k1L2Manager;

    private void Awake()
    {
        k1L2Manager = FindObjectOfType<K1L2Manager>();
    }

    public void OnPointerClick(PointerEventData pointerEventData)
    {
        k1L2Manager.BatterieKlick();
    }
}

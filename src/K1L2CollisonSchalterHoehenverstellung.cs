/*
 * Forwards pointer clicks on this object to K1L2Manager.HoehenverstellungKlick, using the manager
 * located once during Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class K1L2CollisonSchalterHoehenverstellung : MonoBehaviour, IPointerClickHandler
{
    K1L2Manager k1L2Manager;
    void Awake()
    {
        k1L2Manager = FindObjectOfType<K1L2Manager>();
    }

    public void OnPointerClick(PointerEventData pointerEventData)
    {
        k1L2Manager.HoehenverstellungKlick();
    }
}

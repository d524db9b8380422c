/*
 * On a pointer click, hands the K1L2Manager (found once in Awake) this plug's own GameObject
 * together with its inspector-assigned steckerId, so the manager can tell which plug was clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class K1L2CollisonStecker : MonoBehaviour, IPointerClickHandler
{
    [Header("ID des Steckers")]
    public int steckerId;
    [Header("Art des Steckers")]
    public string art;
    [Header("Welches ScriptibleObject gehört dazu (ElementMainSO)")]
    public ElementMainSO elementMainSO;
    K1L2Manager k1L2Manager;

    void Awake()
    {
        k1L2Manager = FindObjectOfType<K1L2Manager>();
    }

    public void OnPointerClick(PointerEventData pointerEventData)
    {
        k1L2Manager.SetzteStecker(gameObject, steckerId);
    }
}

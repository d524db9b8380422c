/*
 * On a pointer click, passes the inspector-set strings sicherungsId and sicherung to
 * BeleuchtungswandManager.WechselnSicherung; the manager is found once in Awake, so it must
 * already exist.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class K1L2CollisonSicherung : MonoBehaviour, IPointerClickHandler
{
    BeleuchtungswandManager beleuchtungswandManager;

    public string sicherungsId;
    public string sicherung;

    void Awake()
    {
        beleuchtungswandManager = FindObjectOfType<BeleuchtungswandManager>();
    }

    public void OnPointerClick(PointerEventData pointerEventData)
    {
        beleuchtungswandManager.WechselnSicherung(sicherungsId, sicherung);
    }
}

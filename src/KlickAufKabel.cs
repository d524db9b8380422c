using UnityEngine;
using UnityEngine.EventSystems;


/// <summary>
/// On click, takes the nearest SteckerVerbindungIdent on this object or a parent and passes its id
/// and GameObject to K1L2Manager.DiesesKabelLoeschenKlick, so clicking any child part identifies
/// the whole connection.
/// </summary>
public class KlickAufKabel : MonoBehaviour, IPointerClickHandler
{
    K1L2Manager k1L2Manager;
    void Awake()
    {
        k1L2Manager = FindObjectOfType<K1L2Manager>();
    }

    public void OnPointerClick(PointerEventData pointerEventData)
    {
        string id = gameObject.GetComponentInParent<SteckerVerbindungIdent>().steckerVerbindungIdentId;
        k1L2Manager.DiesesKabelLoeschenKlick(id, gameObject.GetComponentInParent<SteckerVerbindungIdent>().gameObject);
    }
}

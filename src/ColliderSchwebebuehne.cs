/*
 * Shows two hand hints on enable. A click hides both and calls AnimationAusloesen on a
 * SequenzHochfahren object, but only if one is found; otherwise nothing changes.
 */
using Hydrogen;
using UnityEngine;
using UnityEngine.EventSystems;

public class ColliderSchwebebuehne : MonoBehaviour, IPointerClickHandler
{
    public GameObject handGo, handGo2;

    SequenzHochfahren sequenzHochfahren = null;

    private void OnEnable()
    {
        handGo.SetActive(true);
        handGo2.SetActive(true);
    }

    public void OnPointerClick(PointerEventData pointerEventData)
    {
        sequenzHochfahren = FindFirstObjectByType<SequenzHochfahren>();

        if(sequenzHochfahren)
        {
            handGo.SetActive(false);
            handGo2.SetActive(false);
            sequenzHochfahren.AnimationAusloesen();
        }

    }
}

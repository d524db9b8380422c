/*
 * Holds a K1L1S3Manager and a plus box reference and implements the pointer-click interface; on
 * each left mouse press it casts a ray from the main camera through the cursor.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class K1L1S3CollisonKabel : MonoBehaviour, IPointerClickHandler
{
    public K1L1S3Manager k1L1S3Manager;

    public PlusTextBoxExtendedNurPlusMitAnimation plusTextBoxExtendedNurPlusMitAnimation;

    public void OnPointerClick(PointerEventData pointerEventData)
    {
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Physics.Raycast(ray, out RaycastHit hit);
        }
    }
}

/*
 * Each time this object is enabled, it finds a HilfeVideoPopupManager in the scene, if there is
 * one, and calls HilfePopupOeffnen.
 */
using UnityEngine;

public class HilfeVideoPopupEinblenden : MonoBehaviour
{
    private void OnEnable()
    {
        var hilfeVideëoPopupManager = FindAnyObjectByType<HilfeVideoPopupManager>();
        if (hilfeVideëoPopupManager)
        {
            hilfeVideëoPopupManager.HilfePopupOeffnen();
        }
    }
}

/*
 * Each time this object is enabled, it finds a HilfeVideoPopupManager in the scene, if there is
 * one, and calls HilfePopupSchliessen.
 */
using UnityEngine;

public class HilfeVideoPopupAusblenden : MonoBehaviour
{
    private void OnEnable()
    {
        var hilfeVideëoPopupManager = FindAnyObjectByType<HilfeVideoPopupManager>();
        if (hilfeVideëoPopupManager)
        {
            hilfeVideëoPopupManager.HilfePopupSchliessen();
        }
    }
}

/*
 * Each time this component is enabled, it finds any K1L2Manager in the scene and calls
 * KontrolleSchaltplanUndEventuellUmschalten on it.
 */
using UnityEngine;

public class BeleuchtungswandLetzteSchaltungStarten : MonoBehaviour
{
    private void OnEnable()
    {
        K1L2Manager k1l2Manager = FindAnyObjectByType<K1L2Manager>();
        // Nothing happens if the scene has no manager.
        if (k1l2Manager) k1l2Manager.KontrolleSchaltplanUndEventuellUmschalten();
    }
}

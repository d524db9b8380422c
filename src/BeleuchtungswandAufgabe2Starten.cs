/*
 * When enabled, this asks the first task manager found to read its layout and open task 2, and
 * when disabled it closes the task layer on the manager cached during enable.
 */
using UnityEngine;

public class BeleuchtungswandAufgabe2Starten : MonoBehaviour
{
    private BeleuchtungswandAufgabenManager beleuchtungswandAufgabenManager;


    private void OnEnable()
    {
        beleuchtungswandAufgabenManager = FindFirstObjectByType<BeleuchtungswandAufgabenManager>();
        beleuchtungswandAufgabenManager.LayoutAuslesen();
        beleuchtungswandAufgabenManager.Aufgabe2Oeffnen();
    }

    private void OnDisable()
    {
        beleuchtungswandAufgabenManager.AufgabenLayerSchliessen();
    }
}

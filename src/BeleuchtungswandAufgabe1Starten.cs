/*
 * When enabled, this asks the first task manager found to read its layout and open task 1, and
 * when disabled it closes the task layer on the manager cached during enable.
 */
using UnityEngine;

public class BeleuchtungswandAufgabe1Starten : MonoBehaviour
{
    private BeleuchtungswandAufgabenManager beleuchtungswandAufgabenManager;


    private void OnEnable()
    {
        beleuchtungswandAufgabenManager = FindFirstObjectByType<BeleuchtungswandAufgabenManager>();
        beleuchtungswandAufgabenManager.LayoutAuslesen();
        beleuchtungswandAufgabenManager.Aufgabe1Oeffnen();
    }

    private void OnDisable()
    {
        beleuchtungswandAufgabenManager.AufgabenLayerSchliessen();
    }
}

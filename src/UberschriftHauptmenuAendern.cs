/*
 * On each enable, after 0.1 seconds, sets the main menu heading to the current location name from
 * the first MainCanvasManager found.
 */
using UnityEngine;

public class UberschriftHauptmenuAendern : MonoBehaviour
{
    private void OnEnable()
    {
        Invoke("NamenAendernVerzoegert", 0.1f);
    }

    private void NamenAendernVerzoegert()
    {
        MainCanvasManager mainCanvasManager = FindFirstObjectByType<MainCanvasManager>();
        string standortName = mainCanvasManager.AktuellenStandortNamen();
        mainCanvasManager.UeberschriftAendernMainMenu(standortName);
    }
}

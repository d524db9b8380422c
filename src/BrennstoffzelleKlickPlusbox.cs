/*
 * Switches the MaterialAendern target between material index 1 and index 0 on each KlickPlusbotton
 * call, keeping the current state in gehaeuseTransparent.
 */
using UnityEngine;

public class BrennstoffzelleKlickPlusbox : MonoBehaviour
{
    [SerializeField]
    public MaterialAendern materialAendernBrennstoffzelleGehause;

    /// <summary>
    /// Starts false, so the first KlickPlusbotton call picks index 1.
    /// </summary>
    private bool gehaeuseTransparent;

    public void KlickPlusbotton()
    {
        if (gehaeuseTransparent)
        {
            GehaeusOpaq();
        }
        else
        {
            GehaeuseTransparent();
        }
    }

    public void GehaeuseTransparent()
    {
        materialAendernBrennstoffzelleGehause.AendernMaterialManuel(1); //Index 1 ist transparent
        gehaeuseTransparent = true;
    }

    public void GehaeusOpaq()
    {
        materialAendernBrennstoffzelleGehause.AendernMaterialManuel(0); //Index 0 ist opaq
        gehaeuseTransparent = false;
    }
}

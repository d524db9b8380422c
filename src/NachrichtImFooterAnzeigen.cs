/*
 * Holds a footer text and a next-button flag as Inspector fields; OnEnable does nothing.
 */
using UnityEngine;

public class NachrichtImFooterAnzeigen : MonoBehaviour
{
    [Header("Text im Footer Anzeigen")]
    public string textFooter;

    [Header("Weiter Button im Footer Anzeigen")]
    public bool weiterButtonFooterAnzeigen;

    void OnEnable()
    {

    }
 
}

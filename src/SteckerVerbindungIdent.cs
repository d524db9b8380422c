using MegaFiers;
using UnityEngine;

// Script zur identifikation der Stecker im Quiz K_6.4-4 - Hierbei handelt es sich um den Stecker mit sich bewegendem Kabel
public class SteckerVerbindungIdent : MonoBehaviour
{
    // Id des Buttons 
    public string steckerVerbindungIdentId;

    // --------------------- Hoses ------------------------------

    // Objekt mit gedrehtem Y-Gewinde und kurzem Kabel
    [Header("Kabel Go")]
    public GameObject kabelKurzGo;
    // Objekt mit gedrehtem Y-Gewinde und langem Kabel
    public GameObject kabelLangGo;

    // --------------------- Materialwechsel bzgl Klick -------

    [Header("Elemente zum Wechseln der Materialien")]
    // Objekt seilKurz
    public MeshRenderer seilKurz;
    // Seil Lang MeshRenderer
    public MeshRenderer seilLang;
    // Stecker 1 MeshRenderer
    public MeshRenderer stecker1;
    // Stecker 2 MeshRenderer
    public MeshRenderer stecker2;
    // Zu wechselndes Material wenn auf den Stecker geklickt wird
    [Header("Material beim Klick")]
    public Material materialAngeklickt;
    // originales Material
    public Material materialNormal;

   

    /// <summary>
    /// Found once in Awake; RichtigeXRotation dereferences it without a null check, so an
    /// AR3DManager must exist in the scene.
    /// </summary>
    private AR3DManager aR3DManager;

    // Values for Seil Rotation in AR und 3D
    [Header("Seil Rotation Unterschied zwischen AR und 3D")]
    private float seilRotatationX3D = -290f;
    /// <summary>
    /// The AR value mirrors the 3D value in sign: 3D uses -290, AR uses 290.
    /// </summary>
    private float seilRotatationXAR = 290f;
    private void Awake()
    {
        // Runs in Awake, so the manager must already be in the loaded scene when this object
        // wakes.
        aR3DManager = FindObjectOfType<AR3DManager>();

        // Kabel ausblenden beim Start
        if (kabelKurzGo != null)
        {
            // Both cables start hidden; only the click handlers make them visible.
            kabelKurzGo.SetActive(false);
        }

        if (kabelLangGo != null)
        {
            kabelLangGo.SetActive(false);
        }
    }

    // --------------------- Logik zur Aktivierung der Hoseskripte bzgl der Klickerkennung -----------

    // Wenn Kabel Kurz angeklickt wird
    public void KabelKurzAktivieren()
    {
        if (kabelKurzGo != null)
        { 
            // The cable is shown before the rotation is set, so the orientation applies to a
            // visible object.
            kabelKurzGo.SetActive(true); 
        }

        // Seiltrotation setzen
        RichtigeXRotation();

        // Hosekomponente deaktivieren
        Invoke("DeaktiviereHoseKomponente", 0.1f);
    }

    // Wenn Kabel Lang angeklickt wird
    public void KabelLangAktivieren()
    {
        if (kabelLangGo != null)
        { 
            kabelLangGo.SetActive(true); 
        }

        // Seiltrotation setzen
        RichtigeXRotation();

        // Hosekomponente deaktivieren
        Invoke("DeaktiviereHoseKomponente", 0.1f);
    }


    // Materialwechsel der Stecker inkl Kabel
    public void MaterialWechselnAngeklickt()
    {
        // Materialwechsel für alle Stecker
        if (stecker1 != null && stecker2 != null)
        {
            // Both plugs must be assigned; if either is missing, neither plug changes material.
            stecker1.material = materialAngeklickt;
            stecker2.material = materialAngeklickt;
        }

        // Materialwechsel für die Kabel
        if (seilKurz != null && seilLang != null)
        {
            // Cables change only as a pair; one missing renderer leaves both unchanged.
            seilKurz.material = materialAngeklickt;
            seilLang.material = materialAngeklickt;
        }
    }

    // Materialwechsel der Stecker inkl Kabel
    public void MaterialWechselnNormal()
    {
        // Materialwechsel für alle Stecker
        if (stecker1 != null && stecker2 != null)
        {
            stecker1.material = materialNormal;
            stecker2.material = materialNormal;
        }

        // Materialwechsel für die Kabel
        if (seilKurz != null && seilLang != null)
        {
            seilKurz.material = materialNormal;
            seilLang.material = materialNormal;
        }
    }

    // Funktion,die die Hose komponente deaktiviert
    private void DeaktiviereHoseKomponente()
    {
        if (kabelKurzGo != null)
        {
            // Runs 0.1 s after a click, giving the hose one short interval to build its shape
            // before the component is switched off and the cable stays fixed.
            kabelKurzGo.GetComponent<MegaHose>().enabled = false;
        }

        if (kabelLangGo != null)
        {
            // Both hoses are disabled even when only one was clicked, so the other cable never
            // keeps a running hose.
            kabelLangGo.GetComponent<MegaHose>().enabled = false;
        }
    }

    // Rotation des Seils je nach Umgebung anpassen - wird durch die Klick aufgerufen
    private void RichtigeXRotation()
    {
        // Only kabelKurzGo is null-checked, yet kabelLangGo is also rotated, so both cables must
        // be assigned together.
        if (aR3DManager.IstARAktiv())
        {
            if (kabelKurzGo != null)
            {
                // AR writes world rotation keeping the current Euler y and z angles, while 3D
                // writes local rotation with y and z zeroed.
                kabelKurzGo.transform.rotation = Quaternion.Euler(seilRotatationXAR, kabelKurzGo.transform.eulerAngles.y, kabelKurzGo.transform.eulerAngles.z);
                kabelLangGo.transform.rotation = Quaternion.Euler(seilRotatationXAR, kabelLangGo.transform.eulerAngles.y, kabelLangGo.transform.eulerAngles.z);
            }
        }
        else
        {
            if (kabelKurzGo != null)
            {
                kabelKurzGo.transform.transform.localRotation = Quaternion.Euler(seilRotatationX3D, 0f, 0f);
                kabelLangGo.transform.transform.localRotation = Quaternion.Euler(seilRotatationX3D, 0f, 0f);
            }
        }
    }
}

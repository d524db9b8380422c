/*
 * Shows the road object, sets its texture scroll speed and direction, and passes speedH2Layer to a
 * TexturenBewegenZweiShader as its delayInSec. Outside AR the road is kept active every frame; in
 * AR it is shown only while arAufEbene is set.
 */
using UnityEngine;

public class StrasseAnzeigenUndBewegen : MonoBehaviour
{
    private K1SprungManagerHydrogen k1SprungManager;
 

    [Header("Objekt mit der Strasse")]
    public GameObject strasseGo;
    [Header("Speed der Strasse")]
    public float speedStrasse;
    [Header("Speed des H2 Layers")]
    public float speedH2Layer;
    [Header("Rückwerts")]
    public bool ruechwaerts;
    private Hydrogen.AR3DManagerHydrogen aR3DManager;
    public TexturenBewegenZweiShader texturenBewegenZweiShader;

    private void OnEnable()
    {
        k1SprungManager = FindFirstObjectByType<K1SprungManagerHydrogen>();
        aR3DManager = FindFirstObjectByType<Hydrogen.AR3DManagerHydrogen>();
        texturenBewegenZweiShader = FindFirstObjectByType<TexturenBewegenZweiShader>();
        if (texturenBewegenZweiShader)
        {
            texturenBewegenZweiShader.delayInSec = speedH2Layer;
        }

        // Equivalent to AR being off or arAufEbene being set.
        if (!aR3DManager.IstARAktiv() || aR3DManager.IstARAktiv() && aR3DManager.arAufEbene)
        {
            AnimationAusloesen();
        }
    }
    private void AnimationAusloesen()
    {
        strasseGo.SetActive(true);
        strasseGo.GetComponent<TexturenBewegen>().spped = speedStrasse;
        // ruechwaerts is written unchanged into TexturenBewegen.positiv.
        strasseGo.GetComponent<TexturenBewegen>().positiv = ruechwaerts;

    }

    private void Update()
    {
        // Runs every frame, so switching AR or arAufEbene at runtime shows or hides the road on
        // the next frame.
        if (!aR3DManager.IstARAktiv())
        {
            if (!strasseGo.activeInHierarchy)
            {
                strasseGo.SetActive(true);
            }
        }
        else
        {
            if (aR3DManager.arAufEbene)
            {
                strasseGo.SetActive(true);
            }
            else { 

                strasseGo.SetActive(false); 
            }    
        }
    }
}

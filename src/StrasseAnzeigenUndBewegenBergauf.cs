/*
 * Same road setup as StrasseAnzeigenUndBewegen, except that speed and direction are only assigned
 * when AR is off, and Update forces the road active every frame whether or not AR is on.
 */
using UnityEngine;

public class StrasseAnzeigenUndBewegenBergauf : MonoBehaviour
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
        // In AR the road is still activated by Update, but it gets none of this component's speed
        // and direction values.
        if (!aR3DManager.IstARAktiv())
        {
            AnimationAusloesen();
        }
    }
    private void AnimationAusloesen()
    {
        strasseGo.SetActive(true);
        strasseGo.GetComponent<TexturenBewegen>().spped = speedStrasse;
        strasseGo.GetComponent<TexturenBewegen>().positiv = ruechwaerts;


    }

    private void Update()
    {
        if (!strasseGo.activeInHierarchy)
        {
            strasseGo.SetActive(true);
        }
    }
}

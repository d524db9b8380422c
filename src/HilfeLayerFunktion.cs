/*
 * Steps through help layers, each with a matching dot image. OnEnable shows only the first layer
 * and highlights its dot. NaechterLayer hides the current layer, shows the next one and highlights
 * its dot, so dots already passed stay orange. On the last layer, Fertig replaces the Weiter and
 * close buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class HilfeLayerFunktion : MonoBehaviour
{

    [Header("Hilfe Layer")]
    // Alle Layers
    public GameObject[] hilfeLayerGo;

    [Header("Punkte Image")]
    // Alle Punkte
    public RawImage[] hilfePunkteImage;

    [Header("Buttons")]
    // Der Nächste Button
    public GameObject buttonWeiter;
    // Der Schliessen Button
    public GameObject schliessenFertig;
    // Der Fertig Button
    public GameObject buttonFertig;

    // IDs
    private int aktuellerLayerId;

    /// <summary>
    /// Runs on every enable, so reopening restarts at layer 0.
    /// </summary>
    private void OnEnable()
    {
        aktuellerLayerId = 0;
        foreach (GameObject go in hilfeLayerGo)
            go.SetActive(false);
        foreach (RawImage image in hilfePunkteImage)
            image.color = new Color(0, 0, 0, 150f / 255f);

        hilfePunkteImage[aktuellerLayerId].color = new Color(255f / 255f, 155f / 255f, 50f / 255f, 255f / 255f);
        hilfeLayerGo[0].SetActive(true);

        buttonWeiter.SetActive(true);
        schliessenFertig.SetActive(true);
        buttonFertig.SetActive(false);
    }

    // Wechsel auf das nächste Hilfs-Layer
    public void NaechterLayer()
    {
        hilfeLayerGo[aktuellerLayerId].SetActive(false);
        aktuellerLayerId++;
        hilfeLayerGo[aktuellerLayerId].SetActive(true);

        hilfePunkteImage[aktuellerLayerId].color = new Color(255f / 255f, 155f / 255f, 50f / 255f, 255f / 255f);

        // Hiding Weiter on the last layer removes that button's route to a further call.
        if (aktuellerLayerId == hilfeLayerGo.Length - 1)
        {
            buttonWeiter.SetActive(false);
            schliessenFertig.SetActive(false);
            buttonFertig.SetActive(true);
        }
    }
}

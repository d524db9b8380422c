/*
 * On enable, reads k1SprungManager.istAutoOben and either shows the end state at once, or shows
 * colliderHebebuehne and enables SequenzManager. AnimationAusloesen swaps element visibility and
 * plays the animation on the K1SprungManagerHydrogen animator. It also fades out two materials and
 * shows the plus boxes and child five seconds later. Update keeps colliderHebebuehne in step with
 * istAutoOben every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SequenzHochfahren : MonoBehaviour
{
    private K1SprungManagerHydrogen k1SprungManager;

    [Header("Unterboden aussen")]
    public GameObject unterbodenAussen;
    public Material targetMaterialBoden;
    public Material targetMaterialBodenSchattenFahrwerk;
    /// <summary>
    /// Fade length after the 1.8 s wait in FadeOutMaterial, so the fade ends 3.1 s after
    /// AnimationAusloesen, before the 5 s child activation.
    /// </summary>
    private float fadeDuration = 1.3f;

    [Header("Name des Layers zum aktivieren")]
    public string nameLayer;
    [Header("Kindelement")]
    public GameObject kindelement;
    [Header("Collider Hebebühne")]
    public GameObject colliderHebebuehne;
    [Header("Plusboxen")]
    public GameObject pusboxen;
    [Header("HighlightEffect Schwebebuehne")]
    public HighlightPlus.HighlightEffect highlightEffectSchwebebuehne;
    [Header("Name der Animation")]
    public string nameAnimation;
    [Header("Elemente einblenden")]
    public GameObject[] elementeEinblenden;
    [Header("Elemente ausblenden")]
    public GameObject[] elementeAusblenden;
    private int layerIndex;

    private void OnEnable()
    {
        kindelement.SetActive(false);

        CancelInvoke("KindelementAktivieren");
        CancelInvoke("AnimationAusloesen");
        unterbodenAussen.SetActive(false);
        k1SprungManager = FindFirstObjectByType<K1SprungManagerHydrogen>();

        if (k1SprungManager.istAutoOben)
        {
            kindelement.SetActive(true);

            colliderHebebuehne.SetActive(false);
            pusboxen.SetActive(true);
            GetComponent<SequenzManager>().enabled = false;

        }
        else
        {
            // Enabling SequenzManager runs its OnEnable if it was disabled, which queues the first
            // camera position through K1SprungManagerHydrogen.
            GetComponent<SequenzManager>().kameraPositionNeu[0].istAutoObenJetzt = false;

            colliderHebebuehne.SetActive(true);
            pusboxen.SetActive(false);
            GetComponent<SequenzManager>().enabled = true;

        }
    }

    private void Update()
    {
        // Evaluated every frame while enabled, so it overrides whatever OnEnable set. If no
        // manager was found, the collider stays off.
        if (k1SprungManager != null && !k1SprungManager.istAutoOben)
        {
            colliderHebebuehne.SetActive(true);
        }
        else
        {
            colliderHebebuehne.SetActive(false);
        }

    }
    private void OnDisable()
    {
        colliderHebebuehne.SetActive(false);
        pusboxen.SetActive(false);
        CancelInvoke("KindelementAktivieren");
        CancelInvoke("AnimationAusloesen");
    }
    public void AnimationAusloesen()
    {
        ElementeEinAusblenden(elementeEinblenden, true);
        ElementeEinAusblenden(elementeAusblenden, false);
        // The layer weight is set before the name check, so an empty nameAnimation still raises
        // the weight but plays nothing.
        layerIndex = k1SprungManager.animator.GetLayerIndex(nameLayer);
        k1SprungManager.animator.SetLayerWeight(layerIndex, 1);
        if (nameAnimation != "" && nameLayer != "")
        {
            // Play jumps straight into the state at normalized time 0.01 on that layer, without
            // going through a trigger.
            k1SprungManager.animator.Play(nameAnimation, layerIndex, 0.01f);
            highlightEffectSchwebebuehne.enabled = false;
            highlightEffectSchwebebuehne.SetHighlighted(false);
            // Child and plus boxes appear 5 s later; OnEnable and OnDisable cancel this if the
            // object is toggled first.
            Invoke("KindelementAktivieren", 5f);
            StartCoroutine(FadeOutMaterial());


        }
    }
    private void KindelementAktivieren()
    {
        pusboxen.SetActive(true);
        kindelement.SetActive(true);
    }
    private void BodenSchattenDeaktivieren()
    {
        k1SprungManager.aktuelleKameraPositionNeu.istAutoObenJetzt = true;

    }
    private void ElementeEinAusblenden(GameObject[] elemente, bool aktivieren)
    {
        foreach (GameObject element in elemente)
        {
            element.SetActive(aktivieren);
        }
    }

    /// <summary>
    /// Waits 1.8 s, then lerps alpha from targetMaterialBoden's current alpha to 0 over
    /// fadeDuration, then sets istAutoObenJetzt on the current camera position.
    /// </summary>
    private IEnumerator FadeOutMaterial()
    {
        yield return new WaitForSeconds(1.8f);
        // Prüfen, ob das Material die _Color-Eigenschaft hat
        if (targetMaterialBoden.HasProperty("_Color"))
        {
            // Both materials receive this colour, so targetMaterialBodenSchattenFahrwerk also
            // takes the RGB of targetMaterialBoden, not only its alpha.
            Color color = targetMaterialBoden.color;
            float startAlpha = color.a;

            float elapsedTime = 0f;

            while (elapsedTime < fadeDuration)
            {
                // Berechne den neuen Alphawert
                elapsedTime += Time.deltaTime;
                float alpha = Mathf.Lerp(startAlpha, 0f, elapsedTime / fadeDuration);

                // Aktualisiere die Farbe mit dem neuen Alpha
                color.a = alpha;
                targetMaterialBoden.color = color;
                targetMaterialBodenSchattenFahrwerk.color = color;

                yield return null; // Warte bis zum nächsten Frame
            }

            // Stelle sicher, dass der Alphawert exakt 0 ist
            color.a = 0f;
            targetMaterialBoden.color = color;
            targetMaterialBodenSchattenFahrwerk.color = color;
            // Only this path sets the flag. If the material lacks _Color, the error is logged and
            // istAutoObenJetzt is left as it was.
            k1SprungManager.aktuelleKameraPositionNeu.istAutoObenJetzt = true;
        }
        else
        {
            Debug.LogError("Das Material unterstützt keine _Color-Eigenschaft!");
        }
    }
}

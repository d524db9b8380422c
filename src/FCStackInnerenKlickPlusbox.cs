/*
 * Opens the inner part of a stack model on the first plus-box click after each enable. It swaps
 * which popups are shown, hides the housing and Sicherheitsstecker objects and turns on a
 * highlight. After the delay it animates a blend shape to 80 while sliding popupPlusbox2 and its
 * target object from their start to their new local positions. The reset in OnEnableVerzoegert
 * runs 0.05 s after enabling and restores the popups, positions and weight. Disabling while open
 * asks an active FCStackInnereAnimation to animate its blend shape back to 0.
 */
using System.Collections;
using HighlightPlus;
using UnityEngine;

public class FCStackInnerenKlickPlusbox : MonoBehaviour
{
    public SkinnedMeshRenderer skinnedMeshRenderer;
    public int blendShapeIndex = 0;
    private float duration = 0.5f;
    public float verzoegerungDerAnimation = 2;
    public GameObject popupPlusboxenInnen;
    public GameObject popupPlusbox1;
    public GameObject popupPlusbox2;

    public GameObject popupPlusbox2Ziel;

    public Vector3 popupPlusbox2ZielPos;
    public Vector3 popupPlusbox2Pos;
    public Vector3 popupPlusbox2ZielPosNeu;
    public Vector3 popupPlusbox2PosNeu;

    public GameObject sicherheitssteckerGeossGo;
    public GameObject gehaeuseGo;

    public HighlightEffect highlightEffectInneren;
    
    private bool offen;

    void OnEnable()
    {

        // Invoke looks up the method by its name string, so renaming OnEnableVerzoegert also
        // requires changing this string.
        Invoke("OnEnableVerzoegert", 0.05f);

    }
    
    void OnEnableVerzoegert()
    {
        skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, 0);
        offen = false;
        popupPlusboxenInnen.SetActive(false);
        popupPlusbox1.SetActive(true);
        popupPlusbox2.SetActive(false);
        // Both objects return to their start local positions, so a second opening slides from the
        // same place.
        popupPlusbox2.transform.localPosition =popupPlusbox2Pos;
        popupPlusbox2Ziel.transform.localPosition = popupPlusbox2ZielPos;
       
    }

    private void OnDisable()
    {
        if (this.offen)
        {
            FCStackInnereAnimation fcStackGehaeuseAnimation = FindAnyObjectByType<FCStackInnereAnimation>();
            if (fcStackGehaeuseAnimation)
            {
                fcStackGehaeuseAnimation.StartBlendShapeAnimation(0f);
            }
            
        }
    }

    public void KlickPlusbotton()
    {
        if (!offen)
        {
            offen = true;
            // The popups and highlight change at once; only the blend shape and the slide wait for
            // verzoegerungDerAnimation.
            StartBlendShapeAnimation(80f);
            popupPlusboxenInnen.SetActive(true);
            popupPlusbox1.SetActive(false);
            popupPlusbox2.SetActive(true);
            gehaeuseGo.SetActive(false);
            sicherheitssteckerGeossGo.SetActive(false);
            highlightEffectInneren.enabled = true;
            highlightEffectInneren.SetHighlighted(true);
            
        }
    }

    public void StartBlendShapeAnimation(float targetValue)
    {
        StartCoroutine(AnimateBlendShapeAndMove(targetValue, duration, verzoegerungDerAnimation));
    }
    
    private IEnumerator AnimateBlendShapeAndMove(float blendShapeTargetValue, float duration, float delay)
    {
        // Warten Sie die angegebene Verzögerung, bevor Sie die Animation durchführen
        yield return new WaitForSeconds(delay);

        // Startwerte für BlendShape erfassen
        float blendShapeStartValue = skinnedMeshRenderer.GetBlendShapeWeight(blendShapeIndex);
        
        // Zeitzähler
        float elapsedTime = 0;
        // These two writes set world positions; the loop's first iteration runs before any yield
        // and replaces them with local positions.
        popupPlusbox2.transform.position = this.popupPlusbox2Pos;
        popupPlusbox2Ziel.transform.position = this.popupPlusbox2ZielPos;
        
        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;

            // Interpolieren Sie BlendShape und Position
            float blendShapeNewValue = Mathf.Lerp(blendShapeStartValue, blendShapeTargetValue, elapsedTime / duration);
            // Example with start (0,0,0), new (0,1,0) and a 0.5 s duration: at 0.1 s elapsed the
            // fraction is 0.2 and the popup sits at (0,0.2,0).
            Vector3 constantMove = Vector3.Lerp(popupPlusbox2Pos, popupPlusbox2PosNeu,elapsedTime / duration);
            Vector3 constantMoveZiel = Vector3.Lerp(popupPlusbox2ZielPos, popupPlusbox2ZielPosNeu,elapsedTime / duration);

            skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, blendShapeNewValue);
            popupPlusbox2.transform.localPosition = constantMove;
            popupPlusbox2Ziel.transform.localPosition = constantMoveZiel;

            yield return null;
        }
        
        
        // Sicherstellen, dass die Endwerte exakt gesetzt sind
        skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, blendShapeTargetValue);
        popupPlusbox2.transform.localPosition = popupPlusbox2PosNeu;
        popupPlusbox2Ziel.transform.localPosition = popupPlusbox2ZielPosNeu;
    }
}

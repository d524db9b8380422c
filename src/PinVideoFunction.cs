/*
 * Switches an info box between a world-space label in the scene and a screen-space overlay panel,
 * with SwitchPin toggling between the two. OnEnable gathers the child components and the parent
 * canvas, records the scale box position and scale, and sets up the unpinned state. Pinning saves
 * the canvas position, turns the canvas into an overlay scaled against 1920×1080, centres the
 * scale box at unit scale and enables selection. It also turns off the connector line, camera
 * facing, distance scaling and the indicator animation. Unpinning reverses each of these steps and
 * restores the saved canvas position and scale.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR.ARFoundation;


public class PinVideoFunction : MonoBehaviour
{
    #region Component


    [Header("TextboxMiddle")]
    public RectTransform rectTransformTextbox; // Die Querlinie im AR Kasten

    [Header("BackgroundImage")]
    public Image bgImage; // Background des AR Kastens mit Title und Text

    [Header("Image Pin Komponente")]
    public Image imagePin; //Das Image komponent für den Trennstrich im AR Kasten
    RectTransform pinRectTranform;

    [Header("Sprite Pin aktiv")]
    public Sprite spritePinAktiv; // Der aktiv gewordeten Trennstricht

    [Header("Sprite Pin inaktiv")]
    public Sprite spritePinInaktiv; // Der inaktive Trennstrich

    [Header("GO PlusIcon")]
    public GameObject plusIconGO; 

    [Header("Animation GO")]
    public GameObject animationGo; // Animation mit Circle Simpel Animation von Leantouch

    [Header("Rect Tranform Skalierung")]
    public RectTransform rectTransformSkalierung; // Der Rect Tranform in dem alles wird geskaliert wird in AR und 3D

    Vector3 posRectTransformSkalierung;

    CanvasScaler canvasScaler; // Skalierer für AR
    Canvas canvasParent; //Canvas für AR
    RectTransform rectTransform; //Rect Transform für AR
    Vector3 posInWorld; //Speichern der aktuellen Position im AR


    Vector3 scaleFactor;// Speichern der aktuell Scale Factor im AR
    bool pinActive; // Seit Pin aktiv
    Lean.Common.LeanSelectable leanSelectable; // Wird ausgewählt, so wird auch ein Fokus Schriftzug schwebend über dem Element angezeigewird. 
    ObjectToCamera objectToCamera; // Immer das gewünschte GameObeject immer in die Kameraausrictung schauen


    MultiLineRenderer multiLineRenderer;// Linie in die Mitte zwischen den Konnektoren

    ScaleByDistanceAndFOV scaleByDistanceAndFOV; // Skalierung sodass das Objekt auch am Horizont immer Perfekt zu sehen ist.

    #endregion


    #region override---------------

    private void OnEnable()
    {
        // pinActive can only be true after an earlier OnEnable has gathered the components that
        // CanvasUnpin uses, so the unpin runs with those components before they are fetched again.
        if (pinActive)
        {
            CanvasUnpin();
        }
        // The x scale is read before the default reset below applies it to all three axes. If the
        // object was pinned, CanvasUnpin above has already restored the earlier value, so the pin
        // scale of 1 is not captured.
        originalScale = rectTransformSkalierung.localScale.x;

        scaleByDistanceAndFOV = GetComponentInChildren<ScaleByDistanceAndFOV>();

        multiLineRenderer = GetComponentInChildren<MultiLineRenderer>();
        multiLineRenderer.lineRendererAktiv = true;

        // This must be read before RectTranformSkalierungSetztenDefault, which moves the scale box
        // back to this position.
        posRectTransformSkalierung = rectTransformSkalierung.localPosition;
        animationGo.SetActive(true);
        RectTranformSkalierungSetztenDefault();

        objectToCamera = GetComponentInChildren<ObjectToCamera>();
        objectToCamera.enabled = true;

        leanSelectable = GetComponentInChildren<Lean.Common.LeanSelectable>();
        leanSelectable.enabled = false;

        canvasParent = GetComponentInParent<Canvas>();
        canvasScaler = canvasParent.gameObject.GetComponent<CanvasScaler>();
        rectTransform = canvasParent.GetComponent<RectTransform>();

        pinRectTranform = imagePin.gameObject.GetComponent<RectTransform>();

        // These are the baseline canvas position and scale for CanvasUnpin. The scale is taken
        // only here, while CanvasPin refreshes the position each time it pins.
        posInWorld = rectTransform.localPosition;
        scaleFactor = rectTransform.localScale;

        bgImage.enabled = false;
        canvasScaler.scaleFactor = 1;
        imagePin.sprite = spritePinInaktiv;
        pinRectTranform.localRotation = Quaternion.Euler(0, 0, -30);
        plusIconGO.SetActive(true);
        leanSelectable.gameObject.transform.localScale = new Vector3(1, 1, 1);
        leanSelectable.gameObject.transform.localPosition = new Vector3(0, 0, 0);
    }

    #endregion

    #region Methoden

    public void SwitchPin()
    {
        if (!pinActive)
        {
            CanvasPin();
        }
        else
        {
            CanvasUnpin();
        }
    }

    private float originalScale = 1;
    /// <summary>
    /// Each change made here has a counterpart in CanvasUnpin, and adding one without the other
    /// leaves the unpinned state altered.
    /// </summary>
    void CanvasPin()
    {
        rectTransformSkalierung.localScale = new Vector3(1, 1, 1);
        
        multiLineRenderer.lineRendererAktiv = false;

        // The position is saved while the canvas is still in world space, before the render mode
        // changes below.
        posInWorld = rectTransform.localPosition;
        pinActive = true;
        bgImage.enabled = true;

        // In overlay mode the scaler fits the canvas to the screen against a 1920×1080 reference,
        // weighting width and height equally at 0.5.
        canvasParent.renderMode = RenderMode.ScreenSpaceOverlay;
        rectTransformTextbox.rotation = Quaternion.Euler(0, 0, 0);
        canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        canvasScaler.referenceResolution = new Vector2(1920, 1080);
        canvasScaler.matchWidthOrHeight = 0.5f;
        imagePin.sprite = spritePinAktiv;
        pinRectTranform.localRotation = Quaternion.Euler(0, 0, 0);
        plusIconGO.SetActive(false);

        if (leanSelectable)
        {
            leanSelectable.enabled = true;
        }
        objectToCamera.enabled = false;
        animationGo.SetActive(false);
        RectTranformSkalierungSetztenPin();
    }

    public void CanvasUnpin()
    {
        if (pinActive)
        {
            multiLineRenderer.lineRendererAktiv = true;

            pinActive = false;
            bgImage.enabled = false;

            canvasParent.renderMode = RenderMode.WorldSpace;
            rectTransform.localPosition = posInWorld;
            rectTransform.localScale = scaleFactor;
            // In world mode the textbox gets a local Y rotation of -180, while pinning sets its
            // world rotation to zero.
            rectTransformTextbox.localRotation = Quaternion.Euler(0, -180, 0);
            canvasScaler.scaleFactor = 1;
            imagePin.sprite = spritePinInaktiv;
            pinRectTranform.localRotation = Quaternion.Euler(0, 0, -30);
            plusIconGO.SetActive(true);

            if (leanSelectable)
            {
                leanSelectable.enabled = false;
            }

            leanSelectable.gameObject.transform.localScale = new Vector3(1, 1, 1);
            leanSelectable.gameObject.transform.localPosition = new Vector3(0, 0, 0);
            animationGo.SetActive(true);
            RectTranformSkalierungSetztenDefault();
            objectToCamera.enabled = true;
        }
    }

    private void RectTranformSkalierungSetztenPin()
    {
        // Centred anchors and pivot with a zero local position place the scale box in the middle
        // of the overlay canvas.
        rectTransformSkalierung.anchorMin = new Vector2(0.5f, 0.5f);
        rectTransformSkalierung.anchorMax = new Vector2(0.5f, 0.5f);
        rectTransformSkalierung.pivot = new Vector2(0.5f, 0.5f);
        rectTransformSkalierung.localPosition = new Vector3(0, 0, 0);
        if (scaleByDistanceAndFOV)
        {
            scaleByDistanceAndFOV.enabled = false;
        }
        rectTransformSkalierung.localScale = new Vector3(1, 1, 1);
    }

    private void RectTranformSkalierungSetztenDefault()
    {
        rectTransformSkalierung.anchorMin = new Vector2(0.5f, 0.5f);
        rectTransformSkalierung.anchorMax = new Vector2(0.5f, 0.5f);
        // The pivot is bottom-centre when unpinned and the centre when pinned, so the unpinned box
        // extends upwards from its saved position.
        rectTransformSkalierung.pivot = new Vector2(0.5f, 0.0f);
        rectTransformSkalierung.localPosition = posRectTransformSkalierung;
        rectTransformSkalierung.transform.localRotation = Quaternion.Euler(0, 0, 0);
        if (scaleByDistanceAndFOV)
        {
            scaleByDistanceAndFOV.enabled = true;
        }
        // The captured x scale is applied uniformly, so an authored scale of (0.8, 0.5, 1) becomes
        // (0.8, 0.8, 0.8).
        rectTransformSkalierung.localScale = new Vector3(originalScale, originalScale, originalScale);
    }

    #endregion

}

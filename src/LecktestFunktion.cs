/*
 * Drives a leak-test display made of a UI Toolkit panel with a ppm reading, a red tint and a
 * popup, plus scene objects for the hydrogen cloud. OnEnable looks up the panel elements by name
 * and resets them, and the other methods work on those cached elements. An animation event calls
 * AnimationAusloesen, which hides the meter popup, shows the leak objects, fires an animator
 * trigger on the K1SprungManagerHydrogen animator and counts the reading up. A user click reaches
 * AlarmAusloesen, which tints the panel red and hides the popup three seconds later, and the close
 * button clears the tint and shows the popup again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UIElements;

public class LecktestFunktion : MonoBehaviour
{
    private K1SprungManagerHydrogen k1SprungManager;
    public UIDocument uIDocument;
    private VisualElement root;
    private VisualElement container;
    private VisualElement box;
    private VisualElement popupbox;
    private Label wert;
    private Button schliessenButton;

    [Header("Name des Layers zum aktivieren")]
    public string nameLayer;

    [Header("Name der Animation")]
    public string nameAnimation;

    public GameObject popupboxAufMessgeraet;
    public GameObject dynamicWasserstoffpunkte;
    public GameObject dynamicWasserstoffleckage;

    public GameObject displayRot;

    [Header("Verzögerung der Animation")]
    public float verzoegerungInSec = 0;

    private Coroutine increaseCoroutine;
    private float targetValue = 320f;
    private float currentValue;
    private float incrementSpeed = 1f;

    private bool popupboxAufMessgeraetNichtZeigen;

    void OnEnable()
    {
        displayRot.SetActive(true);
        root = uIDocument.rootVisualElement;
        container = root.Q("Container");
        box = root.Q("box");
        popupbox = root.Q("Popupbox");
        box = root.Q("box");
        wert = root.Q<Label>("wert");
        schliessenButton = root.Q<Button>("SchliessenButton");
        schliessenButton.clicked += AlarmDeaktivieren;
        Default();

        k1SprungManager = UnityEngine.Object.FindFirstObjectByType<K1SprungManagerHydrogen>();
        popupboxAufMessgeraet.SetActive(true);
        dynamicWasserstoffpunkte.SetActive(false);
        dynamicWasserstoffleckage.SetActive(false);

        // Drops any Invoke of these method names still pending from before the object was last
        // disabled, so a delayed call cannot change the freshly reset panel.
        CancelInvoke("AnimationAusloesen");
        CancelInvoke("AlarmAusloesen");
        CancelInvoke("AlarmDeaktivieren");
    }

    private void Default()
    {
        container.style.backgroundColor = new Color(0f, 0f, 0f, 0f); //black, 0 Trasparenz
        wert.text = "0";
        currentValue = 0; //Init mit dem Startwert. 
        incrementSpeed = 1f; // Init mit der Ursprungsgeschwindigkeit
        popupbox.style.display = DisplayStyle.Flex; // Zeige die Fehlermeldung an
        popupboxAufMessgeraetNichtZeigen = false;
        box.style.display = DisplayStyle.Flex; //Behalte die BoxMit WErt in de Unity Szene
    }
    public void AnimationAusloesen() // Wird durch ein Animation Event ausgelöst
    {
        // Default runs first so that a repeated trigger restarts the count at 0 with speed 1; the
        // lines after it then override the flag and box visibility that Default sets.
        Default();
        popupboxAufMessgeraetNichtZeigen = true;
        popupboxAufMessgeraet.SetActive(false); //Popubox im Messgeäet entfernen
        box.style.display = DisplayStyle.None; // BoxMit WErt entfernen
        dynamicWasserstoffpunkte.SetActive(true);
        dynamicWasserstoffleckage.SetActive(true);

        // The animator and the counter are only used when both names are filled in; otherwise the
        // reading stays at "0".
        if (nameAnimation != "" && nameLayer != "")
        {
            
            int layerIndex = k1SprungManager.animator.GetLayerIndex(nameLayer);
            k1SprungManager.animator.SetLayerWeight(layerIndex, 1);
            k1SprungManager.animator.SetTrigger(nameAnimation);
            increaseCoroutine = StartCoroutine(IncreaseValue());            
        }
    }

    void Update()
    {
        // While the flag set by AnimationAusloesen holds, this switches the meter popup off again
        // in the next frame if anything re-enables it.
        if (popupboxAufMessgeraet.activeInHierarchy && popupboxAufMessgeraetNichtZeigen)
        {
            popupboxAufMessgeraet.SetActive(false); //Popubox im Messgeäet entfernen
        }
    }

    IEnumerator IncreaseValue() // Animation mit der Anzeige des Gas in ppm
    {
        while (currentValue < targetValue)
        {


            // Each 0.05 s step adds speed × 0.05 and then grows the speed by 6 %, so the steps
            // form a geometric series: 0.05, 0.053, 0.056 and so on. The total passes 320 after
            // about 103 steps, which is roughly 5.2 seconds.
            currentValue += incrementSpeed * 0.05f;

            incrementSpeed *= 1.06f;
            int intValue = (int)currentValue;
            wert.text = intValue.ToString();

            yield return new WaitForSeconds(0.05f);
        }
        wert.text = "> 300";
        wert.style.color = new Color(255, 0, 0);
        StopCoroutine(increaseCoroutine);
    }

    public void AlarmAusloesen() // Alarm auslösen beim Klick auf Messgeräte durch den Nutzer. Methode aufgerufen durch Event System
    {
        displayRot.SetActive(true);
        container.style.backgroundColor = new Color(255, 0, 0, 0.2f);
        Invoke("PopupVerzogertAnzeigen", 3f);
    }

    private void PopupVerzogertAnzeigen()
    {
        // Runs three seconds after AlarmAusloesen and hides the popup panel, which
        // AlarmDeaktivieren shows again.
        popupbox.style.display = DisplayStyle.None;
    }

    void AlarmDeaktivieren()
    {
        container.style.backgroundColor = new Color(0f, 0f, 0f, 0f); //black, 0 Trasparenz
        popupbox.style.display = DisplayStyle.Flex;
    }

    public void BoxMitWertDeaktivieren()
    {
        box.style.display = DisplayStyle.Flex; //Behalte die BoxMit WErt in de Unity Szene
    }

    void OnDisable()
    {
        displayRot.SetActive(false);
    }
}

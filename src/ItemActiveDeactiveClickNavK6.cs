using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Logik für den Navigator 
// Script für die Kommunikation zum Manager 
// Logik bzgl Aktivierung, Deaktivierung, Zurücksetzung, Freigabe
public class ItemActiveDeactiveClickNavK6 : MonoBehaviour
{
    // --------------------- Manager K6 Referenz -----------------
    [Header("Manager KFZ 6 - K6L2Manager")]
    private K6L2Manager k6L2Manager;

    // --------------------- Allgemeine Informationen zum Button

    // Button ID - muss für jeden Button einzigartig sein
    [Header("Button ID")]
    public int buttonId;

    //Button Bezeichnung 
    [Header("Button Bezeichnung")]
    public string buttonName;

    // Icon im aktivierten Zustand
    [Header("Icon für Aktiviert")]
    public Sprite activeSprite;

    // Icon im deaktivierten Zustand
    [Header("Icon für Inaktiv")]
    public Sprite inactiveSprite;

    //Icon Komponente
    [Header("Icon")]
    public Image imageIcon;

    // Image Komponente des Buttons
    [Header("Image Komponente des Buttons")]
    public Image buttonImage;

    //Ist das Image aktiv oder nicht
    [Header("aktiv oder nicht")]
    public bool aktiv;


    // --------------------------------------------- Methoden zur Aktivierung / Deaktivierung / Zurücksetzung des Buttons --------------------------- 

    private void Start()
    {
        // Zugriff auf TextMeshPro Komponente des Buttons und Namen festlegen
        TMP_Text buttonText = transform.GetComponentInChildren<TMP_Text>();
        // A TMP_Text must exist among the children; the label is set once at Start, so later
        // changes to buttonName do not show.
        buttonText.text = buttonName;
    }

    // --------------------- Start Funktionen der jeweiligen Schritte, die den Button drücken ---------------------------------
    // 1. Manager Referenz erstellen
    public void ButtonClick()
    {
        // Zugriff auf den K6L2Manager
        k6L2Manager = FindObjectOfType<K6L2Manager>();
        // 2. Den Klick an die Gruppe des Buttons geben, mit seiner Stelle darin
        int id;
        if ((id = System.Array.FindIndex(k6L2Manager.fahrwerkDynamikNav, nav => nav.itemActiveDeactive == this)) >= 0) k6L2Manager.FahrwerkdynamikKlick(id);
        else if ((id = System.Array.FindIndex(k6L2Manager.fahrverhaltenNav, nav => nav.itemActiveDeactive == this)) >= 0) k6L2Manager.FahrverhaltenKlick(id);
        else if ((id = System.Array.FindIndex(k6L2Manager.radstellungenNav, nav => nav.itemActiveDeactive == this)) >= 0) k6L2Manager.RadstellungenKlick(id);
    }

    // --------------------------------------- Funktion zur Aktivierung des Buttons ------------------------------------------
    public void Activate()
    {
        imageIcon.sprite = activeSprite;
        // Active buttons use 0.8 alpha against 0.6 when inactive; only opacity differs, and the
        // tint stays white.
        Color color = new Color(1f, 1f, 1f, 0.8f);
        buttonImage.color = color;
        // aktiv mirrors the last Activate or Deactivate call, not the Button's interactable state.
        aktiv = true;
    }

    // ----------------------------- Deaktivierung des Buttons ---------------------------------------------
    public void Deactivate()
    {
        // Bild im inaktiv Zustand laden
        imageIcon.sprite = inactiveSprite;
        Color color = new Color(1f, 1f, 1f, 0.6f);
        buttonImage.color = color;
        aktiv = false;
    }

    // ---------------------------- Funktion zur Abfrage, ob der Button klickbar ist oder nicht ---------------
    public bool IstButtonKlickbar()
    {
        // interactable abfragen
        Button button = GetComponentInChildren<Button>();
        // Without a Button in the children, the result is false rather than an error.
        bool interactable = false;
        // The first Button found in the children decides; further Buttons are ignored.
        if (button && button.interactable == true)
        {
            interactable = true;
        }
        return interactable;
    }
}


// ----------------------------- Klasse für Handling von Lösungen und Aktionen  ----------------------------------
[System.Serializable]
public class K6ButtonNavigation
{
    // --------------------------- Button Struktur -------------------------------
    // id des Buttons  - muss mit der Komponente im Code  übereinstimmen
    [Header("Allgemeine Informationen zum Button")]
    public int id;

    // Name des Buttons
    public string nameButton;

    // Referenz auf das Skript, von dem aus die Bilder gehandelt werden
    public ItemActiveDeactiveClickNavK6 itemActiveDeactive;

    // Wird der Button währen der fahrt deaktiviert oder nicht
    public bool waehrendDerFahrDeaktivert;

    // Objekte bestehend aus MarkerArrow, Canvas,Textmeshpro um diese während der Fahrt ebenfalls zu deaktivieren
    public GameObject[] objekteDesButtons;
}

using UnityEngine;
using HighlightPlus;

/// <summary>
/// Serializable so each camera position can be edited as an entry in the inspector; holds only
/// data, no behaviour.
/// </summary>
[System.Serializable]
public class KameraPositionNeu
{   // Klasse, um die Einstellungen für die Kameraposition hinterlegen zu können.

    [Header("Verzögerung der gesamten Sequenz beim Ausführen in Sekunden")]
    public float verzoegerungInSek = 0;

    [Header("Soll das Auto in der Szene oben sein")]
    public bool istAutoObenJetzt; // Ist das Auto oben in der Szene

    [Header("Das Auto fährt bergauf")]
    public bool autoFaehrtBergauf = false; // um die Position der Kamera nach oben beim hochfahren des Lift's durch ein Animation Event auseinander zu ziehen.


    [Header("Verzögerung der Fahrt mit der Kamera in Sekunden")]
    public float verzoegerungKamerInSek = 0;

    [Header("Position")]
    public Vector3 rotation;
    public float cameraOfField;
    public float cameraDistanz;
    public Transform cameraDrehpunkt;

    [Header("Quiz sofort öffnen")]
    public bool quizSofortOeffnen = false;

    [Header("Quiz Marker Name")]
    public string quizMarkerName;

    [Header("Quiz Marker ID")]
    public string quizMarkerId;

    [Header("Was soll passieren wenn die letzte Plusbox angeklickt wird; Footer Text anzeigen")]
    public string letztePlusboxAngeklicktFooterText = "";

    [Header("Soll am Ende des Quizzes der grüne Weiter Button angezeigt werden")]
    public bool quizEndeWeiterButtonHighlighten;

    [Header("Marker ID der Sequenz")]
    public string markerId;

    [Header("AnimationLayer Namen abspielen")]
    public string animationLayerName;

    [Header("AnimationNamen abspielen")]
    public string animationAbspielen;

    [Header("Footer Nachricht Text")]
    public string footerNachrichtText;

    [Header("Footer Nachricht Text anzeigen nach x Sekunden")]
    public float footerNachrichtTextAnzeigenNachSekunden = 0;

    [Header("Ist das Auto gerade an")]
    public bool istDasAutGeradeAn; //Ist das Auto gerade an oder nicht

    /// <summary>
    /// Only the values 0, 1 and 2 are described; other numbers have no stated meaning.
    /// </summary>
    [Header("Transparenz für das Auto; 0=opaq, 1=transparent, 2=nicht sichtbar")]
    public int  autoTransparenz = 0; //Wenn 1 dann transparnz des Auto aktivieren = true, 2 = nicht anzeigen
       
    /// <summary>
    /// 0, 1 and 2 select the action after the last plus box is clicked; text and timing come from
    /// the related fields.
    /// </summary>
    [Header("Was soll passieren wenn die letzte Plusbox angeklickt wird; 0=keine Aktion, 1=Weiter Button anzeigen, 2=abspielen in der Zeitleiste")]
    public int letztePlusboxAngeklickt = 0; // Ist zur Auswahl die Weiter Schaltfläche im Footer anzuzeigen, oder die Sequenz weiter abspielen aus der Zeitleiste

    [Header("Was soll passieren wenn die letzte Plusbox angeklickt wird; Footer Text anzeigen in welcher Zeit")]
    public float letztePlusboxAngeklicktFooterTextZeit = 0;

    [Header("Plusboxen in dieser Sequenz")]
    public GameObject[] goPlusboxen; // Alle GameObjekte die Plusboxen enthalten und bei der Sequenz aktiv sein sollen

    [Header("Alle Teile der Technik anzeigen in  AR")]
    public bool goAnzeigenTechnikAR; // Sollen alle Objekt für die Technik in AR gezeigt werden

    [Header("Alle Teile der Technik anzeigen in  3D")]
    public bool goAnzeigenTechnik3D; // Sollen alle Objekt für die Technik in 3D gezeigt werden

    [Header("Diese GameObjects sollen in diesem Level angezeigt werden")]
    public GameObject[] goAnzeigen; // Diese Objekte werden bei der Ausführung der Kamera Position sichtbar geschaltet.

    [Header("Diese GameObjects sollen nur in AR angezeigt werden")]
    public GameObject[] goAnzeigenAR; // Diese Objekte werden bei der Ausführung der Kamera Position sichtbar geschaltet.

    [Header("Diese HighlightEffekts sollen in diesem Level angezeigt werden")]
    public HighlightEffect[] highlightEffects; // Diese Böbbel Animation GameObjects werden bei der Ausführung der Kamera Position sichtbar geschaltet.

    [Header("Diese Objekte sollen Material Opaq bekommen")]
    public GameObject[] materialAendernOpaq; //Soll ein Material Änderung stattfinden; Durch mouse click gibt es keine extern gesteuertes Spielzeitleiste. dementsprechend kann hier so direkt an den HighlightEffect drangegangen.

    [Header("Diese Objekte sollen Material Transparent bekommen")]
    public GameObject[] materialAendernTranparent;

    [Header("Diese Objekte sollen nicht angezeigt werden")]
    public GameObject[] goNichtAnzeigen;
}

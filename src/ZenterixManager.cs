using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Networking;

/// <summary>
/// Drives the session screens: overview list, detail page and the create/edit form. It talks to the
/// web service through dozentenManager.network and keeps the session being edited in the
/// *_beabeiten fields.
/// </summary>
public class ZenterixManager : MonoBehaviour
{
    [Header("DozentenManager")]
    public DozentenManager dozentenManager;

    
    [Header("ZENTERIX Prefab")]
    public GameObject zenterixPrefab;
    public GameObject zenterixContainerGO;

    [Header("ZENTERIX Prefab - Keine ÜBA's vorhanaden.")]
    public GameObject keineUbasPrefab;

    [Header("ZENTERIX Prefab Detailseite")]
    public GameObject zenterixDetailseitePrefab;
    public GameObject zenterixDetailseiteContainerGO;

    [Header("ZENTERIX Gesamtübersicht Layer")]
    public GameObject zenterixGesamtuebersichtLayer;

    [Header("ZENTERIX erstellen Layer")]
    public GameObject zenterixErstellenLayer;

    [Header("ZENTERIX Erstellen Formular Layer")]
    public GameObject zenterixErstellenFormularLayer;
    public TMP_InputField inputZenterixErstellenDatumVon;
    public TMP_InputField inputZenterixErstellenDatumBis;
    public Button speichernButton;

    [Header("ZENTERIX Erstellen Übersicht Layer")]
    public GameObject zenterixErstellenUebersichtLayer;
    public TextMeshProUGUI textZenterixErstelltCode;
    public TextMeshProUGUI textZenterixErstelltDatumVon;
    public TextMeshProUGUI textZenterixErstelltDatumBis;
    public TextMeshProUGUI textZenterixErstelltKurs;

    [Header("ZENTERIX Detailanicht Layer")]
    public GameObject zenterixDetailansichtLayer;

    public GameObject zenterixDetailansichtZuruckButton;
    public GameObject buttonDetailansichtContainer;

    [Header("Ladet Text Prefab")]
    public GameObject ladetTextPrefab;

    //Daten aus der Api
    private int dropdownPos = 0; // Position der ausgwählten ÜBA im Dropdown

    /// <summary>
    /// Holds module ids in the same order as the dropdown options, so the dropdown index picks the
    /// course id when saving.
    /// </summary>
    private List<string> dropdownZenterixId = new List<string>(); //Liste der Kurs ZENTERIX id's für die Speicherung zum Api
    /// <summary>
    /// An empty string means a new session. A non-empty id makes saving update that session and
    /// makes delete and cancel target it.
    /// </summary>
    private string zenterix_id_beabeiten = "";
    private string zenterix_from_beabeiten = "";
    private string zenterix_to_beabeiten = "";
    private string course_id_beabeiten = "";

    /// <summary>
    /// Hides the detail view and back button before the first frame, so only the overview is
    /// visible until a load finishes.
    /// </summary>
    private void Awake()
    {
        zenterixDetailansichtLayer.SetActive(false); // Detailansicht ausblenden
        zenterixDetailansichtZuruckButton.SetActive(false); //Button ausblenden
    }

    //Liste der ÜBA laden
    public void LadeUbas()
    {
        zenterixGesamtuebersichtLayer.SetActive(true);
        zenterixDetailansichtLayer.SetActive(false);
        zenterixErstellenLayer.SetActive(false);
        zenterixDetailansichtZuruckButton.SetActive(false);
        // This placeholder is a child of the container, so the response handler removes it
        // together with the old tiles.
        Instantiate(ladetTextPrefab, zenterixContainerGO.transform.position, zenterixContainerGO.transform.rotation, zenterixContainerGO.transform); // "ÜBAs werden geladet ...".

        string jsonUserUbas = JsonUtility.ToJson(new DozentDataUpdateZenterixUebersichtSend //json UserManagerAnzeigen
        {
            user_id = dozentenManager.playerData.user_id // dozent id
        });

        StartCoroutine(dozentenManager.network.CoroutineGetJsonFromJsonPost(ApiSettings.dozentUbas, jsonUserUbas, ApiSettings.area, (stringResponse) =>//Post Api anfrage start
        {
            // Destroy is deferred until the end of the frame, so childCount stays the same during
            // this loop and every child is visited.
            if (zenterixContainerGO.transform.childCount > 0)
            {
                for (int i = 0; i < zenterixContainerGO.transform.childCount; i++)
                {
                    Destroy(zenterixContainerGO.transform.GetChild(i).gameObject);
                }
            }

            DozentDataZenterixResponse zenterixData = JsonUtility.FromJson<DozentDataZenterixResponse>(stringResponse);

            //Zurück Button einblenden
            zenterixDetailansichtZuruckButton.SetActive(true);

            // An empty array shows the "no sessions" tile instead of the list.
            if (zenterixData.dozentZenterix.Length != 0)
            {
                foreach (DozentZenterix item in zenterixData.dozentZenterix)
                {
                    // The values are written into the prefab asset and then copied by Instantiate.
                    // Every tile gets its own copy, and the prefab keeps the values of the last
                    // session.
                    zenterixPrefab.name = "ZENTERIX-" + item.nameZenterix;
                    KursDetailuebersichtButton zenterixPrefabZenterixDetailuebersicht = zenterixPrefab.GetComponentInChildren<KursDetailuebersichtButton>();
                    zenterixPrefabZenterixDetailuebersicht.zenterix_id = item.zenterix_id;
                    zenterixPrefabZenterixDetailuebersicht.datumText = DateTool.DateConvertEnglishToGerman(item.zenterix_from) + " - " + DateTool.DateConvertEnglishToGerman(item.zenterix_to);
                    zenterixPrefabZenterixDetailuebersicht.nameZenterixText = item.nameZenterix;
                    zenterixPrefabZenterixDetailuebersicht.codeZenterixText = item.code;
                    zenterixPrefabZenterixDetailuebersicht.teilnehmerAnzahl = item.teilnehmerAnzahl;
                    zenterixPrefabZenterixDetailuebersicht.punkteAuswertung = item.punkteUserAktuell;
                    zenterixPrefabZenterixDetailuebersicht.punkteAuswertungMax = item.punkteUserMax;
                    zenterixPrefabZenterixDetailuebersicht.auszeichnungenAuswertung = item.auszeichnungenUserAktuell;
                    zenterixPrefabZenterixDetailuebersicht.auszeichnungenAuswertungMax = item.auszeichnungenUserMax;
                    zenterixPrefabZenterixDetailuebersicht.fehlerquoteAuswertung = item.fehlerquoteUserAktuell;
                    zenterixPrefabZenterixDetailuebersicht.fehlerquoteAuswertungMax = item.fehlerquoteUserMax;

                    Instantiate(zenterixPrefab, zenterixContainerGO.transform.position, zenterixContainerGO.transform.rotation, zenterixContainerGO.transform);
                }
            }
            else
            {
                Instantiate(keineUbasPrefab, zenterixContainerGO.transform.position, zenterixContainerGO.transform.rotation, zenterixContainerGO.transform);
            }
        }));//Post Api anfrage ende
    }//LadeUbas end

    //Detailansicht der ZENTERIX laden
    public void LadeZenterixDetailansicht(string zenterix_id)
    {
        zenterixDetailansichtZuruckButton.SetActive(false);
        zenterixGesamtuebersichtLayer.SetActive(false); // UÜbersicht ausblenden
        zenterixErstellenLayer.SetActive(false); //Erstellen Ausblenden
        zenterixDetailansichtLayer.SetActive(true); // Detailansicht einlenden
        buttonDetailansichtContainer.SetActive(false);

        // The loading text is removed by the clear loop at the start of the response handler.
        Instantiate(ladetTextPrefab, zenterixDetailseiteContainerGO.transform.position, zenterixDetailseiteContainerGO.transform.rotation, zenterixDetailseiteContainerGO.transform); // "ÜBA wird geladet ...".

        string jsonUserZenterix = JsonUtility.ToJson(new DozentDataUpdateZenterixDetailansichtSend //json UserManagerAnzeigen
        {
            user_id = dozentenManager.playerData.user_id, // dozent id
            zenterix_id = zenterix_id
        });

        StartCoroutine(dozentenManager.network.CoroutineGetJsonFromJsonPost(ApiSettings.dozentZenterix, jsonUserZenterix, ApiSettings.area, (stringResponse) => //Post Api anfrage start
        {
            if (zenterixDetailseiteContainerGO.transform.childCount > 0)
            {
                for (int i = 0; i < zenterixDetailseiteContainerGO.transform.childCount; i++)
                {
                    Destroy(zenterixDetailseiteContainerGO.transform.GetChild(i).gameObject);
                }
            }
            DozentDataZenterixResponse zenterixData = JsonUtility.FromJson<DozentDataZenterixResponse>(stringResponse);

            // Takes only the first entry. If it is null or missing, nothing is drawn, but the back
            // button is still shown.
            DozentZenterix dozentZenterix = (zenterixData.dozentZenterix != null && zenterixData.dozentZenterix.Length > 0) ? zenterixData.dozentZenterix[0] : null;

            //Zurück Button einblenden
            zenterixDetailansichtZuruckButton.SetActive(true);

            if (dozentZenterix != null)
            {
                foreach (DozentZenterix item in zenterixData.dozentZenterix)
                {
                    zenterixDetailseitePrefab.name = "ZENTERIX-" + item.nameZenterix;
                    KursDetailansichtManager zenterixDetailseitePrefabZenterixDetail = zenterixDetailseitePrefab.GetComponentInChildren<KursDetailansichtManager>();
                    // Uses the requested id, not item.zenterix_id.
                    zenterixDetailseitePrefabZenterixDetail.zenterix_id = zenterix_id;
                    zenterixDetailseitePrefabZenterixDetail.datumText = DateTool.DateConvertEnglishToGerman(item.zenterix_from) + " - " + DateTool.DateConvertEnglishToGerman(item.zenterix_to);                    
                    zenterixDetailseitePrefabZenterixDetail.nameZenterixText = item.nameZenterix;
                    zenterixDetailseitePrefabZenterixDetail.codeZenterixText = item.code;
                    zenterixDetailseitePrefabZenterixDetail.teilnehmerAnzahl = item.teilnehmerAnzahl;
                    zenterixDetailseitePrefabZenterixDetail.punkteAuswertung = item.punkteUserAktuell;
                    zenterixDetailseitePrefabZenterixDetail.punkteAuswertungMax = item.punkteUserMax;
                    zenterixDetailseitePrefabZenterixDetail.auszeichnungenAuswertung = item.auszeichnungenUserAktuell;
                    zenterixDetailseitePrefabZenterixDetail.auszeichnungenAuswertungMax = item.auszeichnungenUserMax;
                    zenterixDetailseitePrefabZenterixDetail.fehlerquoteAuswertung = item.fehlerquoteUserAktuell;
                    zenterixDetailseitePrefabZenterixDetail.fehlerquoteAuswertungMax = item.fehlerquoteUserMax;
                    zenterixDetailseitePrefabZenterixDetail.dozentUserData = item.dozentUserData;
                    zenterixDetailseitePrefabZenterixDetail.helpUsers = item.helpUsers;
                    zenterixDetailseitePrefabZenterixDetail.falscheFragenData = item.falscheFragenData;

                    //die beabeiteten/ bearbeiteten Felder notieren
                    zenterix_id_beabeiten = item.zenterix_id;
                    // Stores dates in German format, because ZenterixBearbeitenVonDetailuebersicht
                    // copies them straight into the form fields.
                    zenterix_from_beabeiten = DateTool.DateConvertEnglishToGerman(item.zenterix_from);
                    zenterix_to_beabeiten = DateTool.DateConvertEnglishToGerman(item.zenterix_to);
                    course_id_beabeiten = item.course_id;
                    
                    // Parses the raw zenterix_to string before conversion, using the current culture.
                    // Edit and delete stay hidden once the end date has passed.
                    System.DateTime validDate = System.DateTime.Parse(item.zenterix_to);
                    // The buttons were hidden when the load started, so a past session never shows
                    // them.
                    if (System.DateTime.Now < validDate)
                    {
                        buttonDetailansichtContainer.SetActive(true); //Bearbeiten und Löschen Button einblenden wenn ÜBA noch aktuell ist
                    }

                    Instantiate(zenterixDetailseitePrefab, zenterixDetailseiteContainerGO.transform.position, zenterixDetailseiteContainerGO.transform.rotation, zenterixDetailseiteContainerGO.transform);
                }
            }
        })); //Post Api anfrage ende
    }//LadeZenterixDetailansicht end

    // ÜBA erstellen Layer neu laden
    public void ZenterixNeuErstellen()
    {
        //Button Speichern aktivieren
        Button speichernButtonNew = speichernButton.GetComponent<Button>();
        speichernButtonNew.interactable = true;

        // Clearing both ids makes the next save create a new session and leaves the dropdown at
        // the first course.
        zenterix_id_beabeiten = "";
        course_id_beabeiten = "";

        inputZenterixErstellenDatumVon.text = "";
        inputZenterixErstellenDatumBis.text = "";

        ZenterixErstellen();
    }

    // ÜBA erstellen Layer laden
    public void ZenterixErstellen()
    {
        // Removes tiles from both containers, so an overview or detail page is rebuilt by its next
        // load.
        AlleDatenLeeren(); //Alle Daten der Detailansichten leeren.

        zenterixDetailansichtZuruckButton.SetActive(false);
        zenterixGesamtuebersichtLayer.SetActive(false); // Gesamtübersicht ausblenden
        zenterixErstellenLayer.SetActive(true); //Erstellen einblenden
        zenterixErstellenFormularLayer.SetActive(true); //Formular für Daten eingabe einblenden
        zenterixErstellenUebersichtLayer.SetActive(false); //ÜBA bereits erstellt Layer ausblenden
        buttonDetailansichtContainer.SetActive(false);



        // The options are rebuilt on every open, so the list reflects the current
        // levelData.module.
        TMP_Dropdown zenterixDropdown = zenterixErstellenLayer.GetComponentInChildren<TMP_Dropdown>();
        zenterixDropdown.ClearOptions();

        List<string> kursNames = new List<string>(); //Kurs Namen als List
        int index = 0;
        if (dozentenManager.levelData.module != null)
        {
            int indexZenterixData = 0;
            foreach (var kurs in dozentenManager.levelData.module)
            {
                dropdownZenterixId.Add(kurs.moduleId); //Werte für ÜBA array
                kursNames.Add(kurs.moduleName);
                // When editing, this preselects the session's course. Otherwise index stays 0.
                if (course_id_beabeiten != "" && kurs.moduleId == course_id_beabeiten)
                {
                    index = indexZenterixData;
                }
                indexZenterixData += 1;
            }
        }
        else
        {
            // With no modules, only this placeholder is shown and no id is added to dropdownZenterixId.
            kursNames.Add("Keine Kurse vorhanden");
        }

        zenterixDropdown.AddOptions(kursNames);
        // ClearOptions set the value to 0 without an event, so dropdownPos is set here as well.
        zenterixDropdown.value = index; //Dropdown wer besetzen.        
        dropdownPos = index;
    }//Drodown besetzen end

    // ÜBA erstellen user Speichern
    public void ZenterixSpeichern()
    {
        // Reads the id by dropdown position before any validation. An index missing from
        // dropdownZenterixId gives an empty id.
        string course_id = dropdownPos < dropdownZenterixId.Count ? dropdownZenterixId[dropdownPos] : ""; //Zum speichern ziehen wir von der array aus der Klasse die Id raus.
        dozentenManager.MessagePopupAusblenden();
        //Button Speichern aktivieren
        Button speichernButtonNew = speichernButton.GetComponent<Button>();
        // The button is enabled again before the request starts, and only a successful response
        // disables it.
        speichernButtonNew.interactable = true;

        // Only checks that the dates are not empty. The date text is sent as typed.
        if (inputZenterixErstellenDatumVon.text == "" || inputZenterixErstellenDatumBis.text == "")
        {
            dozentenManager.MessagePopup("error", "Bitte das Datum eintragen.", 5.0f);
        }
        else if (course_id == "")
        {
            dozentenManager.MessagePopup("error", "Bitte die ÜBA auswählen.", 5.0f);
        }
        else
        {
            //Json für Api vorbereiten
            string jsonZenterixSpeichern = JsonUtility.ToJson(new DozentDataZenterixErstellenSend
            {
                user_id = dozentenManager.playerData.user_id, // dozent id
                zenterix_id = zenterix_id_beabeiten, // leer für neue Erstellung, id für bearbeiten
                course_id = course_id, //Kurs Id
                zenterix_from = inputZenterixErstellenDatumVon.text, // Start Datum
                zenterix_to = inputZenterixErstellenDatumBis.text, // Ende Datum
            });

            //Api Speichern Post anfrage starten
            StartCoroutine(dozentenManager.network.CoroutineGetJsonFromJsonPost(ApiSettings.dozentZenterixErstellen, jsonZenterixSpeichern, ApiSettings.area, (stringResponse) =>
            {
                //Button Speichern deaktivieren
                Button speichernButtonAntwort = speichernButton.GetComponent<Button>();
                // Disabling on every response stops a second save of the same form. The error
                // branch enables it again.
                speichernButtonAntwort.interactable = false;

                DozentDataZenterixErstellenResponse zenterixSpeichernData = JsonUtility.FromJson<DozentDataZenterixErstellenResponse>(stringResponse);

                // An empty error string means success. Any other text is shown to the user as the
                // message.
                if (zenterixSpeichernData.error == "")
                {
                    // Requires at least one element on success.
                    DozentZenterixErstellen dozentZenterix = zenterixSpeichernData.dozentZenterix[0];

                    if (dozentZenterix != null)
                    {
                        //Formular Layer ausblenden
                        zenterixErstellenFormularLayer.SetActive(false);
                        //Übersicht Layer einblenden
                        zenterixErstellenUebersichtLayer.SetActive(true);

                        dozentenManager.MessagePopup("success", "Die ÜBA wurde erfolgreich gespeichert.", 5.0f);

                        // ÜBA anzeigen
                        textZenterixErstelltCode.text = "<b>" + dozentZenterix.code + "</b>";
                        textZenterixErstelltDatumVon.text = "<b>" + DateTool.DateConvertEnglishToGerman(dozentZenterix.zenterix_from) + "</b>";
                        textZenterixErstelltDatumBis.text = "<b>" + DateTool.DateConvertEnglishToGerman(dozentZenterix.zenterix_to) + "</b>";
                        textZenterixErstelltKurs.text = "<b>" + dozentenManager.GetNameCourseByCourseId(dozentZenterix.course_id) + "</b>";

                        // Keeps the new id, so Cancel/Finish opens this session's detail page and
                        // a later save updates it instead of creating another one.
                        zenterix_id_beabeiten = dozentZenterix.zenterix_id;
                        course_id_beabeiten = dozentZenterix.course_id;
                    }
                }
                else
                {
                    dozentenManager.MessagePopup("error", zenterixSpeichernData.error, 5.0f);

                    //Button Speichern Freigeben
                    Button speichernButtonNew2 = speichernButton.GetComponent<Button>();
                    speichernButtonNew2.interactable = true;
                }
            })); //Api Speichern Post anfrage ende
        }
    }

    //ÜBA bearbeiten
    public void ZenterixBearbeiten()
    {
        //Button Speichern aktivieren
        Button speichernButtonNew = speichernButton.GetComponent<Button>();
        speichernButtonNew.interactable = true;

        ZenterixErstellen();
    }

    //ÜBA bearbeiten
    public void ZenterixBearbeitenVonDetailuebersicht()
    {
        //Button Speichern aktivieren
        Button speichernButtonNew = speichernButton.GetComponent<Button>();
        speichernButtonNew.interactable = true;

        // The detail page filled these in German date format, so the form shows the current range
        // of the session being edited.
        inputZenterixErstellenDatumVon.text = zenterix_from_beabeiten;
        inputZenterixErstellenDatumBis.text = zenterix_to_beabeiten;

        ZenterixErstellen();
    }

    //ÜBA löschen
    public void ZenterixLoeschen()
    {
        // Deletes the session last stored in zenterix_id_beabeiten, which is set by the detail page or
        // a save.
        string jsonLoeschen = JsonUtility.ToJson(new DozentDataZenterixLoeschenSend
        {
            user_id = dozentenManager.playerData.user_id, // dozent id
            zenterix_id = zenterix_id_beabeiten, // zenterix-id
        });

        StartCoroutine(dozentenManager.network.CoroutineGetJsonFromJsonPost(ApiSettings.dozentZenterixLoeschen, jsonLoeschen, ApiSettings.area, (stringResponse) =>
        {
            DozentDataZenterixLoeschenResponse zenterixLoeschenData = JsonUtility.FromJson<DozentDataZenterixLoeschenResponse>(stringResponse);

            if (zenterixLoeschenData.error == "")
            {
                //ÜBA liste neu laden
                LadeUbas();

                dozentenManager.MessagePopup("success", zenterixLoeschenData.erfolgreich, 5.0f);

                zenterix_id_beabeiten = "";
            }
            else
            {
                dozentenManager.MessagePopup("error", zenterixLoeschenData.error, 5.0f);
            }
        })); //Api Löschen Post anfrage ende
    }//ÜBA loeschen end

    //Abbrechen oder Fertig: zur Detailansicht der gespeicherten ÜBA, sonst zur Übersicht
    public void ZenterixErstellenAbbrechenFertigButton()
    {
        // Goes to the saved or edited session if there is one, otherwise back to the overview.
        if (zenterix_id_beabeiten != "")
        {
            LadeZenterixDetailansicht(zenterix_id_beabeiten);
        }
        else
        {
            LadeUbas();
        }        
    }

    //Zurück von der Detailansicht
    public void ZuruckZurGesamtansicht()
    {
        zenterixGesamtuebersichtLayer.SetActive(true); // UÜbersicht einblenden
        zenterixDetailansichtLayer.SetActive(false); // Detailansicht ausblenden

        //ÜBA liste neu laden
        LadeUbas();

        if (zenterixDetailseiteContainerGO.transform.childCount > 0)
        {
            for (int i = 0; i < zenterixDetailseiteContainerGO.transform.childCount; i++)
            {
                Destroy(zenterixDetailseiteContainerGO.transform.GetChild(i).gameObject);
            }
        }
    }

    public void AlleDatenLeeren()
    {
        if (zenterixContainerGO.transform.childCount > 0)
        {
            for (int i = 0; i < zenterixContainerGO.transform.childCount; i++)
            {
                Destroy(zenterixContainerGO.transform.GetChild(i).gameObject);
            }
        }

        if (zenterixDetailseiteContainerGO.transform.childCount > 0)
        {
            for (int i = 0; i < zenterixDetailseiteContainerGO.transform.childCount; i++)
            {
                Destroy(zenterixDetailseiteContainerGO.transform.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Hooked to the dropdown change event. The stored index is used by ZenterixSpeichern to look up the
    /// course id.
    /// </summary>
    public void DropdownChangePos(int val)
    {
        dropdownPos = val; //Wert der Dropdown auswahl zum speichern holen
    }
}//Main Ende

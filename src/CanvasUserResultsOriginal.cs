/*
 * Fills and tears down a results panel for the current player. Opening first writes the player's
 * name, company and private address lines and point total from PlayerData. It then starts a
 * coroutine that animates a progress bar towards the player's share of the course maximum, builds
 * a station list for the player's module from LevelData, and lists award rows read from the
 * database through mainCanvasManager. Only after that is the content made visible. Closing hides
 * the content, stops the animation, zeroes the bar and destroys every row created under the three
 * containers, so each opening rebuilds the lists from scratch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using TMPro;

public class CanvasUserResultsOriginal : MonoBehaviour
{
    [Header("PlayerData")]
    public PlayerData playerData;

    [Header("LevelData")]
    public LevelData levelData;

    [Header("MainCanvasManager")]
    public MainCanvasManager mainCanvasManager;
    
    [Header("Content User Result")]
    public GameObject contentUserResult;

    [Header("Benutzerinformationen")]
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI unternehmen_nameText;
    public TextMeshProUGUI unternehmen_strasseText;
    public TextMeshProUGUI unternehmen_plz_stadtText;
    public TextMeshProUGUI privat_strasseText;
    public TextMeshProUGUI privat_plz_stadtText;
    
    public TextMeshProUGUI punkteText;
    public ProgressBar progressBarMeinePunkte;
    /// <summary>
    /// Handle of the running bar animation, kept so that closing can stop it before resetting the
    /// bar; it is null until the panel is first opened.
    /// </summary>
    private Coroutine meinePunkteCourantine;
    /// <summary>
    /// Amount added to the bar's current value per frame; at 2, a target of 50 takes 26 frames (0,
    /// 2, … 50, then 52 ends the loop).
    /// </summary>
    private int speedFaktor = 2;

    [Header("Top 3 Teilnehmer Informationen")]
    public GameObject userPunkteContainerGo;
    public GameObject prefabUserPunkteContainer;

    [Header("Positionen der ÜBA")]
    public GameObject posZenterixContainerGo;
    public GameObject prefabPosZenterixLevel;
    public GameObject prefabPosZenterixMarker;
    public GameObject prefabPosZenterixTrenner;

    public Sprite posZenterixBildErledigt;
    public Sprite posZenterixBildNichtErledigt;
    public Color colorErledigt;
    public Color colorNichtErledigt;

    [Header("Meine Auszeichnungen")]
    public GameObject auszeichnungenContainerGo;
    public GameObject prefabAuszeichnungenContainer;
    public GameObject prefabNochKeineAuszeichnungen;
    public Sprite auszeichnungGelb0;
    public Sprite auszeichnungBlau1;
    public Sprite auszeichnungGruen2;
    public Sprite auszeichnungMagenta3;

    /// <summary>
    /// Keeps this object alive across scene loads, and starts hidden and reset, so the first
    /// opening begins with empty containers and a zero bar.
    /// </summary>
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        contentUserResult.SetActive(false);
        GeschlossenerZustand();
    }

    /// <summary>
    /// Populates the panel before activating it, so it becomes visible already filled.
    /// </summary>
    public void OeffneContentUserResult()
    {
        OffenerZustand();
        contentUserResult.SetActive(true);
    }

    /// <summary>
    /// Hides first, then clears; the children destroyed here go away at the end of the frame, while
    /// the content is already inactive.
    /// </summary>
    public void SchliesseContentUserResult()
    {
        contentUserResult.SetActive(false);
        GeschlossenerZustand();
    }

    private void GeschlossenerZustand()
    {
        // OffenerZustand starts a new animation on every opening, so the previous one is stopped
        // here; otherwise two coroutines would both add to the same bar.
        if (meinePunkteCourantine != null)
        {
            StopCoroutine(meinePunkteCourantine);
        }
        progressBarMeinePunkte.current = 0;
        // GetComponentsInChildren includes the bar's own Image if it has one, so index 1 addresses
        // the second Image in the hierarchy, whose fillAmount is zeroed to match current = 0.
        progressBarMeinePunkte.GetComponentsInChildren<Image>()[1].fillAmount = 0;

        AlleKindelementeLoeschen(userPunkteContainerGo);
        AlleKindelementeLoeschen(posZenterixContainerGo);
        AlleKindelementeLoeschen(auszeichnungenContainerGo);
    }

    private void OffenerZustand()
    {
        // TextMeshPro rich text tags make the full name bold.
        nameText.text = "<b>" + playerData.first_name + " " + playerData.last_name + "</b>";
        unternehmen_nameText.text = playerData.company_name;
        unternehmen_strasseText.text = playerData.company_street;
        unternehmen_plz_stadtText.text = playerData.company_zip + " " + playerData.company_city;
        privat_strasseText.text = playerData.private_street;
        privat_plz_stadtText.text = playerData.private_zip + " " + playerData.private_city;
        punkteText.text = playerData.punkte.ToString() + " Punkte";

        // The bar target is the player's points scaled to the bar's range: 30 points of a 60-point
        // course with a bar maximum of 100 gives 50.
        int maxPunkteKurs = mainCanvasManager.GetMaxPunkteKurs(playerData.module_id);
        float punkteMax_50_100 = 0;
        // Guarding both values keeps the target at 0 when there are no points and avoids dividing
        // by a course maximum of 0.
        if (playerData.punkte > 0 && maxPunkteKurs > 0)
        {
            punkteMax_50_100 = playerData.punkte * progressBarMeinePunkte.maximum / maxPunkteKurs;
        }
        // Convert.ToInt32 rounds the float to the nearest integer, with ties to even, before the
        // coroutine receives it as a float again.
        meinePunkteCourantine = StartCoroutine(CoroutinePunkte(progressBarMeinePunkte, System.Convert.ToInt32(punkteMax_50_100)));


        GetPositionenDerZenterix();
        GetAuszeichnungenTeilnehmer(auszeichnungenContainerGo, prefabAuszeichnungenContainer);
    }

    public IEnumerator CoroutinePunkte(ProgressBar progressBar, float punkteMax)
    {
        // Each pass adds speedFaktor and then waits one frame; the loop ends at the first value
        // above punkteMax, so the bar can finish up to speedFaktor beyond the target.
        while (progressBar.current <= punkteMax)
        {
            progressBar.current = progressBar.current + speedFaktor;

            yield return null;
        }

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Creates one award row per result of type 2 under parentGo, oldest first, or a single
    /// placeholder row when the query returns nothing.
    /// </summary>
    private void GetAuszeichnungenTeilnehmer(GameObject parentGo, GameObject prefabAuszechnung)
    {
        string query = "SELECT * FROM ResultsDB WHERE type = 2 ORDER BY created_at ASC";

        // The query runs through the database manager held by mainCanvasManager, and the rows are
        // mapped onto ResultsDB.
        List<ResultsDB> auszeichnungList = mainCanvasManager.dbManager.Query<ResultsDB>(query);

        if (auszeichnungList.Count > 0)
        {
            foreach (ResultsDB auszeichnungObj in auszeichnungList)
            {
                // Each row is spawned as a child of parentGo, at the container's position and
                // rotation.
                GameObject auszeichnung = Instantiate(prefabAuszechnung, parentGo.transform.position, parentGo.transform.rotation, parentGo.transform);
                TextMeshProUGUI[] auszeichnungTexts = auszeichnung.GetComponentsInChildren<TextMeshProUGUI>();
                if (auszeichnungTexts != null)
                {
                    // The first three TextMeshProUGUI components found in the prefab, in hierarchy
                    // order, receive the player's name, the creation time with " Uhr" appended,
                    // and the bold individual_name; the prefab needs at least three.
                    auszeichnungTexts[0].text = playerData.first_name + " " + playerData.last_name;
                    auszeichnungTexts[1].text = auszeichnungObj.created_at + " Uhr";
                    auszeichnungTexts[2].text = "<b>" + auszeichnungObj.individual_name + "</b>";
                }
                // The sprite goes to the first Image found in the row.
                Image auszeichnungImage = auszeichnung.GetComponentInChildren<Image>();
                int auszeichnnungId = 1;
                switch (auszeichnnungId)        //Farben: 0 - gelb,  1 - blau,  2 - grün,  3 - magenta
                {
                    case 0:
                        auszeichnungImage.sprite = auszeichnungGelb0;
                        break;
                    case 1:
                        auszeichnungImage.sprite = auszeichnungBlau1;
                        break;
                    case 2:
                        auszeichnungImage.sprite = auszeichnungGruen2;
                        break;
                    case 3:
                        auszeichnungImage.sprite = auszeichnungMagenta3;
                        break;
                    default:
                        auszeichnungImage.sprite = auszeichnungMagenta3;
                        break;
                }
            }
        }
        else
        {
            // This placeholder row stands for an empty result; its text is set only if the prefab
            // has a TextMeshProUGUI.
            GameObject noAward = Instantiate(prefabNochKeineAuszeichnungen, parentGo.transform.position, parentGo.transform.rotation, parentGo.transform);
            TextMeshProUGUI noAwardText = noAward.GetComponentInChildren<TextMeshProUGUI>();
            if (noAwardText)
            {
                noAwardText.text = "Noch keine Auszeichnungen verfügbar.";
            }
        }
    }

    /// <summary>
    /// Builds the station list for every module whose moduleId equals the player's module_id. All
    /// rows go directly under one container in creation order: a bold heading per lernmodule, then
    /// its marker rows, then a separator, so sibling order is the visual order.
    /// </summary>
    private void GetPositionenDerZenterix()
    {
        foreach (var zenterixLevel in levelData.module)     //ÜBA-Level
        {
            if (zenterixLevel.moduleId == playerData.module_id)
            {
                foreach (var zenterixPosi in zenterixLevel.lernmodule)     //Die einzelnen ÜBA-Stationen werden zeilenweise angezeigt
                {
                    GameObject zenterixLernmoduleObj = Instantiate(prefabPosZenterixLevel, posZenterixContainerGo.transform.position, posZenterixContainerGo.transform.rotation, posZenterixContainerGo.transform);
                    zenterixLernmoduleObj.name = zenterixPosi.lernmoduleName;
                    var textMeshProObj = zenterixLernmoduleObj.GetComponentInChildren<TextMeshProUGUI>();
                    textMeshProObj.text = "<b>" + zenterixPosi.lernmoduleName + "</b>";

                    foreach (var posiObj in zenterixPosi.marker)     //gewählte ÜBA-Stationen wurden anhand der markerIdent im ResultsDB gewählt
                    {
                        // Markers with any other markerNavigation value get no row.
                        if (posiObj.markerNavigation == 1)
                        {
                            GameObject zenterixMarkerObj = Instantiate(prefabPosZenterixMarker, posZenterixContainerGo.transform.position, posZenterixContainerGo.transform.rotation, posZenterixContainerGo.transform);
                            var posImageGo = zenterixMarkerObj.GetComponentInChildren<Image>();
                            var textProObj = zenterixMarkerObj.GetComponentInChildren<TextMeshProUGUI>();
                            zenterixMarkerObj.name = posiObj.markerName;
                            textProObj.text = posiObj.markerName;

                            // The visited status from mainCanvasManager picks the sprite and
                            // applies the same colour to both icon and label.
                            if (mainCanvasManager.MarkerSchonBesucht(posiObj.markerIdent))
                            {
                                posImageGo.sprite = posZenterixBildErledigt;
                                posImageGo.color = colorErledigt;
                                textProObj.color = colorErledigt;
                            }
                            else
                            {
                                posImageGo.sprite = posZenterixBildNichtErledigt;
                                posImageGo.color = colorNichtErledigt;
                                textProObj.color = colorNichtErledigt;
                            }
                        }
                    }
                    // Trennstriche zwischen den einzelnen ÜBA-Stationen einfügen
                    GameObject zenterixTrenner = Instantiate(prefabPosZenterixTrenner, posZenterixContainerGo.transform.position, posZenterixContainerGo.transform.rotation, posZenterixContainerGo.transform);
                }
            }
        }
    }
    
    /// <summary>
    /// Destroy is deferred until the end of the frame, so childCount stays constant during the loop
    /// and each index reaches a distinct child.
    /// </summary>
    private void AlleKindelementeLoeschen(GameObject gameObject)
    {
        if (gameObject.transform.childCount > 0)
        {
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                Destroy(gameObject.transform.GetChild(i).gameObject);
            }
        }
    }

}

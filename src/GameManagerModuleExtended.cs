using System;
using System.Linq;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Timeline;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives one module scene: merges the markers of all sub-timelines into one name-to-time list,
/// plays and pauses the main timeline, jumps and rewinds to markers, and forwards quiz and help
/// requests.
/// </summary>
public class GameManagerModuleExtended : MonoBehaviour
{
    [Header("Globale Daten gespeichert")]
    public PlayerData playerData;

    [Header("Quiz Manager")]
    private QuizManager quizManager;

    [Header("Haupt-Timeline")]
    public PlayableDirector timeline;                                   // Haupttimeline

    [Header("Unter-Timelines der Haupttimeline")]
    public PlayableDirector[] unterTimelines;                           // Die Unter-Timelines der Haupttimeline
 
    [Header("Die ersten Kindelemente folgender GameObjekts sollen am Anfang ausgeblendet werden")]
    public GameObject[] goErsteKindelementeAusblenden;                  // Die ersten Kindelemente dieser Liste der GameObjekts sollen am Anfang ausgeblendet werden

    [Header("Passende Hilfe soll angezeigt werden. Alle Hilfe Layer einfügen")]
    public GameObject[] hilfeLayer;

    // Internal

    private PlayableDirector activePlayableDirector;                    // Aktuellst verwendete PlayableDirector Timeline

    /// <summary>
    /// Same object as timlineMarker, because GetTimelineMarkerList returns that list itself rather
    /// than a copy.
    /// </summary>
    public SortedList<string, double> activeTimlineMarkerList;

    // Daten der Marker nach dem Gesamttimeline sequentiell zusammenführen in einer SortedList für die Suche von Markernamen mit Zeiten in der Timeline.
    // Die Timelines werden rein aus der Hierarchie mit den Unter-Timelines zusammengestellt bzw. wenn man aus der Scene vom einem Timeline-Marker kommt

    /* Haupttimeline von oben mit Unter-Timelines hat zwischen 0 bis 45:56 Sec als Beispiel folgende Aufstellung für die einzelnen Marker
      0:07                  -> Marker -> abhaengigkeit -> 0:07
      0:22 +00:07 = 00:29   -> Marker -> abhaengigkeit -> 0:22 
      0:34 +00:29 = 01:03   -> Marker -> abhaengigkeit -> 0:34
      0:45 +01:03 = 01:48   -> Marker -> kein abhaengigkeit -> z.B 00:45
       am Ende     45:56    gesamt Timeline Ende
    */
    public SortedList<string, double> timlineMarker = new SortedList<string, double>();

    // Timeline Marker Fähigkeiten
    private bool reverseStatus;                                         // Vorwärts-Rückwärts-Timeline auf false beim Anfang
    /// <summary>
    /// Target time of a running rewind; Update walks the director back toward it frame by frame.
    /// </summary>
    private double markerRewindTime;

    private Camera mainCamera;                                          // Referenz Main Camera

    // Main Canvas Referenz
    public MainCanvasManager mainCanvasManager;                          // Referenz Canvas Manager

  
    /// <summary>
    /// Set by start, jump and pause; V_PauseTimeline only acts while it is true.
    /// </summary>
    public bool timelineInBewegung;

    void OnEnable()
    {
        // Hier werden einige Referenzen geholt
        mainCamera = Camera.main;
        // Either lookup may return null: the instructor's station view has no MainCanvasManager.
        quizManager = FindObjectOfType<QuizManager>();
        mainCanvasManager = FindObjectOfType<MainCanvasManager>();
        // Null when no learner record is loaded; the marker restore below checks for that.
        PlayerDB playerDB = mainCanvasManager ? mainCanvasManager.ResultPlayerDB() : null;

        // Main Haupttimeline ausblenden falls aktiviert und dafür die Unter-Timeline aktivieren, die gewünscht ist in der jeweiligen Scene
        activePlayableDirector = GetActiveTimelineDirector();
        // The main director is hidden first and then shown again, because
        // GetActiveTimelineDirector returns the same object as timeline.
        timeline.gameObject.SetActive(false);
        activePlayableDirector.gameObject.SetActive(true);

        // Eine bzw. mehrere Unter-Timelines deaktivieren, da nur eine Unter-Timeline für diese Scene genutzt wird und die Marker von allen Unter-Timelines in einer SortedList rein speichern.
        // Dadurch kriege eine Gesamttimeline aus den ganzen Unter-Timelines und dessen Marker ... 
        // Der Start-Wert mit der zeitlichen Länge wird mitgenommen zum Marker dazuaddieren
        double laengeVorherigeTimeline = 0;
        // Each sub-timeline's markers are offset by the summed durations of those before it, so
        // times read as one continuous timeline. Example: durations of 30 s and 40 s put a marker
        // at 5 s of the third timeline at 75 s. Array order decides the offsets.
        foreach (PlayableDirector tmpDirector in unterTimelines)
        {
            // Marker der Timeline einladen
            LoadMarkersIntoList(tmpDirector.playableAsset as TimelineAsset, timlineMarker, laengeVorherigeTimeline);
            // Länge der Timeline dazuzählen und für die nächste Timeline mitgeben
            laengeVorherigeTimeline += tmpDirector.playableAsset.duration;
            // Sub-timelines are only read for markers and are never played.
            tmpDirector.gameObject.SetActive(false);
        }

        // Alle Marker speichern als SortedList OUTPUT -> timlineMarker eingetragen ohne doppelte Markereinträge
        activeTimlineMarkerList = GetTimelineMarkerList();

        // Wenn man von Markerjump aus kommt aus den Scenen RundgangSimulator, Stolpersteine oder co
        // z.B. Scene RundgangSimulator -> Dort befindet sich auf ein Bild ein Clickable -> dort öffnet sich ein Pop-Up oder es wird angezeigt wo man wo geklickt hat, anschließend 
        // springt man zum Haupt-Menü und klickt auf "Markerjump" -> Daraus entsteht eine Scene aus dem Pop-Up SwitchToRundgang damit wird zum Schluss die nächste Scene
        // z.B. SceneView_Mechanik1 entsteht -> auf "Rad wechseln" geklickt und ein weiteres Pop-Up öffnet sich in der Scene SceneView_Mechanik1. Nun klickt man auf "Markerjump"
        // damit kriegt man eine Scene namens SwitchToRundgang springt auf die Szene SceneView_Mechanik1 mit dem Marker der aktuellst aufgerufenen Szene vom Rundgangsimulator aus.
        if (playerData.springeZuMarker != "")
        {
            // eigenen Marker anspringen
            V_SpringAnMarkerTimeline(playerData.springeZuMarker);
            // Clears the pending jump so a later enable of this scene does not jump again.
            playerData.springeZuMarker = "";
            playerData.springeZuScene = "";
        }
        else if (playerDB != null && playerDB.standortMarker != "" && Convert.ToInt32(playerDB.standortMarker) > 0)
        {
            // Convert.ToInt32 throws on a non-numeric stored marker; only markers greater than
            // zero are restored.
            V_SpringAnMarkerTimeline(playerDB.standortMarker);
        }

        // Alle Kindelementen der ersten Kindelemente Ebene ausblenden zu Beginn von ausgewählten Elementen
        foreach (GameObject goErsteKindelementAusblenden in goErsteKindelementeAusblenden)
        {
            // GetComponentInChildren<Transform> returns the parent's own Transform, so this loops
            // over its direct children only. Grandchildren keep their state.
            foreach (Transform kind in goErsteKindelementAusblenden.transform.GetComponentInChildren<Transform>())
            {
                kind.gameObject.SetActive(false);
            }
        }

        // Help von ModulCanvas
        var help = FindObjectOfType<HilfeLayerButton>();
        if (help)
        {
            // The listener is added on every OnEnable and never removed, so re-enabling adds
            // another call to HilfeStarten per click.
            help.GetComponent<Button>().onClick.AddListener(delegate
            {
                HilfeStarten();
                return;
            });
        }

        // Sounds
        if (playerData.ersterAufrufModul1 == false)
        {
            // Throws when the scene has no SoundManager. The intro plays only once, because the
            // flag is kept on playerData.
            FindObjectOfType<SoundManager>().PlaySound("Intro");
            playerData.ersterAufrufModul1 = true;
        }
    }

    // Alle Marker in einen sortierten Daten Liste speichern
    private void LoadMarkersIntoList(TimelineAsset timelineAsset, SortedList<string, double> sortedList, double laengeVorherigeTimeline)
    {
        // Only VMarker markers with a name and a time above zero are taken. A marker at exactly 0
        // s cannot be a jump target.
        foreach (var track in timelineAsset.GetOutputTracks())
        {
            foreach (var marker in track.GetMarkers())
            {
                if (marker.GetType() == typeof(VMarker))
                {
                    VMarker markerCustom = marker as VMarker;

                    // If a name occurs more than once, the first one found wins; later timelines
                    // cannot override it.
                    if (markerCustom.GetMarkerName() != null && marker.time > 0)
                    {
                        // Wenn nicht in der SortedList vorhanden, rein laden
                        if (!sortedList.ContainsKey(markerCustom.GetMarkerName()))
                        {
                            // Local marker time plus the summed lengths of the earlier
                            // sub-timelines.
                            double timelineMarkerTime = (marker.time + laengeVorherigeTimeline);

                            // Daten der Timeline Marker nach dem Gesamttimeline sequentiell zusammenführen in einer SortedList für die Suche von Markernamen mit Milisec in der Timeline.
                            // Die Timelines werden rein aus der Hierarchie mit den Unter-Timelines zusammengestellt und anschließend per Marker in Beziehung gesetzt und entsprechend sequenziell addiert
                            sortedList.Add(markerCustom.GetMarkerName(), timelineMarkerTime);

                        }
                    }
                }
            }
        }
    }

    // Hier wird die Sorted-Marker Liste vom Timeline von OUTPUT spezifisch zum UI gesendet
    public SortedList<string, double> GetTimelineMarkerList()
    {
        return timlineMarker;
    }

    // Findet die gesuchte Timeline
    public PlayableDirector GetActiveTimelineDirector()
    {
        return timeline;
    }

    public void V_StarteTimelineMitDelay(float sec)
    {
        // Invoke finds the method by its name as a string; renaming V_StartTimeline breaks this
        // without a compile error.
        Invoke("V_StartTimeline", sec);
    }


    public void V_StartTimeline()
    {
        // Resets the root speed to 1 because pausing sets it to 0 rather than calling Pause;
        // without this, Play would stay frozen.
        if (!activePlayableDirector.playableGraph.IsValid())
        {
            activePlayableDirector.RebuildGraph();
        }
        activePlayableDirector.playableGraph.GetRootPlayable(0).SetSpeed(1d);
        activePlayableDirector.Play();
        timelineInBewegung = true;
    }


    public void V_PauseTimeline()
    {
        if (timelineInBewegung)
        {
            // Freezing by speed keeps the graph alive, so the current frame stays visible and
            // V_StartTimeline can resume from it.
            activePlayableDirector.playableGraph.GetRootPlayable(0).SetSpeed(0d);
            timelineInBewegung = false;
        }
    }

    public void V_StopTimeline()
    {
        activePlayableDirector.Stop();
        timelineInBewegung = false;
    }

    public void V_SpringAnMarkerTimeline(string markerName)
    {
        if (activeTimlineMarkerList.ContainsKey(markerName))
        {
            // Setting time and then rebuilding the graph makes the new position take effect. An
            // unknown name skips the seek, but playback still starts from the current time.
            activePlayableDirector.time = activeTimlineMarkerList[markerName];
            activePlayableDirector.RebuildGraph();
        }

        activePlayableDirector.playableGraph.GetRootPlayable(0).SetSpeed(1d);
        activePlayableDirector.Play();
        timelineInBewegung = true;
    }

    // Es reicht nur den Markernamen zu geben, z.B V_SpringAnMarkerTimelineMitToleranz("15");
    public void V_SpringAnMarkerTimelineMitToleranz(string markerName, double toleranz = 0)
    {
        if (activeTimlineMarkerList.ContainsKey(markerName))
        {
            // Here the rebuild comes before the time is set, the reverse order of
            // V_SpringAnMarkerTimeline. toleranz adds seconds to the marker time, so a negative
            // value lands before the marker.
            activePlayableDirector.RebuildGraph();
            activePlayableDirector.time = (activeTimlineMarkerList[markerName] + toleranz);
        }
        

        activePlayableDirector.playableGraph.GetRootPlayable(0).SetSpeed(1d);
        activePlayableDirector.Play();
        timelineInBewegung = true;
    }

    public void V_SpringEinenMarkerZurueckTimeline(float wertDazuzaehlen = 0)
    {
        // Marker names are treated as integers; this goes back five numbers from the stored
        // location. If that name is not in the list, playback just resumes where it is.
        // wertDazuzaehlen is not used.
        int markerName =  Convert.ToInt32(playerData.standortMarker) - 5;
        V_SpringAnMarkerTimeline(markerName.ToString());
    }


    // Rewind
    public void V_BackwardTimeline(string markerName)
    {
        if (activeTimlineMarkerList.ContainsKey(markerName))
        {
            // Only arms the rewind; Update performs it. An unknown name leaves any running rewind
            // unchanged.
            reverseStatus = true;
            markerRewindTime = activeTimlineMarkerList[markerName];
        }
    }

    // Timelilne Marker speichern und zum Marker anfahren
    public void V_SaveTimelineMarker(string markerName)
    {
        PlayerDB playerDB = mainCanvasManager ? mainCanvasManager.ResultPlayerDB() : null;
        if (playerDB == null)
        {
            return;
        }

        // Stays empty unless a previous maximum exists and the new marker is numerically higher.
        // With no stored maximum yet, no maximum is passed on. Both values must parse as integers
        // or Convert.ToInt32 throws.
        string maxUserMarker = "";
        // Wenn der neue Punkteeintrag größer ist als der vorherige Punkteeintrag, dann soll ein neuer Punkteeintrag übernommen werden 
        if (playerDB.maxPosUserMarker != "" && Convert.ToInt32(markerName) > Convert.ToInt32(playerDB.maxPosUserMarker))
        {
            maxUserMarker = markerName;
        }

        if (mainCanvasManager)
        {
            mainCanvasManager.MarkerZumVerlaufHinzufugen(markerName, maxUserMarker, SceneManager.GetActiveScene().name);
        }
    }

    public void SetzteMaxMarkerNeu(string markerName)
    {
        mainCanvasManager.MaxPosUserMarkerSpeichern(markerName);
    }

    // UPDATE
    void Update()
    {
        // Camera.main can be null before the AR camera exists, so it is looked up again each frame
        // until found.
        if (mainCamera == null)
        {
            mainCamera = Camera.main;
        }

        // Distance from the camera to this object, written every frame into playerData for other
        // components to read.
        if (mainCamera != null)
        {
            float distanzZwischenKamaraUndArObjekt = Vector3.Distance(mainCamera.transform.position, transform.position);
            playerData.distanzZwischenKamaraUndArObjekt = distanzZwischenKamaraUndArObjekt;
        }

        // Rewind Timeline Anteil 
        if (reverseStatus == true)
        {
            // Steps back at real-time speed: one second of timeline per second of wall time,
            // clamped so it never goes past the marker.
            double correctTime = GetActiveTimelineDirector().time - Time.deltaTime;
            if (correctTime < markerRewindTime)
            {
                correctTime = markerRewindTime;
            }
            GetActiveTimelineDirector().time = correctTime;
            GetActiveTimelineDirector().Evaluate();

            // Exact equality holds because of the clamp above, which assigns markerRewindTime
            // itself; this ends the rewind and pauses on the marker.
            if (correctTime == markerRewindTime)
            {
                GetActiveTimelineDirector().Pause();
                reverseStatus = false;
            }
        }
    }


    // Quiz Engine Marker
    public void GetQuistionsBySingleMarker(string markerName_maxCount)
    {
        // Format "marker_max", e.g. "12_3" asks for up to 3 questions for marker 12. A bare "12"
        // uses a maximum of 5. Non-numeric parts throw.
        string[] type = markerName_maxCount.Split(char.Parse("_"));
        if (quizManager)
        {
            if (type.Length > 1)
            {
                quizManager.GetQuistionsBySingleMarker(Convert.ToInt32(type[0]), Convert.ToInt32(type[1]));
                return;
            }
            quizManager.GetQuistionsBySingleMarker(Convert.ToInt32(markerName_maxCount), 5);
        }
    }

    // Quiz Engine from Start to End
    public void GetQuistionsBetweenTwoMarkers(string markerNameStart_markerNameEnd_maxCount)
    {
        // Format "start_end_max", e.g. "10_20_4"; with only "start_end" the maximum is 5. A string
        // with no underscore throws IndexOutOfRange.
        string[] type = markerNameStart_markerNameEnd_maxCount.Split(char.Parse("_"));
        if (quizManager)
        {
            if (type.Length > 2)
            {
                quizManager.GetQuistionsBetweenTwoMarkers(Convert.ToInt32(type[0]), Convert.ToInt32(type[1]), Convert.ToInt32(type[2]));
                return;
            }
            quizManager.GetQuistionsBetweenTwoMarkers(Convert.ToInt32(type[0]), Convert.ToInt32(type[1]), 5);
        }
    }

    // Quiz Custom zu Erklärungshinweisen der falschen Antworten
    public void GetQuistionsBetweenTwoMarkersWrongAnswers(float markerNameStart, float markerNameEnd, int maxCount = 5)
    {
        if (quizManager)
        {
             quizManager.GetQuistionsBetweenTwoMarkersWrongAnswers(markerNameStart, markerNameEnd, maxCount);
        }
    }

    public void AllgemeineInformationenGelesen()
    {
        playerData.allgemeineInformationenDurchgemacht = true;
    }


    // Szenenwechsel
    public void LoadNewScene(string sceneName)
    {
        // Scene laden
        mainCanvasManager.LoadNewScene("", "", sceneName);
    }


    // Help Controller
    public void HilfeStarten()
    {
        foreach (GameObject hilfe in hilfeLayer)
        {
            if (hilfe.activeInHierarchy)
            {
                // Each help layer's overlay is its first child, shown only for layers active in
                // the hierarchy. A layer with no children throws.
                hilfe.transform.GetChild(0).gameObject.SetActive(true);
            }
        }
    }
    public void HilfeBeenden()
    {
        foreach (GameObject hilfe in hilfeLayer)
        {
            if (hilfe.activeInHierarchy)
            {
                hilfe.transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }


}

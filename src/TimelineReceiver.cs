/*
 * Receives Timeline marker notifications and forwards them by exact runtime type. Pause markers
 * pause the timeline, save markers store their name, and save-and-pause markers pause first and
 * then save. Jump markers jump to a named marker, and quiz markers ask the QuizManager for
 * questions. Only the first matching branch runs.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

public class TimelineReceiver : MonoBehaviour, INotificationReceiver
{
    public GameManagerModuleExtended gameManagerModule;

    public void OnNotify(Playable origin, INotification notification, object context)
    {
        // Each cast is non-null only for its own type. The exact GetType comparisons below pick
        // the branch, so subclasses of these markers match none of them.
        var sp = notification as VMarkerSpeichern;
        var spp = notification as VMarkerSpeichernPause;
        var spa = notification as VMarkerSpringeAn;
        var vQuiz = notification as VQuiz;

        if (notification.GetType() == typeof(VMarkerPause))
        {
            gameManagerModule.V_PauseTimeline();
            return;
        }
        if (notification.GetType() == typeof(VMarkerSpeichern))
        {
            gameManagerModule.V_SaveTimelineMarker(sp.markerName);
            return;
        }
        if (notification.GetType() == typeof(VMarkerSpeichernPause))
        {
            gameManagerModule.V_PauseTimeline();

            gameManagerModule.V_SaveTimelineMarker(spp.markerName);
            return;
        }
        if (notification.GetType() == typeof(VMarkerSpringeAn))
        {
            gameManagerModule.V_SpringAnMarkerTimeline(spa.springeAnMarker);
            return;
        }
        if (notification.GetType() == typeof(VQuiz))
        {
            var qM = FindObjectOfType<QuizManager>();

            // Example: with quistionsBySingleMarker 0, start 2 and end 4, the range call runs with
            // the default count of 5; with all three at 0, no questions are requested.
            if (vQuiz.quistionsBySingleMarker > 0)
            {
                qM.GetQuistionsBySingleMarker(vQuiz.quistionsBySingleMarker, vQuiz.count);
            }
            else if(vQuiz.quistionsZwischenZweiMarkernStart > 0 && vQuiz.quistionsZwischenZweiMarkernEnd > 0)
            {
                qM.GetQuistionsBetweenTwoMarkers(vQuiz.quistionsZwischenZweiMarkernStart, vQuiz.quistionsZwischenZweiMarkernEnd, vQuiz.count);              
            }
        }

    }


}

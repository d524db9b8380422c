/*
 * Defines Timeline markers that can be sent as notifications carrying a marker name, a jump target
 * or quiz settings. TimelineReceiver matches them by exact type. It pauses the timeline, saves a
 * marker name, does both, jumps to a named marker, or starts a quiz.
 */
using UnityEngine.Timeline;
using UnityEngine;
using UnityEngine.Playables;
using System.ComponentModel;

[DisplayName("V Marker")]
[System.Serializable]
public class VMarker : Marker, INotification
{
    /// <summary>
    /// Each marker type here returns a fresh default PropertyName, so id does not tell markers
    /// apart.
    /// </summary>
    public PropertyName id { get => new PropertyName(); }
    public string markerName;

    public string GetMarkerName()
    {
        return  this.markerName;
    }
}

[DisplayName("V Marker Speichern")]
[System.Serializable]
public class VMarkerSpeichern : Marker, INotification
{
    public string markerName;
    public PropertyName id { get => new PropertyName();}

    public string GetMarkerName()
    {
        return this.markerName;
    }
}

[DisplayName("V Marker Speichern Pause")]
[System.Serializable]
public class VMarkerSpeichernPause : Marker, INotification
{
    public string markerName;
    public PropertyName id { get => new PropertyName(); }

    public string GetMarkerName()
    {
        return this.markerName;
    }
}

[DisplayName("V Marker Pause")]
[System.Serializable]
public class VMarkerPause : Marker, INotification
{
    public PropertyName id { get => new PropertyName(); }
}

[DisplayName("V Marker Springe An")]
[System.Serializable]
public class VMarkerSpringeAn : Marker, INotification
{
    /// <summary>
    /// Name of a saved marker, passed to V_SpringAnMarkerTimeline by the receiver.
    /// </summary>
    [Header("Springe An Marker")]
    public string springeAnMarker;
    public PropertyName id { get => new PropertyName(); }
}

[DisplayName("V Quiz starten")]
[System.Serializable]
public class VQuiz : Marker, INotification
{
    [Header("Anzahl der Fragen ")]
    public int count = 5;
    /// <summary>
    /// A value above zero takes precedence over the two-marker range, which is used only when both
    /// of its bounds are above zero.
    /// </summary>
    [Header("Fragen bei einem Marker ")]
    public int quistionsBySingleMarker;
    [Header("Fragen zwischen zwei Markern")]
    public int quistionsZwischenZweiMarkernStart;
    public int quistionsZwischenZweiMarkernEnd;

    public PropertyName id { get => new PropertyName(); }
}

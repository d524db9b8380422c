// Engine stand-in for UnityEngine.Timeline: a timeline asset as tracks that hold markers at times.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    public interface IMarker
    {
        double time { get; set; }
        TrackAsset parent { get; }
    }

    public abstract class Marker : ScriptableObject, IMarker
    {
        [SerializeField] double m_Time;
        public double time { get => m_Time; set => m_Time = value; }
        public TrackAsset parent { get; internal set; }
    }

    public abstract class TrackAsset : PlayableAsset
    {
        [SerializeField] bool m_Muted;
        readonly List<IMarker> markers = new List<IMarker>();
        public bool muted { get => m_Muted; set => m_Muted = value; }
        public IEnumerable<IMarker> GetMarkers() => markers.ToArray();
        public T CreateMarker<T>(double time) where T : Marker
        {
            var marker = CreateInstance<T>();
            marker.time = time;
            marker.parent = this;
            markers.Add(marker);
            return marker;
        }
    }

    public class MarkerTrack : TrackAsset { }

    public class TimelineAsset : PlayableAsset
    {
        readonly List<TrackAsset> tracks = new List<TrackAsset>();
        // The timeline lasts until its last marker (clips are not kept).
        public override double duration => tracks.SelectMany(t => t.GetMarkers()).Select(m => m.time).DefaultIfEmpty(0).Max();

        public IEnumerable<TrackAsset> GetOutputTracks() => tracks.ToArray();
        public TrackAsset GetOutputTrack(int index) => tracks[index];
        public T CreateTrack<T>(string name) where T : TrackAsset
        {
            var track = CreateInstance<T>();
            track.name = name;
            tracks.Add(track);
            return track;
        }
    }
}

// Engine stand-in for UnityEngine.Timeline: a timeline asset as tracks that hold markers at times, and
// activation tracks whose clips show their bound object while the time is inside them.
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
        readonly List<TimelineClip> clips = new List<TimelineClip>();
        public bool muted { get => m_Muted; set => m_Muted = value; }
        public IEnumerable<IMarker> GetMarkers() => markers.ToArray();
        public IEnumerable<TimelineClip> GetClips() => clips.ToArray();
        public TimelineClip CreateDefaultClip()
        {
            var clip = new TimelineClip { duration = 5 };
            clips.Add(clip);
            return clip;
        }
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
    public class ActivationTrack : TrackAsset { }

    public class TimelineClip
    {
        public double start { get; set; }
        public double duration { get; set; }
        public double end => start + duration;
    }

    public class TimelineAsset : PlayableAsset
    {
        readonly List<TrackAsset> tracks = new List<TrackAsset>();
        // Set for a fixed length; otherwise the timeline lasts until its last marker or clip end.
        public double fixedDuration { get; set; }
        public override double duration =>
            fixedDuration > 0 ? fixedDuration : tracks.SelectMany(t => t.GetMarkers().Select(m => m.time).Concat(t.GetClips().Select(c => c.end))).DefaultIfEmpty(0).Max();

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

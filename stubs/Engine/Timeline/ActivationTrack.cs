// Engine stand-in for the Timeline's activation track: while a playing director's time lies within one of the
// track's clips, the object bound to the track is active, and outside them inactive (applied each frame after
// the directors have moved on).
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    public class ActivationTrack : TrackAsset
    {
        readonly List<(double start, double end)> clips = new List<(double, double)>();

        // The object the director binds to this track.
        public GameObject boundObject { get; set; }

        public void CreateClip(double start, double duration) => clips.Add((start, start + duration));

        static ActivationTrack()
        {
            PlayerLoop.frameHooks.Add(() =>
            {
                foreach (var director in PlayableDirector.running.ToArray())
                    if (director && director.isActiveAndEnabled && director.state == PlayState.Playing && director.playableAsset is TimelineAsset timeline)
                        foreach (var track in timeline.GetOutputTracks().OfType<ActivationTrack>())
                            if (!track.muted && track.boundObject) track.Apply(director.time);
            });
        }

        void Apply(double time)
        {
            bool active = clips.Any(c => time >= c.start && time < c.end);
            if (boundObject.activeSelf != active) boundObject.SetActive(active);
        }
    }
}

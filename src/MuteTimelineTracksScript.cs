/*
 * Lets keys 1, 2 and 3 toggle the mute state of the first three output tracks of the director's
 * timeline. Start caches the timeline asset. Each toggle rebuilds the playable graph so the change
 * takes effect, then sets the playback time back to the value read before the rebuild.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

public class MuteTimelineTracksScript : MonoBehaviour
{
    public PlayableDirector playableDirector;
    private TimelineAsset someTimelineAsset;

    void Start()
    {
        // The cast requires the director's playable asset to be a TimelineAsset.
        someTimelineAsset = (TimelineAsset)playableDirector.playableAsset;
    }
    
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Alpha1))
        {
            MuteUnmuteTrack(0);
        }
        else if(Input.GetKeyDown(KeyCode.Alpha2))
        {
            MuteUnmuteTrack(1);
        }
        else if(Input.GetKeyDown(KeyCode.Alpha3))
        {
            MuteUnmuteTrack(2);
        } 
    }

    /// <summary>
    /// The index counts output tracks only, so 0 is the first output track of the timeline.
    /// </summary>
    void MuteUnmuteTrack(int trackIndex)
    {
        TrackAsset trackAsset = someTimelineAsset.GetOutputTrack(trackIndex);
        trackAsset.muted = !trackAsset.muted;

	    double playbackTime = playableDirector.time;
        playableDirector.RebuildGraph();
        playableDirector.time = playbackTime;
    }
}

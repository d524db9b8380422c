// Engine stand-in for UnityEngine.Playables: the PlayableDirector that plays a timeline asset with the
// clock and hands the markers it passes to the INotificationReceiver components on its GameObject.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Timeline;

namespace UnityEngine
{
    public struct PropertyName { }
}

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    public interface INotification { PropertyName id { get; } }
    public interface INotificationReceiver { void OnNotify(Playable origin, INotification notification, object context); }

    public abstract class PlayableAsset : ScriptableObject
    {
        public virtual double duration => 0;
    }

    // A node of a director's graph; its speed scales how fast the director's time runs.
    public struct Playable
    {
        internal readonly PlayableGraph.Graph graph;
        internal Playable(PlayableGraph.Graph graph) { this.graph = graph; }
        public void SetSpeed(double value) => (graph ?? throw new InvalidOperationException("This Playable is invalid")).speed = value;
    }

    public struct PlayableGraph
    {
        internal sealed class Graph { public double speed = 1; }
        internal readonly Graph graph;
        internal PlayableGraph(Graph graph) { this.graph = graph; }
        public bool IsValid() => graph != null;
        public Playable GetRootPlayable(int index) => new Playable(graph);
    }

    public class PlayableDirector : Behaviour
    {
        [SerializeField] PlayableAsset m_PlayableAsset;
        [SerializeField] bool m_PlayOnAwake = true;
        // Built by Play or RebuildGraph, destroyed by Stop; invalid until then.
        PlayableGraph.Graph graph;
        bool fromStart;

        // The directors that play or pause (a disabled one leaves).
        internal static readonly List<PlayableDirector> running = new List<PlayableDirector>();
        static PlayableDirector()
        {
            PlayerLoop.frameHooks.Add(() => { foreach (var d in running.ToArray()) if (d && d.isActiveAndEnabled) d.Tick(Time.deltaTime); });
            PlayerLoop.resets.Add(running.Clear);
        }

        public PlayableAsset playableAsset { get => m_PlayableAsset; set => m_PlayableAsset = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public double time { get; set; }
        public double duration => m_PlayableAsset ? m_PlayableAsset.duration : 0;
        public PlayState state { get; private set; }
        public PlayableGraph playableGraph => new PlayableGraph(graph);

        public void Play()
        {
            if (state == PlayState.Playing) return;
            state = PlayState.Playing;
            graph ??= new PlayableGraph.Graph();
            fromStart = true;
            if (!running.Contains(this)) running.Add(this);
        }
        public void Pause() { state = PlayState.Paused; }
        public void Stop()
        {
            state = PlayState.Paused;
            time = 0;
            graph = null;
        }
        // The graph is made anew (root speed 1); the time and the play state stay.
        public void RebuildGraph() { graph = new PlayableGraph.Graph(); }
        // Shows the timeline at its time; this stand-in draws nothing, and no marker is sent.
        public void Evaluate() { }

        void OnEnable() { if (m_PlayOnAwake && m_PlayableAsset) Play(); }
        void OnDisable() { Stop(); running.Remove(this); }

        // One frame of play: the time moves on by the frame's time at the root's speed and holds at the end;
        // the markers that it passes notify the receivers.
        void Tick(float deltaTime)
        {
            if (state != PlayState.Playing) return;
            double from = time, to = time + deltaTime * graph.speed;
            bool includeFrom = fromStart && from == 0;
            fromStart = false;
            if (to == from && !includeFrom) return;
            time = Math.Min(to, duration);
            foreach (var marker in Markers(from, time, includeFrom).ToList()) Notify(marker);
        }

        IEnumerable<Marker> Markers(double from, double to, bool includeFrom) =>
            !(m_PlayableAsset is TimelineAsset timeline) ? Enumerable.Empty<Marker>() :
            timeline.GetOutputTracks().Where(t => !t.muted).SelectMany(t => t.GetMarkers()).OfType<Marker>()
                .Where(m => m is INotification && (m.time > from || includeFrom && m.time == from) && m.time <= to)
                .OrderBy(m => m.time);

        void Notify(Marker marker)
        {
            foreach (var receiver in gameObject.GetComponents<INotificationReceiver>())
            {
                try { receiver.OnNotify(new Playable(graph), (INotification)marker, null); }
                catch (Exception e) { Debug.LogException(e, receiver as Object); }
            }
        }
    }
}

// Engine stand-in for UnityEngine.Video: a VideoPlayer whose time runs with the clock while it plays and
// that loops or stops at the clip's length. No picture is decoded.
using System.Collections.Generic;

namespace UnityEngine.Video
{
    // A video file; its length and frame rate are what a player times itself by (0: unknown, it has no end).
    public class VideoClip : Object
    {
        [SerializeField] double m_Length;
        [SerializeField] double m_FrameRate;
        VideoClip() { }
        public VideoClip(string name, double length, double frameRate = 30) { this.name = name; m_Length = length; m_FrameRate = frameRate; }
        public double length => m_Length;
        public double frameRate => m_FrameRate;
        public ulong frameCount => (ulong)System.Math.Round(m_Length * m_FrameRate);
    }

    public class VideoPlayer : Behaviour
    {
        [SerializeField] VideoClip m_Clip;
        [SerializeField] string m_Url = "";
        [SerializeField] bool m_Looping;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] RenderTexture m_TargetTexture;

        static readonly List<VideoPlayer> running = new List<VideoPlayer>();
        static VideoPlayer()
        {
            PlayerLoop.frameHooks.Add(() => { foreach (var v in running.ToArray()) if (v && v.isActiveAndEnabled) v.Tick(Time.deltaTime); });
            PlayerLoop.resets.Add(running.Clear);
        }

        public VideoClip clip { get => m_Clip; set { m_Clip = value; time = 0; } }
        public string url { get => m_Url; set { m_Url = value; time = 0; } }
        public bool isLooping { get => m_Looping; set => m_Looping = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public RenderTexture targetTexture { get => m_TargetTexture; set => m_TargetTexture = value; }
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public double time { get; private set; }
        /// <summary>
        /// A player given only a url has length 0 here, so it never stops or loops, while Unity
        /// takes the length from the media at that url.
        /// </summary>
        public double length => m_Clip ? m_Clip.length : 0;
        public ulong frameCount => m_Clip ? m_Clip.frameCount : 0;
        public long frame => frameCount == 0 ? 0 : System.Math.Min((long)(time * m_Clip.frameRate), (long)frameCount - 1);

        public void Play()
        {
            if (isPlaying) return;
            if (length > 0 && time >= length) time = 0;
            isPlaying = true;
            isPaused = false;
            if (!running.Contains(this)) running.Add(this);
        }
        public void Pause() { isPlaying = false; isPaused = true; }
        public void Stop() { isPlaying = false; isPaused = false; time = 0; }

        void OnEnable() { if (m_PlayOnAwake) Play(); }
        void OnDisable() { Stop(); running.Remove(this); }

        void Tick(float deltaTime)
        {
            if (!isPlaying) return;
            time += deltaTime;
            // Reaching the end raises no loopPointReached event here, while Unity's VideoPlayer
            // raises it at the end whether or not it loops.
            if (length <= 0 || time < length) return;
            if (m_Looping) time %= length;
            else { time = length; isPlaying = false; }
        }
    }
}

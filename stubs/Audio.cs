// Stand-in for UnityEngine.AudioSource (not Unity): nothing is heard; Play prints one line and the source
// "plays" for clip.length / |pitch| seconds of game time (for ever when loop is set), which isPlaying, time,
// Pause and UnPause follow.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float panStereo;
        public bool loop;
        float pitchValue = 1f;
        bool playing, paused;
        double position;      // seconds into the clip at 'since'
        double since;

        public float pitch
        {
            get { return pitchValue; }
            set { position = Position; since = Time.time; pitchValue = value; }
        }

        /// <summary>
        /// The position advances with Time.time scaled by |pitch|, so it follows the stub's game
        /// clock. Unity plays audio independently of Time.timeScale.
        /// </summary>
        double Position { get { return playing && !paused ? position + (Time.time - since) * Math.Abs(pitchValue) : position; } }

        public bool isPlaying
        {
            get { return playing && !paused && clip != null && (loop || pitchValue == 0 || Position < clip.length - 1e-4); }
        }

        public float time
        {
            get { return clip == null ? 0 : (float)Math.Min(Position, clip.length); }
            set { position = value; since = Time.time; }
        }

        public void Play()
        {
            if (clip == null) return;
            if (!isActiveAndEnabled && gameObject.live)
            {
                Engine.Print("warning can not play a disabled audio source: " + clip.name + " (" + name + ")");
                return;
            }
            playing = true; paused = false; position = 0; since = Time.time;
            if (!Engine.Building && gameObject.live)
                Engine.Print("play " + clip.name + " (" + name + ") pan " + Engine.Num(panStereo) + " pitch " + Engine.Num(pitchValue) + " vol " + Engine.Num(volume));
        }

        public void Stop() { playing = false; paused = false; position = 0; }

        public void Pause()
        {
            if (!playing || paused) return;
            position = Position; paused = true;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false; since = Time.time;
        }

        void OnDisable() { Stop(); }

        internal override void AfterClone(Func<object, object> remap) { base.AfterClone(remap); Stop(); }
    }
}

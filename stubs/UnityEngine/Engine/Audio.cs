// Stand-in for UnityEngine.AudioClip and AudioSource: no sound; Play and PlayOneShot print
// "[audio] play <clip name>" (and Stop of a playing clip prints "[audio] stop <clip name>").
using System;

namespace UnityEngine
{
    public sealed partial class AudioClip : Object
    {
        public float length { get; set; } = 1f;
        public int channels { get; set; } = 2;
        public int frequency { get; set; } = 44100;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, channels = channels, frequency = frequency, length = (float)lengthSamples / Math.Max(1, frequency) };
        }
    }

    public sealed partial class AudioSource : Behaviour
    {
        private bool m_Playing;
        private bool m_Paused;
        private double m_StartedAt;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public float time { get; set; }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused) return false;
                if (loop || clip == null) return m_Playing;
                return Time.s_Time < m_StartedAt + clip.length / Math.Max(0.01f, Math.Abs(pitch));
            }
        }

        public void Play()
        {
            if (clip == null) return;
            m_Playing = true;
            m_Paused = false;
            m_StartedAt = Time.s_Time;
            Print("play", clip);
        }

        /// <summary>
        /// The delay is ignored and the clip starts at once; Unity waits that many samples at 44.1
        /// kHz first.
        /// </summary>
        public void Play(ulong delay) { Play(); }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            Print("play", clip);
        }

        public void Stop()
        {
            if (isPlaying && clip != null) Print("stop", clip);
            m_Playing = false;
            m_Paused = false;
        }

        public void Pause() { m_Paused = true; }
        public void UnPause() { m_Paused = false; }

        private static void Print(string what, AudioClip clip)
        {
            Console.Out.WriteLine("[audio] " + what + " " + clip.name);
            Console.Out.Flush();
        }
    }
}

// Stand-in for UnityEngine's AudioClip, AudioSource, Animator and Camera. There is no sound card or
// renderer here: AudioSource and Animator print what they play or trigger.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>
        /// This stub keeps only the name. Unity's clip also takes the given length, channel count
        /// and frequency.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public float volume = 1f;
        public bool playOnAwake = true;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine(FormattableString.Invariant($"AudioSource {gameObject.name}: plays {clip?.name} (pitch {pitch:F2})"));
        }

        public void Stop()
        {
            isPlaying = false;
        }

        private void OnEnable()
        {
            if (playOnAwake && clip != null)
                Play();
        }
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name)
        {
            Console.WriteLine("Animator " + gameObject.name + ": trigger " + name);
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
    }
}

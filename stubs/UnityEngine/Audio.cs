// Stand-in for the engine's audio: no sound device, so every clip that starts playing is recorded
// in EngineHost.Played for a caller to read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0 };
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
    }

    public class AudioSource : Behaviour, IFrameUpdated
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        float playedFor;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip == null || !enabled || !gameObject.activeInHierarchy) return;
            isPlaying = true;
            playedFor = 0;
            EngineHost.Played.Add(new PlayedSound { source = this, clip = clip, position = transform.position });
        }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            if (clip != null) EngineHost.Played.Add(new PlayedSound { source = this, clip = clip, position = transform.position });
        }
        /// <summary>
        /// Unity plays this through a temporary object it creates; this stub creates none and only
        /// records the clip.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
        {
            if (clip != null) EngineHost.Played.Add(new PlayedSound { clip = clip, position = position });
        }

        void IFrameUpdated.FrameUpdate(float deltaTime)
        {
            if (!isPlaying || loop) return;
            playedFor += deltaTime * pitch;
            if (playedFor >= clip.length) isPlaying = false;
        }
    }

    /// <summary>Host side: one clip that started playing (source is null for PlayClipAtPoint).</summary>
    public class PlayedSound
    {
        public AudioSource source;
        public AudioClip clip;
        public Vector3 position;
    }

}

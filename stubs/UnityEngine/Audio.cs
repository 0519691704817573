// Stand-in for Unity's AudioSource, AudioClip and ParticleSystem; they keep state, no sound or particle is made.
namespace UnityEngine
{
    /// <summary>A named clip with no samples.</summary>
    public class AudioClip : Object
    {
        public AudioClip() : this("")
        {
        }

        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    /// <summary>Plays a clip while active and enabled, and remembers the last one-shot clip.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;

        private bool playing;

        public bool isPlaying => playing && isActiveAndEnabled;

        public AudioClip lastOneShot { get; private set; }

        public void Play()
        {
            playing = clip != null && isActiveAndEnabled;
        }

        public void Stop()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null && isActiveAndEnabled)
            {
                lastOneShot = clip;
            }
        }
    }

    /// <summary>A particle system's play state and emission rate.</summary>
    public class ParticleSystem : Component
    {
        private bool playing;
        private float rate = 10f;

        public bool isPlaying => playing;

        public EmissionModule emission => new EmissionModule(this);

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        /// <summary>Removes the live particles; the stand-in keeps none.</summary>
        public void Clear()
        {
        }

        /// <summary>A view of the system's emission that writes through to it.</summary>
        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float rateOverTime
            {
                get => system.rate;
                set => system.rate = value;
            }
        }
    }
}

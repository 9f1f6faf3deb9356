// Stand-in for Unity's audio (AudioClip, AudioSource): no sound is made; a source plays its clip for the
// clip's length on the simulated unscaled clock, or until stopped when it loops; only the members the game calls.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        // A blank placeholder clip lasts one second.
        public float length { get; internal set; } = 1f;

        public bool LoadAudioData() => true;
    }

    public sealed class AudioSource : Behaviour
    {
        float volumeField = 1f;
        bool playing;
        float startTime;

        public AudioClip clip { get; set; }

        public float volume
        {
            get => volumeField;
            set => volumeField = Mathf.Clamp01(value);
        }

        public bool loop { get; set; }

        public bool playOnAwake { get; set; } = true;

        public bool isPlaying => playing && clip != null && isActiveAndEnabled && (loop || Time.unscaledTime < startTime + clip.length);

        public void Play()
        {
            playing = clip != null;
            startTime = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
        }

        void OnEnable()
        {
            if (playOnAwake && clip != null) Play();
        }

        void OnDisable()
        {
            playing = false;
        }
    }
}

// Stand-in for the Unity engine: AudioSource, AudioClip, AudioBehaviour. There is no sound device: a source only
// holds its state.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip() { }

        // Placeholder clips have no samples.
        public float length => 0f;
    }

    public class AudioBehaviour : Behaviour
    {
    }

    public sealed class AudioSource : AudioBehaviour
    {
        private bool _playing;
        private bool _paused;

        public AudioSource()
        {
            volume = 1f;
        }

        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        private float _volume;
        public float volume
        {
            get => _volume;
            set => _volume = Mathf.Clamp01(value);
        }

        // Clips have length 0, so a looping clip is the only one that keeps playing.
        public bool isPlaying => _playing && !_paused && clip != null && loop;

        public void Play()
        {
            _playing = true;
            _paused = false;
        }

        public void Stop()
        {
            _playing = false;
            _paused = false;
        }

        public void Pause() => _paused = true;
        public void UnPause() => _paused = false;

        public void PlayOneShot(AudioClip clip) { }
    }
}

// A stand-in for the Unity engine, which can't be had here. There is no sound device: a source
// records what it plays and prints it through Debug.Log.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public int priority { get; set; }

        public bool bypassEffects { get; set; }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }

        public float pan { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("play " + (clip == null ? "(none)" : clip.name) + " volume " + volume.ToString("0.##") + (loop ? " loop" : ""));
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            if (isPlaying) Debug.Log("stop " + (clip == null ? "(none)" : clip.name));
            isPlaying = false;
        }
    }
}

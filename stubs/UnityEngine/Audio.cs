// A stand-in for the Unity engine, which can't be had here. There is no sound device: a source
// records what it plays and prints it through Debug.Log.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>
        /// Seconds, from the sound file's header.
        /// </summary>
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public int priority { get; set; }

        public bool bypassEffects { get; set; }

        private float sourceVolume = 1f;

        public float volume
        {
            get { return sourceVolume; }
            set { sourceVolume = value; }
        }

        public bool loop { get; set; }

        public float pan { get; set; }

        private bool playing;
        private float startTime;

        /// <summary>
        /// True from Play until the clip's length has passed on Time.time (or for ever when
        /// looping), Pause or Stop.
        /// </summary>
        public bool isPlaying
        {
            get
            {
                if (playing && !loop && (clip == null || Time.time - startTime >= clip.length)) playing = false;
                return playing;
            }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
            Debug.Log("play " + (clip == null ? "(none)" : clip.name) + " volume " + volume.ToString("0.##") + (loop ? " loop" : ""));
        }

        public void Pause()
        {
            playing = false;
        }

        public void Stop()
        {
            if (isPlaying) Debug.Log("stop " + (clip == null ? "(none)" : clip.name));
            playing = false;
        }
    }
}

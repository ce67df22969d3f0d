/*
 * Plays Unity AudioClips in two ways. SoundEffect creates one GameObject with an AudioSource at
 * construction and reuses that source for every Play. SoundEffectInstance creates its source only
 * on its first Play and stores volume and looping until then. Both move the source to the main
 * camera before playing. CreateInstance gives a separate instance over the same clip.
 */
using UnityEngine;
namespace PixelEngine
{
    public class SoundEffect
    {
        private AudioClip clip;
        private AudioSource source;
        private GameObject go;

        public static float MasterVolume;

        public SoundEffect(AudioClip clip)
        {
            this.clip = clip;
            // One source per SoundEffect, so calling Play while it is still playing restarts that
            // same source instead of overlapping.
            go = new GameObject("SoundEffectInstance");
            source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.priority = 0;
            source.bypassEffects = true;
        }

        public void Play()
        {
            // Moved to the main camera's current position on every play.
            go.transform.position = Camera.mainCamera.transform.position;
            source.volume = 1f;
            source.loop = false;
            source.Play();
        }

        /// <summary>
        /// Volume and pan are set per call. Play() later resets volume to 1 but leaves pan at the
        /// value set here.
        /// </summary>
        public void Play(float volume, float pitch, float pan)
        {
            go.transform.position = Camera.mainCamera.transform.position;
            source.volume = volume;
            source.loop = false;
            source.pan = pan;
            source.Play();
        }

        /// <summary>
        /// The new instance shares the clip but has no source until its own Play.
        /// </summary>
        public SoundEffectInstance CreateInstance()
        {
            return new SoundEffectInstance(clip);
        }
    }

    public class SoundEffectInstance
    {
        private AudioClip clip;
        private AudioSource source;
        /// <summary>
        /// Stored so that a value set before the first Play is applied when Play runs.
        /// </summary>
        private float volume = 1f;
        /// <summary>
        /// Read only in Play, so a change reaches the source on the next Play, not while it is
        /// already playing.
        /// </summary>
        private bool isLooped;
        public bool IsLooped
        {
            get
            {
                return isLooped;
            }
            set
            {
                isLooped = value;
            }
        }

        public float Volume
        {
            get
            {
                return volume;
            }
            set
            {
                volume = value;
                // Before the first Play there is no source, so the value is only stored.
                if (source != null)
                    source.volume = volume;
            }
        }
        public SoundEffectInstance(AudioClip clip)
        {
            this.clip = clip;
        }

        /// <summary>
        /// The first Play creates the GameObject and AudioSource; a later Play restarts that same
        /// source. Pause, Resume, IsPlaying and Stop throw if Play has not been called.
        /// </summary>
        public void Play()
        {
            if (source == null)
                source = new GameObject("SoundEffectInstance").AddComponent<AudioSource>();
            // All stored settings are applied again on every Play, so changes made since the last
            // play take effect here.
            source.transform.position = Camera.mainCamera.transform.position;
            source.clip = clip;
            source.volume = volume;
            source.loop = isLooped;
            source.bypassEffects = true;
            source.Play();
        }

        public void Pause()
        {
            source.Pause();
        }

        public void Resume()
        {
            source.Play();
        }

        public bool IsPlaying()
        {
            return source.isPlaying;
        }

        public void Stop()
        {
            source.Stop();
        }
    }
}

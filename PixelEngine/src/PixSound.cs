using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace PixelEngine
{
    /// <summary>
    /// An instance of a sound effect that can be stopped and modified
    /// separately from other instances of the same sound effect
    /// </summary>
    public class PixSoundInstance
    {
        /// <summary>
        /// Instances come only from SoundEffect.CreateInstance, and nothing here disposes them.
        /// </summary>
        internal SoundEffectInstance instance;

        public bool IsPlaying { get { return instance.IsPlaying(); } }
        /// <summary>
        /// This always reports false.
        /// </summary>
        public bool IsDisposed { get { return false; } }

        public PixSoundInstance(SoundEffectInstance instance)
        {
            this.instance = instance;
        }

        /// <summary>
        /// Plays the sound instance
        /// </summary>
        public void Play(bool loop)
        {
            // Looping is set before playing, so every call sets the looping mode again.
            instance.IsLooped = loop;
            instance.Play();
        }

        /// <summary>
        /// Stop playing the sound and cannot resume from this same start position
        /// </summary>
        public void Stop()
        {
            instance.Stop();
        }

        /// <summary>
        /// Pause playing the sound and can resume from this same position
        /// </summary>
        public void Pause()
        {
            instance.Pause();
        }

        /// <summary>
        /// Resume playing a paused instance of the sound
        /// </summary>
        public void Resume()
        {
            instance.Resume();
        }

        /// <summary>
        /// Sets the volume for this SoundInstance
        /// </summary>
        /// <param name="volume">Volume level, between 0.0 and 1.0</param>
        public void SetVolume(float volume)
        {
            instance.Volume = volume;
        }
    }

    /// <summary>
    /// A thin wrapper around Monogame SoundEffect class
    /// </summary>
    public class PixSound
    {
        string name;
        public string Name { get { return name; } set { name = value; } }

        SoundEffect soundEffect;
        public SoundEffect SoundEffect { get { return soundEffect; } set { soundEffect = value; } }

        public PixSound(string name, SoundEffect soundEffect)
        {
            this.name = name;
            this.soundEffect = soundEffect;
        }

        /// <summary>
        /// Starts playback of this sound instance
        /// </summary>
        public void Play()
        {
            // This plays a fire-and-forget copy that cannot be stopped. Use CreateInstance to get
            // control over it.
            soundEffect.Play();
        }

        /// <summary>
        /// Starts playback of this sound instance
        /// </summary>
        /// <param name="volume">Volume level, between 0.0 and 1.0</param>
        public void Play(float volume)
        {
            // A pitch and pan of 0 leave the sound unchanged.
            soundEffect.Play(volume, 0, 0);
        }

        /// <summary>
        /// Create an instance of this sound effect that can be controlled separately
        /// </summary>
        public PixSoundInstance CreateInstance()
        {
            return new PixSoundInstance(soundEffect.CreateInstance());
        }
    }
}

// Stand-in for XNA 3.1's XACT audio (Microsoft.Xna.Framework.Audio): a device that can't be had here.
// The engine, banks, cues and categories keep their state, and a cue plays only once; no sound is
// made and no file is read.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Audio
{
    public enum AudioStopOptions { AsAuthored, Immediate }

    public class AudioCategory
    {
        private float volume = 1.0f;
        private bool paused;

        public float Volume { get { return volume; } }
        public bool IsPaused { get { return paused; } }

        public void SetVolume(float volume) { this.volume = volume; }
        public void Pause() { paused = true; }
        public void Resume() { paused = false; }
    }

    public class AudioEngine
    {
        /// <summary>
        /// Categories are the settings file's, so every engine shares them by name.
        /// </summary>
        private static Dictionary<string, AudioCategory> categories = new Dictionary<string, AudioCategory>();

        public AudioEngine(string settingsFile) { }

        public AudioCategory GetCategory(string name)
        {
            AudioCategory category;
            if (!categories.TryGetValue(name, out category))
            {
                category = new AudioCategory();
                categories.Add(name, category);
            }
            return category;
        }

        public void Update() { }
    }

    public class WaveBank
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename) { }
    }

    public class SoundBank
    {
        public SoundBank(AudioEngine audioEngine, string filename) { }

        public Cue GetCue(string name) { return new Cue(name); }
        public void PlayCue(string name) { new Cue(name).Play(); }
    }

    /// <summary>
    /// A cue plays once: Play on a cue that has played, or is playing, throws.
    /// </summary>
    public class Cue : IDisposable
    {
        private string name;
        private bool played;
        private bool playing;

        internal Cue(string name)
        {
            this.name = name;
        }

        public string Name { get { return name; } }
        public bool IsPlaying { get { return playing; } }

        public void Play()
        {
            if (played)
            {
                throw new InvalidOperationException("The cue " + name + " has already been played.");
            }
            played = true;
            playing = true;
        }
        public void Stop(AudioStopOptions options) { playing = false; }
        public void Dispose() { playing = false; }
    }
}

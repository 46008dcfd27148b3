using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Kapow
{
    /// <summary>
    /// Plays XACT cues: one audio engine, wave banks and sound banks kept under names. Positional
    /// sounds are panned and attenuated against the listener and play only inside AudioBounds.
    /// </summary>
    public class AudioManager
    {
        private AudioEngine _engine;
        private Dictionary<string, WaveBank> _waveBanks = new Dictionary<string, WaveBank>();
        private Dictionary<string, SoundBank> _soundBanks = new Dictionary<string, SoundBank>();
        private AudioListener _listener = new AudioListener();
        private AudioEmitter _emitter = new AudioEmitter();
        private Rectangle _audioBounds;

        internal AudioManager()
        {
        }

        public static AudioManager Instance { get; } = new AudioManager();

        /// <summary>
        /// Where the listener sits, in the same units as the sound positions.
        /// </summary>
        public Vector3 ListenerPosition
        {
            set { _listener.Position = value; }
        }

        /// <summary>
        /// Positional sounds outside this area are not played.
        /// </summary>
        public Rectangle AudioBounds
        {
            set { _audioBounds = value; }
        }

        /// <summary>
        /// Creates the audio engine from an XACT settings file (.xgs).
        /// </summary>
        public void LoadAudioEngine(string xgsPath)
        {
            _engine = new AudioEngine(xgsPath);
        }

        /// <summary>
        /// Loads a wave bank under a name; a name already loaded is kept.
        /// </summary>
        public void AddWavebank(string name, string xwbPath)
        {
            if (!_waveBanks.ContainsKey(name))
            {
                _waveBanks.Add(name, new WaveBank(_engine, xwbPath));
            }
        }

        /// <summary>
        /// Loads a sound bank under a name; a name already loaded is kept.
        /// </summary>
        public void AddSoundbank(string name, string xsbPath)
        {
            if (!_soundBanks.ContainsKey(name))
            {
                _soundBanks.Add(name, new SoundBank(_engine, xsbPath));
            }
        }

        /// <summary>
        /// Plays a cue without position and returns it, playing; null if the bank is not loaded.
        /// </summary>
        public Cue PlaySound(string soundBank, string cueName)
        {
            SoundBank bank;
            if (!_soundBanks.TryGetValue(soundBank, out bank))
            {
                return null;
            }

            Cue cue = bank.GetCue(cueName);
            cue.Play();
            return cue;
        }

        /// <summary>
        /// Plays a cue at a position, if the position is inside AudioBounds and the bank is loaded.
        /// </summary>
        public void PlaySound(string soundBank, string cueName, Vector3 position)
        {
            SoundBank bank;
            if (!_audioBounds.Contains(new Vector2(position.X, position.Y))
                || !_soundBanks.TryGetValue(soundBank, out bank))
            {
                return;
            }

            Cue cue = bank.GetCue(cueName);
            _emitter.Position = position;
            // MonoGame takes the 3-D settings only before Play.
            cue.Apply3D(_listener, _emitter);
            cue.Play();
        }

        /// <summary>
        /// Lets the audio engine do its per-frame work.
        /// </summary>
        internal void Update()
        {
            if (_engine != null)
            {
                _engine.Update();
            }
        }
    }
}

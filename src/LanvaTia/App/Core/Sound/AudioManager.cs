/*
 * Game system that plays music and sound effects through two AudioSources added in Start. Clips
 * come from the built-in audio bundle, which is picked up on the first context load and cached
 * through AudioAssetBundle. The music and sound switches stop new playback. Music already playing
 * stops when music is switched off, and a stored clip starts again when it is switched back on.
 * The string-based methods do nothing until a bundle is set or when a clip is missing.
 */
using System;
using UnityEngine;
using LanvaTia.App.Core.AssetManagement;
using LanvaTia.App.Core.Data;
using Zenject;
using Object = UnityEngine.Object;

namespace LanvaTia.App.Core.Sound {
    public class AudioManager : AbstractGameSystem {
        const string AUDIO_BUNDLE_NAME = "builtin_audio";

        [Inject]
        AssetManager _assetManager;

        [Inject]
        GameData _gameData;

        AudioSource _musicSource;
        AudioSource _soundSource;
        AudioAssetBundle _audioAssetBundle;

        bool _musicEnable = true;
        bool _soundEnable = true;

        void Start() {
            _musicSource = gameObject.AddComponent<AudioSource>();
            _soundSource = gameObject.AddComponent<AudioSource>();

            _musicSource.playOnAwake = false;
            _soundSource.playOnAwake = false;
        }

        /// <summary>
        /// The clip is stored even when music is off, so a later SetMusicEnable(true) can start it.
        /// </summary>
        public void PlayBackgroundMusic(AudioClip clip, bool loop = true) {
            _musicSource.loop = loop;
            _musicSource.clip = clip;

            if (_musicEnable)
                _musicSource.Play();
        }

        public void StopBackgroundMusic() {
            _musicSource.Stop();
        }

        /// <summary>
        /// Pitch is set on the shared effects source each time; the default of 1 resets any earlier
        /// stretch.
        /// </summary>
        public void PlaySoundEffect(AudioClip clip, float pitch = 1f) {
            if (_soundEnable) {
                _soundSource.pitch = pitch;
                _soundSource.PlayOneShot(clip);
            }
        }

        public void SetMusicEnable(bool enable) {
            _musicEnable = enable;

            if (!_musicEnable && _musicSource.isPlaying) StopBackgroundMusic();
            else if (_musicEnable && !_musicSource.isPlaying && _musicSource.clip != null) _musicSource.Play();
        }

        public void SetSoundEnable(bool enable) {
            _soundEnable = enable;
        }

        public void SetMusicVolume(float volume) {
            _musicSource.volume = volume;
        }

        public void SetSoundVolume(float volume) {
            _soundSource.volume = volume;
        }


        /// <summary>
        /// A context loads only after the built-in bundles and the saved settings, so the clips
        /// and the saved music and sound switches are taken from them here.
        /// </summary>
        public override void OnContextLoaded(Context aContext) {
            // The bundle is fetched only while none is cached, so after ClearAll the next context
            // load fetches it again.
            if (_audioAssetBundle == null) SetAudioAssetBundle(_assetManager.GetLoadedAssetBundle(AUDIO_BUNDLE_NAME));
            GameSettingData setting = _gameData.GetGlobalData<GameSettingData>();
            SetSoundEnable(setting.soundEnable);
            SetMusicEnable(setting.musicEnable);
        }

        public override void OnAppPaused() {
            _musicSource.Pause();
            _soundSource.Pause();
        }

        public override void OnAppResumed() {
            _musicSource.UnPause();
            _soundSource.UnPause();
        }

        /// <summary>
        /// Throws if the key is not in AudioDefine.ALL_AUDIO or maps to an empty name.
        /// </summary>
        public void PlaySoundEffect(AudioKeys audioKey) {
            string audioName;
            AudioDefine.ALL_AUDIO.TryGetValue(audioKey, out audioName);
            if (!string.IsNullOrEmpty(audioName))
                PlaySoundEffect(audioName);
            else {
                throw new Exception("Can't find audio key in ALl AUDIO");
            }
        }
        
        public void SetAudioAssetBundle(AssetBundle assetBundle) {
            _audioAssetBundle = new AudioAssetBundle(assetBundle);
        }

        public void PlayBackgroundMusic(string clipName, bool loop = true) {
            if (_audioAssetBundle == null) return;
            AudioClip audioClip = _audioAssetBundle.GetAudioClip(clipName);

            if (audioClip != null) PlayBackgroundMusic(audioClip, loop);
        }

        public void PlaySoundEffect(string clipName) {
            if (_audioAssetBundle == null) return;
            AudioClip audioClip = _audioAssetBundle.GetAudioClip(clipName);

            if (audioClip != null) PlaySoundEffect(audioClip);
        }

        public void PlaySoundEffect(string clipName, float duration) {
            if (_audioAssetBundle == null) return;
            AudioClip audioClip = _audioAssetBundle.GetAudioClip(clipName);
            if (audioClip != null) {
                // Stretches the clip to the requested length through pitch: a 2-second clip with
                // duration 1 plays at pitch 2, twice as fast.
                float pitch = audioClip.length / duration;
                PlaySoundEffect(audioClip, pitch);
            }
        }

        public void ClearAll() {
            _audioAssetBundle = null;
            _musicSource.Stop();
            _soundSource.Stop();
        }
    }
}

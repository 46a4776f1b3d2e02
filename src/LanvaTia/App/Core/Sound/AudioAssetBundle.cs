/*
 * Wraps an AssetBundle and caches each AudioClip by name after the first load, so later requests
 * skip the bundle. It throws at construction if the bundle is null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LanvaTia.App.Core.Sound {
    public class AudioAssetBundle {
        Dictionary<string, AudioClip> _loadedClips;
        AssetBundle _assetBundle;

        public AudioAssetBundle(AssetBundle assetBundle) {
            _assetBundle = assetBundle;
            _loadedClips = new Dictionary<string, AudioClip>();
            if (_assetBundle == null) 
                throw new Exception("Asset bundle must be not null!");
        }

        /// <summary>
        /// Clips that fail to load are not cached, so a missing name is looked up in the bundle
        /// again on every call.
        /// </summary>
        public AudioClip GetAudioClip(string audioName) {
            if (_loadedClips.ContainsKey(audioName)) {
                return _loadedClips[audioName];
            }
            else {
                AudioClip newClip = _assetBundle.LoadAsset<AudioClip>(audioName);

                if (newClip != null) {
                    _loadedClips.Add(audioName, newClip);
                    return newClip;
                }
            }

            return null;
        }
    }
}

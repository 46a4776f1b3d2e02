/*
 * Plays the configured sound effect through AudioManager whenever this UI element is clicked.
 */
using Hearts.UI.GenericDialog;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace LanvaTia.App.Core.Sound {
    [DisallowMultipleComponent]
    public class AudioButton : MonoBehaviour, IPointerClickHandler {
        [SerializeField]
        AudioKeys _audioKey;

        [Inject]
        AudioManager _audioManager;

        public void OnPointerClick(PointerEventData eventData) {
            _audioManager.PlaySoundEffect(_audioKey);
        }
    }
}

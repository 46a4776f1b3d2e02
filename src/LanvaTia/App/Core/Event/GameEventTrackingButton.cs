/*
 * On each pointer click received through the EventSystem, tracks the inspector-set eventId with a
 * null payload on the injected GameEventManager.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace LanvaTia.App.Core.Event
{
    [DisallowMultipleComponent]
    public class GameEventTrackingButton : MonoBehaviour, IPointerClickHandler
    {
        [Inject]
        private GameEventManager _eventManager;

        public int eventId;

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            _eventManager.Track(eventId, null);
        }
    }
}

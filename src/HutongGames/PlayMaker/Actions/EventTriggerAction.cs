/*
 * Forwards one EventTrigger event type from the owner to the FSM, optionally storing the pointer's
 * world point and id, sending sendEvent and finishing. Awake caches the owner's EventTrigger,
 * OnEnter registers a single entry for triggerType on it, and DoEventTrigger does the work when
 * that entry fires. PointOfTouch is a shared helper that the drag and swipe actions also call to
 * turn a screen touch into a world point at the object's depth.
 */
namespace HutongGames.PlayMaker.Actions
{
    using HutongGames.PlayMaker;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class EventTriggerAction : FsmStateAction
    {
        [RequiredField] public FsmOwnerDefault gameObject;

        [Tooltip("The type of trigger event to detect.")]
        public EventTriggerType triggerType;

        public FsmBool isFinishWhenEvent;

        [Tooltip("Event to send if the trigger event is detected.")]
        public FsmEvent sendEvent;

        [UIHint(UIHint.Variable)]
        [Tooltip("Store the Point of event of this FSM.")]
        public FsmVector3 storePoint;

        [UIHint(UIHint.Variable)]
        [Tooltip("Store the PointID of event of this FSM ==> Check with fingerId")]
        public FsmInt storePointId;

        [Tooltip("Check Event ")]
        public FsmString tag;

        private EventTrigger _eventTrigger;
        /// <summary>
        /// Reused across activations of the state; a new entry is built only when none exists or
        /// triggerType has changed.
        /// </summary>
        private EventTrigger.Entry _entry;

        public override void Awake()
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null) { return; }

            _eventTrigger = go.GetComponent<EventTrigger>();
        }

        public override void OnEnter()
        {
            if (_entry == null || _entry.eventID != triggerType)
            {
                _entry = new EventTrigger.Entry { eventID = triggerType };
                _entry.callback.AddListener(DoEventTrigger);
            }

            if (_eventTrigger == null) return;

            // The Contains check keeps repeated OnEnter calls from adding the same entry twice.
            // OnExit leaves it registered, so the listener stays attached between activations.
            if (!_eventTrigger.triggers.Contains(_entry))
                _eventTrigger.triggers.Add(_entry);
        }

        public override void OnExit()
        {
        }

        private void DoEventTrigger(BaseEventData data)
        {
            // Because the entry stays registered after the state exits, callbacks are ignored
            // unless this action is active.
            if (!Active) { return; }

            // The data is cast to PointerEventData, so triggerType is expected to be a pointer
            // event.
            var pointData = (PointerEventData) data;

            if (!storePoint.IsNone)
            {
                var go = Fsm.GetOwnerDefaultTarget(gameObject);
                storePoint.Value = PointOfTouch(go, pointData);
            }

            if (!storePointId.IsNone)
            {
                storePointId.Value = pointData.pointerId;
            }

            if (sendEvent != null && !string.IsNullOrEmpty(sendEvent.Name))
            {
                Fsm.Event(sendEvent);
            }

            if (!isFinishWhenEvent.IsNone && isFinishWhenEvent.Value)
            {
                Finish();
            }
        }

        public static Vector3 PointOfTouch(GameObject go, PointerEventData data)
        {
            // Returns zero when the object, the data or the press camera is missing.
            if (go == null || data == null || data.pressEventCamera == null)
            {
                return Vector3.zero;
            }

            var camera = data.pressEventCamera;
            var touchPos = data.position;
            var tr = go.transform;
            // Depth is the absolute z distance between object and camera: a camera at z -10 and an
            // object at z 0 give 10, so for a camera looking along z the touch maps onto the
            // object's z plane.
            float z = Mathf.Abs(tr.position.z - camera.transform.position.z);
            var v3 = new Vector3(touchPos.x, touchPos.y, z);
            return camera.ScreenToWorldPoint(v3);
        }
    }
}

/*
 * Decides whether a touch that started on the owner becomes a drag, a swipe or neither. Awake
 * registers a PointerExit listener on the owner's EventTrigger, and OnEnter records the start
 * touch, time and anchor position. OnUpdate follows the pointer and sends dragEvent once the touch
 * is inside a cone above the anchor and has risen far enough from its lowest in-cone point, unless
 * swiping is enabled and it is moving fast enough. When the pointer leaves the owner, OnPointExit
 * sends swipeEvent if the motion is in the cone, within swipeAngle of straight up and fast enough,
 * otherwise falseEvent. A null pointer for touchId also sends falseEvent.
 */
namespace HutongGames.PlayMaker.Actions
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class SwipeAction : FsmStateAction
    {
        [RequiredField]
        public FsmOwnerDefault gameObject;

        public FsmGameObject anchor;

        public FsmVector3 touchPointer;
        public FsmInt touchId;

        public FsmFloat dragConeAngle;
        public FsmVector2 dragConePoint;

        public FsmFloat swipeSpeed;
        public FsmFloat swipeAngle;

        public FsmBool swipeEnable;
        public FsmEvent swipeEvent;
        public FsmEvent dragEvent;
        public FsmEvent falseEvent;

        public Vector2 startPoint;
        public float startTime;

        /// <summary>
        /// Lowest in-cone point seen so far; a y of float.MaxValue means none yet.
        /// </summary>
        public Vector2 minInSide;

        public FsmFloat dragMin = 0.2f;

        private EventTrigger _eventTrigger;
        private EventTrigger.Entry _entry;
        private List<EventTrigger.Entry> _entries = new List<EventTrigger.Entry>();

        public GameObject Go
        {
            get { return Fsm.GetOwnerDefaultTarget(gameObject); }
        }

        private Vector2 anchorPosition;

        public bool isDebug;

        public override void Awake()
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null) { return; }

            _eventTrigger = go.GetComponent<EventTrigger>();
            _entry = new EventTrigger.Entry { eventID = EventTriggerType.PointerExit};
            _entry.callback.AddListener(OnPointExit);
            // The listener is added once here, so OnPointExit runs for pointer exits on the owner
            // independently of OnEnter.
            _eventTrigger.triggers.Add(_entry);
        }

        public override void OnEnter()
        {
            // Resetting y to float.MaxValue makes the first in-cone point the new minimum.
            minInSide = new Vector2(0, float.MaxValue);
            HeartInput.dragFocusObject = Go;
            
            startPoint = touchPointer.Value;
            // Cached once, so the cone origin stays fixed even if the anchor moves during the
            // touch.
            anchorPosition = anchor.Value.transform.position;
            startTime = Time.time;
        }

        public override void OnUpdate()
        {
            var inputModule = (HeartInput) EventSystem.current.currentInputModule;
            inputModule.PointerData(touchId.Value, out var data, false);
            if (data != null)
            {
                var point = EventTriggerAction.PointOfTouch(Go, data);
                touchPointer.Value = point;
                if (isDebug)
                {
                    Debug.LogFormat("Pointer {0} -- PressRayCast {1} -- Current RayCast {2}", point, data.pointerPressRaycast, data.pointerCurrentRaycast);
                }
                if (IsInSideCone())
                {
                    // A fast motion in the cone is left for OnPointExit to judge as a swipe;
                    // dragEvent fires only for slower motion or when swiping is off.
                    if (!swipeEnable.Value || !IsEnoughSpeed())
                    {
                        if (IsDragCondition())
                            Fsm.Event(dragEvent);
                    }
                }
            }
            else
            {
                Fsm.Event(falseEvent);
            }
        }

        private bool IsDragCondition()
        {
            var point = (Vector2) touchPointer.Value;
            if (IsInSideCone())
            {
                // Tracks the lowest y reached inside the cone; leaving the cone forgets it.
                if (point.y < minInSide.y)
                {
                    minInSide = point;
                }
            }
            else
            {
                minInSide.x = 0f;
                minInSide.y = float.MaxValue;
            }

            // A drag needs the touch to be above that lowest point by more than dragMin: a lowest
            // y of 1.0 and a current y of 1.3 with dragMin 0.2 give 0.3 > 0.2.
            return (point - minInSide).y > dragMin.Value;
        }

        private bool IsInSideCone()
        {
            var origin = dragConePoint.Value + anchorPosition;
            var point = (Vector2) touchPointer.Value;
            var vec = point - origin;
            var angle = Vector2.Angle(vec, Vector2.up);
            var dot = Vector2.Dot(vec, Vector2.up);
            // Inside means within dragConeAngle degrees of straight up from origin; with 30
            // degrees, a vector (1,1) is at 45 and falls outside. Vector2.Angle is 0 to 180 and a
            // negative dot means over 90 degrees, so the dot test only matters for cones wider
            // than 90.
            return !(angle > dragConeAngle.Value || dot < 0);
        }

        private bool IsEnoughSpeed()
        {
            var point = (Vector2) touchPointer.Value;
            var vec = point - startPoint;
            var time = Time.time - startTime;
            // Only upward movement counts: 0.6 units up in 0.2 seconds is 3 units per second, and
            // moving down gives a negative speed.
            var speed = vec.y / time;
            return speed > swipeSpeed.Value;
        }

        private bool IsSwipeAngle()
        {
            var point = (Vector2) touchPointer.Value;
            var vec = point - startPoint;
            var angle = Vector2.Angle(vec, Vector2.up);
            var dot = Vector2.Dot(vec, Vector2.up);
            return !(angle > swipeAngle.Value || dot < 0);
        }

        private void OnPointExit(BaseEventData data)
        {
            // A non-pointer event gives null here, and PointOfTouch then returns zero.
            var pointData = data as PointerEventData;
            var point = EventTriggerAction.PointOfTouch(Go, pointData);
            
            touchPointer.Value = point;
            if (swipeEnable.Value && IsInSideCone() && IsSwipeAngle() && IsEnoughSpeed())
            {
                // Clearing the press target keeps the event system from sending the release or
                // click to the pressed object after the swipe.
                pointData.pointerPress = null;
                Fsm.Event(swipeEvent);
            }
            else
            {
                Fsm.Event(falseEvent);
            }
        }
    }
}

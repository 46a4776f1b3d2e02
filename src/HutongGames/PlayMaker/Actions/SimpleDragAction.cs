/*
 * Moves the owner with one tracked touch, keeping the offset between the object and the point
 * first touched. It sends falseEvent when that touch is released or the event system no longer
 * drags this object. It is the drag of DragAction without anchoring, straightening or threshold
 * checks, using the same HeartInput pointer lookup and EventTriggerAction.PointOfTouch.
 */
namespace HutongGames.PlayMaker.Actions
{
    using UnityEngine;
    using UnityEngine.EventSystems;

    public class SimpleDragAction : FsmStateAction
    {
        [RequiredField]
        public FsmOwnerDefault gameObject;

        public FsmVector3 touchPointer;
        public FsmInt touchId;

        public FsmGameObject anchor;
        public FsmEvent falseEvent;
        
        public Vector2 startPoint;
        public Vector2 offset;

        public GameObject Go
        {
            get { return Fsm.GetOwnerDefaultTarget(gameObject); }
        }

        public override void OnEnter()
        {
            HeartInput.dragFocusObject = Go;
            
            startPoint = touchPointer.Value;
            // The offset from touch to object is fixed for the whole drag: an object at (2,1) and
            // a touch at (1.5,0.5) give (0.5,0.5).
            offset = (Vector2) Go.transform.position - startPoint;
        }

        public override void OnUpdate()
        {
            var inputModule = (HeartInput) EventSystem.current.currentInputModule;
            inputModule.PointerData(touchId.Value, out var data, false);

            if (IsReleased() || data == null || data.pointerDrag != Go)
            {
                Fsm.Event(falseEvent);
                return;
            }

            var point = EventTriggerAction.PointOfTouch(Go, data);
            touchPointer.Value = point;

            var t = Go.transform;
            t.position = point + (Vector3)offset;
            // Zeroing local z after the world move keeps the object on its parent's plane.
            t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, 0f);
        }
        
        private bool IsReleased()
        {
            var inputModule = (HeartInput) EventSystem.current.currentInputModule;
            for (var i = 0; i < Input.touchCount; ++i)
            {
                var touch = Input.GetTouch(i);
                var hasMoved = false;
                var released = false;

                var data = inputModule.GetTouchPointer(touch, out hasMoved, out released);
                if (data.pointerId == touchId.Value)
                {
                    return released;
                }
            }

            // No touch matching touchId, including zero touches, counts as released.
            return true;
        }
    }
}

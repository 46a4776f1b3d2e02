/*
 * Moves a dragged card with one tracked touch, keeping the grab offset, and reports when the
 * card's anchor crosses a height threshold. OnEnter records the starting touch and the offset
 * between card and touch. It optionally starts a tween that slides the card so its anchor lines up
 * with anchorPoint, optionally tweens its rotation to zero, and forces one threshold check.
 * OnUpdate follows the pointer each frame and sends falseEvent when the touch is released or no
 * longer drags this object. Crossing the threshold in either direction updates IsPassThresHold,
 * shifts the fan view and notifies the CardView. OnExit moves the fan view back to zero height.
 */
namespace HutongGames.PlayMaker.Actions
{
    using System.Collections.Generic;
    using DG.Tweening;
    using TMPro;
    using UnityEngine;
    using UnityEngine.Assertions;
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class DragAction : FsmStateAction
    {
        [RequiredField]
        public FsmOwnerDefault gameObject;

        public FsmBool shiftHandEnable;
        public FsmFloat shiftHandTime;
        public FsmFloat shiftHandAmount;

        public FsmFloat dragThreshold;

        public FsmBool anchorEnable;
        public FsmFloat anchorTime;
        public FsmVector2 anchorPoint;

        public FsmBool dragIsStraight;
        public FsmVector3 touchPointer;
        public FsmInt touchId;
        public FsmBool IsPassThresHold;
        public FsmGameObject anchor;
        public FsmGameObject fanView;

        public FsmEvent falseEvent;

        public Vector2 startPoint;
        public float startTime;

        public Vector2 offset;
        public Vector2 anchorOffset;

        private CardView cardView;

        readonly List<Tweener> _shiftHandTweeners = new List<Tweener>();
        readonly List<Tweener> _anchorTweeners = new List<Tweener>();
        readonly List<Tweener> _straightTweeners = new List<Tweener>();

        public GameObject Go
        {
            get { return Fsm.GetOwnerDefaultTarget(gameObject); }
        }

        public override void Awake()
        {
            // Cached once here; CheckPassThresHold calls it on every threshold change, so the
            // owner needs a CardView.
            cardView = Go.GetComponent<CardView>();
        }

        public override void OnEnter()
        {
            HeartInput.dragFocusObject = Go;

            startPoint = touchPointer.Value;
            startTime = Time.time;

            // The offset keeps the grabbed point under the finger: a card at (2,1) and a touch at
            // (1.5,0.5) give (0.5,0.5), so a later touch at (3,2) places the card at (3.5,2.5)
            // before anchorOffset is added.
            offset = (Vector2) Go.transform.position - startPoint;

            AnchorTween();
            DoStraight();

            // Passing true forces the flag, fan view and CardView to be set from the current
            // height even when nothing changed.
            CheckPassThresHold(true);
        }

        public override void OnUpdate()
        {
            var inputModule = (HeartInput) EventSystem.current.currentInputModule;
            inputModule.PointerData(touchId.Value, out var data, false);

            // Leaves the drag when the touch is gone or released, or when the event system's drag
            // target is another object.
            if (IsReleased() || data == null || data.pointerDrag != Go)
            {
                Fsm.Event(falseEvent);
                return;
            }

            var point = EventTriggerAction.PointOfTouch(Go, data);
            touchPointer.Value = point;

            var t = Go.transform;
            t.position = point + (Vector3)offset + (Vector3) anchorOffset;
            // Setting the world position first and then zeroing local z keeps the card in its
            // parent's plane, whatever depth PointOfTouch returned.
            t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, 0f);

            CheckPassThresHold(false);
        }

        public override void OnExit()
        {
            _straightTweeners.Clear(false);
            _shiftHandTweeners.Clear(false);
            _anchorTweeners.Clear(false);
            // ShiftHand(false) tweens the fan view back to local y 0 when shifting is enabled.
            ShiftHand(false);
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

            // Reached when no current touch matches touchId, including when there are no touches
            // at all, so the pointer counts as released.
            return true;
        }

        private void ShiftHand(bool isOverThresHold)
        {
            if (!shiftHandEnable.Value)
                return;

            _shiftHandTweeners.Clear(false);
            var t = shiftHandTime.Value;
            var tr = fanView.Value.transform;
            // Over the threshold the fan view moves to local y shiftHandAmount, otherwise back to
            // 0, linearly over shiftHandTime seconds.
            var pos = isOverThresHold ? shiftHandAmount.Value : 0f;
            _shiftHandTweeners.Add(tr
                .DOLocalMoveY(pos, t, false)
                .SetEase(Ease.Linear));
        }

        private void AnchorTween()
        {
            if (!anchorEnable.Value)
                return;

            _anchorTweeners.Clear(false);
            // The anchor's local position is added to the card's world position as-is.
            // anchorOffset is tweened from zero to dest, so at the starting touch the card ends at
            // startPoint - anchor local position + anchorPoint. For example, startPoint (0,0),
            // anchor local (0,-0.5) and anchorPoint (0,1) put the card at (0,1.5).
            var anchorPosition = Go.transform.position + anchor.Value.transform.localPosition;
            var src = Vector2.zero;
            var dest = startPoint - (Vector2)anchorPosition + anchorPoint.Value;

            var time = anchorTime.Value;
            // The getter always returns 0, so DOTween drives a fraction from 0 to 1 over
            // anchorTime; each step writes the lerped offset that OnUpdate adds to the card
            // position.
            _anchorTweeners.Add(
                DOTween
                    .To(() => 0f, lerp => { anchorOffset = Vector2.Lerp(src, dest, lerp); }, 1, time)
                    .SetEase(Ease.Linear)
            );
        }

        private void DoStraight()
        {
            if (!dragIsStraight.Value)
                return;

            _straightTweeners.Clear(false);
            // Straightens the card to zero rotation in 0.1 seconds.
            _straightTweeners.Add(Go.transform
                .DORotate(Vector3.zero, 0.1f, RotateMode.Fast));
        }

        private void CheckPassThresHold(bool isAnyCase)
        {
            var isOverThresHold = IsOverThresHold();
            // XOR is true only when the stored flag differs from the current test. With the flag
            // false and the anchor now above the threshold, the fan view and CardView update once,
            // then stay untouched on later frames until the anchor drops back.
            if (IsPassThresHold.Value ^ isOverThresHold || isAnyCase)
            {
                IsPassThresHold.Value = isOverThresHold;
                ShiftHand(isOverThresHold);
                cardView.DoPassThreshold(isOverThresHold);
            }
        }

        private bool IsOverThresHold()
        {
            // Compares the anchor's world y, not the card's, with dragThreshold.
            return anchor.Value.transform.position.y > dragThreshold.Value;
        }
    }
}

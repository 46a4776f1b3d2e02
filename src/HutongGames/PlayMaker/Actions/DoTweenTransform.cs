/*
 * Tweens the owner's transform toward a target position and/or rotation with DOTween, and finishes
 * the action once every tween it started has completed. OnEnter builds the targets and starts one
 * tween per non-None field, in world or local space. It hooks each tween's completion to
 * OnTweenComplete. OnTweenComplete and CheckFinish share the _tweens list: they remove finished
 * tweens and call Finish when none remain incomplete. Reset and OnExit do nothing.
 */
namespace HutongGames.PlayMaker.Actions
{
    using System.Collections.Generic;
    using System.Linq;
    using DG.Tweening;
    using HutongGames.PlayMaker;
    using UnityEngine;

    public class DoTweenTransform : FsmStateAction
    {
        [RequiredField]
        public FsmOwnerDefault gameObject;
        public Ease ease = Ease.Linear;
        public Space space;

        [Tooltip("Move To a transform position.")]
        public FsmGameObject transform;
        public FsmVector3 position;
        public FsmVector3 rotation;

        [Tooltip("The time in seconds the animation will take to complete.")]
        public FsmFloat duration;

        [Tooltip("The time in seconds the animation will wait before beginning.")]
        public FsmFloat delay;
		
        /// <summary>
        /// Holds the tweens started by the current OnEnter; completion callbacks remove entries,
        /// and an empty list counts as finished.
        /// </summary>
        readonly List<Tween> _tweens = new List<Tween>();

        public override void Reset()
        {
        }

        public override void OnEnter()
        {
            var go = this.Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null)
            {
                this.Finish();
                return;
            }

            // Kills any tweens still running on this transform before new ones start, so a
            // re-entered state does not leave older moves competing with the new ones.
            go.transform.DOKill();
            _tweens.Clear();
            bool isWorldSpace = space == Space.World;

            var vTargetPos = position.IsNone ? Vector3.zero : position.Value;
            var vTargetRot = rotation.IsNone ? Vector3.zero : rotation.Value;
            var dur = duration.IsNone ? 0f : duration.Value;
            var wait = delay.IsNone ? 0f : delay.Value;
            // With a transform given, position and rotation act as offsets from it: position
            // (0,1,0) and a target at world (5,0,0) move the owner to (5,1,0). The target's euler
            // angles are added the same way, and local values are used when space is Self.
            if (!transform.IsNone && transform.Value)
            {
                var tr = transform.Value.transform;
                vTargetPos += isWorldSpace ? tr.position : tr.localPosition;
                vTargetRot += isWorldSpace ? tr.eulerAngles : tr.localEulerAngles;
            }
			
			
            if (isWorldSpace)
            {
                if (!position.IsNone)
                    _tweens.Add(go.transform.DOMove(vTargetPos, dur));
                if (!rotation.IsNone)
                    _tweens.Add(go.transform.DORotate(vTargetRot, dur));
            }
            else
            {
                if (!position.IsNone)
                    _tweens.Add(go.transform.DOLocalMove(vTargetPos, dur));
                if (!rotation.IsNone)
                    _tweens.Add(go.transform.DOLocalRotate(vTargetRot, dur));
            }

            foreach (var tween in _tweens)
            {
                var tw = tween;
                tw.SetDelay(wait).SetEase(ease).OnComplete(() => OnTweenComplete(tw));
            }

            // If neither position nor rotation is set, the list is empty, All returns true and the
            // action finishes at once.
            CheckFinish();
        }

        private void OnTweenComplete(Tween tween)
        {
            // Removing the finished tween first means CheckFinish only waits on the ones still
            // listed.
            _tweens.Remove(tween);
            CheckFinish();
        }

        private void CheckFinish()
        {
            if (!_tweens.All(t => t.IsComplete()))
                return;

            _tweens.Clear();
            Finish();
        }

        public override void OnExit()
        {
        }
    }
}

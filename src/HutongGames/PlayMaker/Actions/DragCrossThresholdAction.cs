/*
 * While enabled, pushes the default target's CardTrigger object onto the owner's CardView each
 * frame the anchor's world y is above thresHold. When the anchor is at or below the threshold, it
 * pops that object unless the CardView reports it as a staying collider. OnEnter caches both
 * components, so OnUpdate relies on it having run.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.EventSystems;

namespace HutongGames.PlayMaker.Actions
{
    public class DragCrossThresholdAction : FsmStateAction
    {
        [RequiredField]
        public FsmOwnerDefault gameObject;

        public FsmGameObject anchor;
        public FsmGameObject target;
        public FsmGameObject defaultTarget;
        public FsmFloat thresHold;
        public FsmBool enable;

        CardTrigger trigger;
        CardView cardView;

        public GameObject Go
        {
            get { return Fsm.GetOwnerDefaultTarget(gameObject); }
        }

        public override void OnEnter()
        {
            trigger = defaultTarget.Value.GetComponent<CardTrigger>();
            cardView = Go.GetComponent<CardView>();
        }

        public override void OnUpdate()
        {
            if (!enable.Value)
                return;
            
            var value = anchor.Value.transform.position.y;
            if (value > thresHold.Value)
            {
                cardView.PushTarget(trigger.gameObject);
            }
            else if (!cardView.IsStayCollider(trigger.gameObject))
            {
                cardView.PopTarget(trigger.gameObject);
            }
        }
    }
}

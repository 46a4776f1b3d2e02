// Stand-in for the attributes PlayMaker actions carry for its editor (RequiredField, UIHint, ActionCategory,
// CheckForComponent, Tooltip). They describe fields only; nothing reads them at run time.
using System;

namespace HutongGames.PlayMaker
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed partial class RequiredFieldAttribute : Attribute
    {
    }

    public enum UIHint
    {
        None,
        Variable,
        Description,
        TextArea,
        Tag,
        Layer,
        FsmEvent
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed partial class UIHintAttribute : Attribute
    {
        private readonly UIHint hint;

        public UIHintAttribute(UIHint hint)
        {
            this.hint = hint;
        }
    }
}

// Tooltip sits in the actions' namespace: the actions' files import both UnityEngine and HutongGames.PlayMaker,
// and a namespace's own members are found before the names its using directives bring in.
namespace HutongGames.PlayMaker.Actions
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public sealed partial class TooltipAttribute : Attribute
    {
        private readonly string text;

        public TooltipAttribute(string text)
        {
            this.text = text;
        }
    }
}

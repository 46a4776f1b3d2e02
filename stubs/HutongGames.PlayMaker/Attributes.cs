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

        public UIHint Hint
        {
            get { return hint; }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ActionCategoryAttribute : Attribute
    {
        private readonly string category;

        public ActionCategoryAttribute(string category)
        {
            this.category = category;
        }

        public string Category
        {
            get { return category; }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed partial class CheckForComponentAttribute : Attribute
    {
        private readonly Type[] types;

        public CheckForComponentAttribute(params Type[] types)
        {
            this.types = types;
        }

        public Type[] Types
        {
            get { return types; }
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

        public string Text
        {
            get { return text; }
        }
    }
}

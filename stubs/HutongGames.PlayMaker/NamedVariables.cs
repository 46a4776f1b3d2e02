// Stand-in for PlayMaker's FSM variables (HutongGames.PlayMaker.NamedVariable, FsmFloat, FsmBool, FsmInt, FsmString,
// FsmGameObject, FsmObject, FsmVector2, FsmVector3, FsmOwnerDefault): named values an FSM and its actions share.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    /// <summary>
    /// A value that is either a literal (UseVariable false), one of an FSM's or the global named variables (a
    /// Name), or "None" (UseVariable true and no Name: an optional action field left unset).
    /// </summary>
    public abstract partial class NamedVariable
    {
        [SerializeField]
        private string name = string.Empty;

        [SerializeField]
        private bool useVariable;

        protected NamedVariable()
        {
        }

        protected NamedVariable(string name)
        {
            this.name = name ?? string.Empty;
            useVariable = !string.IsNullOrEmpty(name);
        }

        public string Name
        {
            get { return name; }
            set { name = value ?? string.Empty; }
        }

        public bool UseVariable
        {
            get { return useVariable; }
            set { useVariable = value; }
        }

        public bool IsNone
        {
            get { return useVariable && string.IsNullOrEmpty(name); }
        }

        /// <summary>The value as an object, for printing and for the host.</summary>
        public abstract object RawValue { get; set; }

        public abstract Type VariableType { get; }

        /// <summary>A "None" variable of the given variable type (stand-in helper for unset action fields).</summary>
        public static NamedVariable CreateNone(Type variableType)
        {
            NamedVariable v = (NamedVariable)Activator.CreateInstance(variableType, true);
            v.useVariable = true;
            v.name = string.Empty;
            return v;
        }

        /// <summary>A new variable of the same type, name and value.</summary>
        public NamedVariable Copy()
        {
            NamedVariable v = (NamedVariable)Activator.CreateInstance(GetType(), true);
            v.name = name;
            v.useVariable = useVariable;
            v.RawValue = RawValue;
            return v;
        }

        public override string ToString()
        {
            object value = RawValue;
            return value == null ? "None" : value.ToString();
        }
    }

    public partial class FsmFloat : NamedVariable
    {
        [SerializeField]
        private float value;

        public FsmFloat() { }
        public FsmFloat(string name) : base(name) { }

        public float Value { get { return value; } set { this.value = value; } }
        public override object RawValue { get { return value; } set { this.value = value == null ? 0f : Convert.ToSingle(value); } }
        public override Type VariableType { get { return typeof(float); } }

        public static implicit operator FsmFloat(float value)
        {
            return new FsmFloat { Value = value };
        }
    }

    public partial class FsmBool : NamedVariable
    {
        [SerializeField]
        private bool value;

        public FsmBool() { }
        public FsmBool(string name) : base(name) { }

        public bool Value { get { return value; } set { this.value = value; } }
        public override object RawValue { get { return value; } set { this.value = value != null && Convert.ToBoolean(value); } }
        public override Type VariableType { get { return typeof(bool); } }
    }

    public partial class FsmInt : NamedVariable
    {
        [SerializeField]
        private int value;

        public FsmInt() { }
        public FsmInt(string name) : base(name) { }

        public int Value { get { return value; } set { this.value = value; } }
        public override object RawValue { get { return value; } set { this.value = value == null ? 0 : Convert.ToInt32(value); } }
        public override Type VariableType { get { return typeof(int); } }
    }

    public partial class FsmString : NamedVariable
    {
        [SerializeField]
        private string value = string.Empty;

        public FsmString() { }
        public FsmString(string name) : base(name) { }

        public string Value { get { return value; } set { this.value = value ?? string.Empty; } }
        public override object RawValue { get { return value; } set { this.value = value == null ? string.Empty : value.ToString(); } }
        public override Type VariableType { get { return typeof(string); } }
    }

    public partial class FsmGameObject : NamedVariable
    {
        [SerializeField]
        private GameObject value;

        public FsmGameObject() { }
        public FsmGameObject(string name) : base(name) { }

        public GameObject Value { get { return value; } set { this.value = value; } }
        public override object RawValue { get { return value; } set { this.value = (GameObject)value; } }
        public override Type VariableType { get { return typeof(GameObject); } }
    }

    public partial class FsmObject : NamedVariable
    {
        [SerializeField]
        private UnityEngine.Object value;

        public FsmObject() { }
        public FsmObject(string name) : base(name) { }

        public UnityEngine.Object Value { get { return value; } set { this.value = value; } }
        public override object RawValue { get { return value; } set { this.value = (UnityEngine.Object)value; } }
        public override Type VariableType { get { return typeof(UnityEngine.Object); } }
    }

    public partial class FsmVector2 : NamedVariable
    {
        [SerializeField]
        private Vector2 value;

        public FsmVector2() { }
        public FsmVector2(string name) : base(name) { }

        public Vector2 Value { get { return value; } set { this.value = value; } }
        public override object RawValue { get { return value; } set { this.value = value == null ? Vector2.zero : (Vector2)value; } }
        public override Type VariableType { get { return typeof(Vector2); } }
    }

    public partial class FsmVector3 : NamedVariable
    {
        [SerializeField]
        private Vector3 value;

        /// <summary>
        /// Unlike PlayMaker's FsmVector3, which also has a constructor that takes a name, this stub
        /// has only this parameterless one. To get a named FsmVector3 here, set Name and also set
        /// UseVariable to true, because setting Name alone leaves UseVariable false.
        /// </summary>
        public FsmVector3() { }

        public Vector3 Value { get { return value; } set { this.value = value; } }
        public override object RawValue { get { return value; } set { this.value = value == null ? Vector3.zero : (Vector3)value; } }
        public override Type VariableType { get { return typeof(Vector3); } }
    }

    public enum OwnerDefaultOption
    {
        UseOwner,
        SpecifyGameObject
    }

    /// <summary>
    /// An action's target GameObject: the FSM's owner (the default), or the GameObject held by an FsmGameObject.
    /// </summary>
    public partial class FsmOwnerDefault
    {
        [SerializeField]
        private OwnerDefaultOption ownerOption;

        [SerializeField]
        private FsmGameObject gameObject;

        public FsmOwnerDefault()
        {
        }

        public OwnerDefaultOption OwnerOption
        {
            get { return ownerOption; }
            set { ownerOption = value; }
        }

        public FsmGameObject GameObject
        {
            get { return gameObject; }
            set { gameObject = value; }
        }
    }
}

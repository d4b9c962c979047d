// Stand-in for NaughtyAttributes: inspector attributes that only mark fields and methods. ShowIf
// names the condition that shows a field, BoxGroup its group, OnValueChanged the method the inspector
// calls when the field is edited; Button marks a method the editor offers as a button (the host's
// `menu` command calls it, as for ContextMenu).
using System;

namespace NaughtyAttributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ShowIfAttribute : Attribute
    {
        public readonly string Condition;
        public ShowIfAttribute(string condition) { Condition = condition; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class BoxGroupAttribute : Attribute
    {
        public readonly string Name;
        public BoxGroupAttribute(string name = "") { Name = name; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class OnValueChangedAttribute : Attribute
    {
        public readonly string CallbackName;
        public OnValueChangedAttribute(string callbackName) { CallbackName = callbackName; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ButtonAttribute : Attribute
    {
        public readonly string Text;
        public ButtonAttribute(string text = null) { Text = text; }
    }
}

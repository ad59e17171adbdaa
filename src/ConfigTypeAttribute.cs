using System;

/// <summary>
/// Force setting type name for Scriptable Instance.
/// </summary>
[AttributeUsage(AttributeTargets.Struct | AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
internal sealed class ConfigTypeAttribute : Attribute
{
    /// <summary>
    /// Structs and classes may carry this attribute, at most once each, and derived types do not inherit
    /// it.
    /// </summary>
    public ConfigTypeAttribute(string typeName)
    {
        this.TypeName = typeName;
    }

    public string TypeName
    {
        get;
        private set;
    }
}

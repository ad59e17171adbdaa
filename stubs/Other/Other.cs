// Stand-ins for Sirenix.OdinInspector (declarations only) and the Unity Logs Viewer's Reporter.
using System;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class LabelTextAttribute : Attribute
    {
        public string Text;
        public LabelTextAttribute(string text) { Text = text; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class ShowInInspectorAttribute : Attribute { }

    public abstract class SerializedScriptableObject : ScriptableObject { }
}

public class Reporter : MonoBehaviour
{
    /// <summary>
    /// Empty here; the Logs Viewer's Reporter draws its log window.
    /// </summary>
    public void OnGUIDraw() { }
}

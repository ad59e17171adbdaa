/*
 * A ScriptableObject base that Odin serializes, giving each asset a default Id and Name.
 */
using Sirenix.OdinInspector;

/// <summary>
/// 自定义可序列化任何类型的ScriptableObject
/// </summary>
public class CustomSerializedScriptableObject : SerializedScriptableObject
{
    public string Id = "Unknow";
    public string Name = "未设置";
}

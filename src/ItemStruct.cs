using UnityEngine;


/// <summary>
/// 一个子项目的数据结构
/// </summary>
public class ItemStruct
{
    /// <summary>
    /// itemIndex is fixed per view; dataIndex changes as the view is recycled.
    /// </summary>
    public int itemIndex;   //子项目索引
    public int dataIndex;   //数据索引
    public int rankIndex;   //纵向的子项目在当前行中排名
    public Transform transform; //子项目transform
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Data source of a ReuseScrollRectCtrl: sizes, the data count and the reused item views.
/// </summary>
public interface IReuseScrollRect
{
    Vector2 GetItemSize();
    Vector2 GetItemGap();
    int GetAllDataCount();
    int GetEachLineCount();
    List<Transform> CreateUIItems(int count);
    void UpdateItem(int itemIndex, int dataIndex);
}

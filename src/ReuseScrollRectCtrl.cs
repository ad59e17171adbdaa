/*
 * Recycles a fixed pool of item views inside a ScrollRect that scrolls in one direction, so a long
 * list needs only enough views to cover the viewport plus spare lines. InitComponent hooks the
 * scroll event, and InitData and InitItems size the content for all the data, ask the
 * IReuseScrollRect implementation for the pool and lay it out in data order. On each scroll event
 * the drag handlers move views from one end of the ring to the other, give them new data indexes
 * and ask the implementation to refresh them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


/// <summary>
/// 复用滑动区域控制器，本脚本挂于SrcollRect节点下，content内需要有布局组件控制子类排列。
/// 通过<see cref="InitComponent"/>方法初始化数据，<see cref="IReuseScrollRect"/>的实现类中负责创建ItemUI及更新每项的数据。
/// </summary>
[RequireComponent(typeof(ScrollRect))]
public class ReuseScrollRectCtrl : MonoBehaviour
{
    /// <summary>
    /// 用于初始化数据
    /// </summary>
    private IReuseScrollRect reuseScroll;

    private Vector2 itemSize;
    private Vector2 itemGap;

    /// <summary>
    /// Stride between lines along the scroll axis. widthAndGap is the stride along a horizontal
    /// list or between columns in vertical mode.
    /// </summary>
    private float heightAndGap;
    private float widthAndGap;

    private int allDataCount;
    /// <summary>
    /// The previous normalized scroll value, compared with the new one to tell the drag direction.
    /// It starts at the end where the list begins: 1 (top) for vertical and 0 (left) for
    /// horizontal.
    /// </summary>
    private float scrollDragPos = 1f;
    private ScrollRect scrollRect;
    private RectTransform content;
    private List<Transform> uiItems;
    private ItemStruct headItem;
    private ItemStruct tailItem;
    /// <summary>
    /// One entry per view, indexed by itemIndex. headItem and tailItem point into it and mark the
    /// ends of the ring.
    /// </summary>
    private List<ItemStruct> itemStructs = new List<ItemStruct>();
    /// <summary>
    /// Rows of views in vertical mode. The upward recycling check uses it to decide when the bottom
    /// row has fallen far enough behind.
    /// </summary>
    private int lineCount;
    

    /// <summary>
    /// 初始化复用滑动控制类
    /// </summary>
    public void InitComponent(IReuseScrollRect reuseScroll)
    {
        scrollRect = GetComponent<ScrollRect>();
        content = scrollRect.content;

        // Exactly one scroll direction must be enabled. Otherwise nothing is hooked up and the
        // controller stays uninitialized.
        if ((scrollRect.vertical && scrollRect.horizontal) || (!scrollRect.vertical && !scrollRect.horizontal))
        {
            Debug.LogWarning("该组件暂时只支持上下或者左右滑动");
            return;
        }

        scrollRect.onValueChanged.AddListener(OnScrollRectDrag);
        this.reuseScroll = reuseScroll;
        InitData();
    }

    private void InitData()
    {
        itemSize = reuseScroll.GetItemSize();
        itemGap = reuseScroll.GetItemGap();
        allDataCount = reuseScroll.GetAllDataCount();

        int colCount = reuseScroll.GetEachLineCount();
        int createItemCount = 0;

        //滑动区域大小
        Vector2 scrollRectSize = scrollRect.GetComponent<RectTransform>().rect.size;

        if (scrollRect.horizontal)
        {
            scrollDragPos = 0;
            widthAndGap = itemSize.x + itemGap.x;
            // Horizontal mode is a single row. For example, 10 items of width 100 with gap 10 give
            // a content width of 1100.
            float totalWidth = widthAndGap * allDataCount ;
            content.sizeDelta = new Vector2(totalWidth,content.sizeDelta.y);

            // Enough views to span the viewport plus three spare. For example, viewport 500 over
            // stride 110 gives ceil(4.55) = 5, plus 3 = 8.
            createItemCount = Mathf.CeilToInt(scrollRectSize.x / widthAndGap) + 3;
        }
        else if (scrollRect.vertical)
        {
            scrollDragPos = 1f;
            heightAndGap = itemSize.y + itemGap.y;
            // Columns are spaced by item width alone, so itemGap.x has no effect in vertical
            // layout.
            widthAndGap = itemSize.x;
            // Integer ceiling of items over columns. For example, 10 items in 3 columns give (10 +
            // 2) / 3 = 4 rows.
            float totalHeight = heightAndGap * ((allDataCount + colCount - 1) / colCount);
            content.sizeDelta = new Vector2(content.sizeDelta.x, totalHeight);

            // For example, viewport 600 over stride 110 gives ceil(5.45) = 6 rows, plus 3 = 9 rows
            // of colCount views.
            lineCount = Mathf.CeilToInt(scrollRectSize.y / heightAndGap) + 3;
            createItemCount = lineCount * colCount;
        }

        // Never more views than data items, so a short list gets one view per item and never
        // recycles.
        createItemCount = Mathf.Clamp(createItemCount, 0, allDataCount);

        // On a reload, the old views are destroyed before a fresh pool is requested from the
        // implementation.
        if (uiItems != null)
        {
            for (int i = 0; i < uiItems.Count; i++)
            {
                Destroy(uiItems[i].gameObject);
            }
            uiItems.Clear();
        }
        uiItems = reuseScroll.CreateUIItems(createItemCount);
        InitItems();
    }

    private void OnScrollRectDrag(Vector2 vector2)
    {

        if (scrollRect.vertical)
            VerticalDrag(vector2);
        else if (scrollRect.horizontal)
            HorizontalDrag(vector2);
    }

    private void HorizontalDrag(Vector2 vector2)
    {
        float scrollRectWidth = scrollRect.GetComponent<RectTransform>().rect.width;
        // The horizontal value grows toward the right end, so a rise means the content moves left
        // and head views must wrap to the tail.
        bool dragLeft = scrollDragPos < vector2.x ? true : false;
        scrollDragPos = vector2.x;

        // Converts the normalized value into an offset in content units, from 0 up to content
        // width minus viewport width.
        float xOff = (Mathf.Clamp(vector2.x, 0f, 1f) * (content.sizeDelta.x - scrollRectWidth));

        // Moves one view per pass until a stop condition holds, so a fast fling recycles several
        // views in a single event.
        while (true)
        {
            if (dragLeft)
            {
                if(tailItem.dataIndex >= allDataCount -1)
                    break;
                // Stops once the head view is no more than two strides behind the visible left
                // edge.
                if(xOff - headItem.transform.localPosition.x <= widthAndGap * 2)
                    break;
                //把顶部的item移到底部
                ItemStruct temp = headItem;
                temp.dataIndex = tailItem.dataIndex + 1;
                Vector3 localPos = tailItem.transform.localPosition;
                localPos = new Vector3(localPos.x + widthAndGap,localPos.y, localPos.z);
                temp.transform.localPosition = localPos;
                tailItem = temp;
                // The head steps forward around the ring. Views are taken only from the ends, so
                // the ring order stays the itemIndex order.
                headItem = itemStructs[(headItem.itemIndex + 1) % itemStructs.Count];

                UpdateUIData(tailItem.itemIndex, tailItem.dataIndex);
            }
            else
            {
                if(headItem.dataIndex <= 0)
                    break;
                // Mirrors the leftward case: stops at data 0, or once the tail is within the
                // pool's span of the left edge.
                if(tailItem.transform.localPosition.x - xOff <= (itemStructs.Count - 1) * widthAndGap)
                    break;
                ItemStruct temp = tailItem;
                temp.dataIndex = headItem.dataIndex - 1;
                Vector3 localPos = headItem.transform.localPosition;
                localPos = new Vector3(localPos.x - widthAndGap, localPos.y, localPos.z);
                temp.transform.localPosition = localPos;
                headItem = temp;
                tailItem = itemStructs[(tailItem.itemIndex - 1 + itemStructs.Count) % itemStructs.Count];
                UpdateUIData(headItem.itemIndex, headItem.dataIndex);
            }
        }
    }

    private void VerticalDrag(Vector2 vector2)
    {
        int colCount = reuseScroll.GetEachLineCount();
        float scrollRectHeight = scrollRect.GetComponent<RectTransform>().rect.height;

        //判断滑动的方向
        bool dragUp = scrollDragPos > vector2.y ? true : false;
        scrollDragPos = vector2.y;

        // The offset is negative below the top, matching the views' negative y. For example, value
        // 0.5 with content 2000 and viewport 600 gives yOff = -700.
        float yOff = -(Mathf.Clamp01(1f-vector2.y) * (content.sizeDelta.y - scrollRectHeight));
        while (true)
        {
            if (dragUp)
            {
                if(tailItem.dataIndex >= allDataCount -1)
                    break;
                // Keeps recycling while the head row sits more than two strides above the visible
                // top.
                if(headItem.transform.localPosition.y - yOff <= heightAndGap * 2)
                    break;
                float top = tailItem.transform.localPosition.y;
                for (int i = 0; i < colCount; i++)
                {
                    // A short last row ends the batch early once the data runs out.
                    if (tailItem.dataIndex + 1 >= allDataCount)
                        break;
                    ItemStruct temp = headItem;
                    temp.dataIndex = tailItem.dataIndex + 1;
                    temp.rankIndex = i;
                    Vector3 localPos = new Vector3(i % colCount * widthAndGap, top - heightAndGap,0);
                    temp.transform.localPosition = localPos;
                    tailItem = temp;
                    headItem = itemStructs[(headItem.itemIndex + 1) % itemStructs.Count];
                    UpdateUIData(tailItem.itemIndex, tailItem.dataIndex);
                }
            }
            else
            {
                if(headItem.dataIndex <= 0)
                    break;
                // Stops at data 0, or once the tail row is no more than lineCount - 1 strides
                // below the visible top.
                if(tailItem.transform.localPosition.y - yOff >= -(lineCount - 1) * heightAndGap)
                    break;
                int lineNum = colCount;//记录最上边一行有多少个元素
                float startX = colCount * widthAndGap - widthAndGap;//记录最上层第一个元素的x轴坐标
                float posY = headItem.transform.localPosition.y + heightAndGap;//记录最上层的元素的y坐标值
                //如果最上层元素对应的数据索引不是当前排的第一个，那就需要像上(右)补齐空缺
                if (headItem.rankIndex > 0)
                {
                    // The head is in the middle of its row, so the rankIndex free slots to its
                    // left on the same y are filled first, from right to left.
                    lineNum = headItem.rankIndex;
                    posY = headItem.transform.localPosition.y;
                    startX = headItem.transform.localPosition.x - widthAndGap;
                }
                for (int i = 0; i < lineNum; i++)
                {
                    if (headItem.dataIndex - 1 < 0)
                        break;
                    ItemStruct temp = tailItem;
                    temp.dataIndex = headItem.dataIndex - 1;
                    // Ranks count down, so the item placed last, at the row's left end, gets rank
                    // 0.
                    temp.rankIndex = lineNum - i - 1;
                    Vector3 localPos = new Vector3(startX - i % colCount * widthAndGap, posY, 0);
                    temp.transform.localPosition = localPos;
                    headItem = temp;
                    tailItem = itemStructs[(tailItem.itemIndex - 1 + itemStructs.Count) % itemStructs.Count];
                    UpdateUIData(headItem.itemIndex, headItem.dataIndex);
                }
                    
            }
        }
       
    }

    private void InitItems()
    {
        if (itemStructs != null)
        {
            itemStructs.Clear();
        }
        int eachLine = reuseScroll.GetEachLineCount();
        for (int i = 0; i < uiItems.Count; i++)
        {
            ItemStruct itemStruct = new ItemStruct();
            itemStruct.itemIndex = i;
            itemStruct.dataIndex = i;
            // The rank is the column. For example, view 7 with 3 per line is column 1.
            itemStruct.rankIndex = i % eachLine;
            itemStruct.transform = uiItems[i];
            itemStructs.Add(itemStruct);

            Vector3 pos = Vector3.zero;
            if (scrollRect.horizontal)
            {
                // Horizontal views are shifted by half an item width so each sits on its centre
                // along the scroll axis.
                pos = new Vector3(i * widthAndGap + itemSize.x * 0.5f, pos.y, pos.z);
            }
            else if (scrollRect.vertical)
            {
                // For example, i = 7 with 3 per line, stride 110 and height 100 gives x =
                // widthAndGap and y = -(2 * 110 + 50) = -270.
                pos = new Vector3(i % eachLine * widthAndGap, -(i / eachLine * heightAndGap + itemSize.y * 0.5f),pos.z);
            }
            itemStruct.transform.localPosition = pos;
            // Each view starts by showing the data item with its own index.
            UpdateUIData(i, i);
        }

        // head and tail mark the first and last data shown. The drag handlers move them around the
        // ring. With no views both are an empty item at data 0, where the drag handlers stop.
        headItem = itemStructs.Count > 0 ? itemStructs[0] : new ItemStruct();
        tailItem = itemStructs.Count > 0 ? itemStructs[itemStructs.Count - 1] : headItem;
    }

    private void UpdateUIData(int itemIndex, int dataIndex)
    {
        reuseScroll.UpdateItem(itemIndex, dataIndex);
    }

    /// <summary>
    /// 重新加载列表
    /// </summary>
    public void ReloadScroll()
    {
        // Rereads the sizes and counts from the same implementation and rebuilds every view.
        // InitComponent must have run first.
        InitData();
    }
}

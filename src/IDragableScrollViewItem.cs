/*
 * Lets an item inside a ScrollRect be dragged out when a drag starts mostly vertically, and passes
 * mostly horizontal drags to the ScrollRect so the list still scrolls. OnBeginDrag stores its
 * choice in _isDragItem, which routes the OnDrag and OnEndDrag calls that follow. A dragged item
 * moves under DragParent and follows the pointer on a RectTransform plane. On release it returns
 * to OriginParent at its anchored origin, and subclasses can override each step.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class IDragableScrollViewItem : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    public Transform DragParent;
    public Transform OriginParent;
    public ScrollRect Scroll;

    public bool dragOnSurfaces = true;
    protected Transform _drag;
    protected bool _isDragItem;
    protected Vector3 _touchOffset;
    protected RectTransform _draggingPlanes;

    private void Awake()
    {
        InitializeData();
    }

    protected virtual void InitializeData()
    {
        // This is a global Input setting, so it turns off multi-touch for the whole app, not just
        // for this item.
        Input.multiTouchEnabled = false;
        _isDragItem = false;
        _drag = transform;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        Vector2 deltaMove = Vector2.zero;
        // The event's own delta serves touch and mouse alike.
        deltaMove = eventData.delta;
        // Ties go to scrolling: a first delta of (3, 3) is passed to the ScrollRect.
        if (Mathf.Abs(deltaMove.x) < Mathf.Abs(deltaMove.y))
        {
            _isDragItem = true;
            OnItemBeginDrag(eventData);
        }
        else
        {
            _isDragItem = false;
            Scroll?.OnBeginDrag(eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (_isDragItem)
        {
            OnItemDrag(eventData);
        }
        else
        {
            Scroll?.OnDrag(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (_isDragItem)
        {
            OnItemEndDrag(eventData);
        }
        else
        {
            Scroll?.OnEndDrag(eventData);
        }
    }

    protected virtual void OnItemEndDrag(PointerEventData eventData)
    {
        _drag.SetParent(OriginParent);
        (_drag as RectTransform).anchoredPosition = Vector2.zero;
    }

    protected virtual void OnItemDrag(PointerEventData eventData)
    {
        SetDraggedPosition(eventData);
    }

    protected virtual void OnItemBeginDrag(PointerEventData eventData)
    {
        _drag.SetParent(DragParent);

        _drag.SetAsLastSibling(); // set as the bottom item so it'll be drawn in front of everything

        SetDraggedPosition(eventData);
    }

    protected virtual void SetDraggedPosition(PointerEventData eventData)
    {
        // The plane follows the object under the pointer when that object has a RectTransform;
        // otherwise the last plane found stays in use.
        if (dragOnSurfaces && eventData.pointerEnter != null && eventData.pointerEnter.transform as RectTransform != null)
        {
            _draggingPlanes = eventData.pointerEnter.transform as RectTransform;
        }

        var rt = _drag.transform as RectTransform;
        Vector3 globalMousePos;
        // The item moves only when the screen point can be projected onto the plane through the
        // press camera.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(_draggingPlanes,
            eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            rt.position = globalMousePos;
        }
    }
}

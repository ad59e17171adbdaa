/*
 * Turns pointer presses and drags on this UI object into a stick value. The value is the pointer's
 * offset from the object's position, masked by the active axes, divided by mRadius and clamped to
 * length 1. Down and drag store the value, raise their own event, then raise OnValueChanged. Up
 * reports the last value, then resets it to zero.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// 虚拟摇杆：输出归一化的摇杆值（-1..1）
/// </summary>
public class JoystickController : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    [Flags]
    public enum Direction
    {
        Horizontal = 1,
        Vertical = 2,
    }

    public Direction activatedAxis = Direction.Horizontal | Direction.Vertical;
    /// <summary>
    /// 摇杆半径（屏幕像素）
    /// </summary>
    public float mRadius = 100f;
    public Transform mHandle;

    public UnityEvent<Vector2> OnValueChanged = new UnityEvent<Vector2>();
    public UnityEvent<Vector2> OnPointerDown = new UnityEvent<Vector2>();
    public UnityEvent<Vector2> OnPointDrag = new UnityEvent<Vector2>();
    public UnityEvent<Vector2> OnPointerUp = new UnityEvent<Vector2>();

    private Vector2 mValue;

    public void ShowTransform(bool isShow)
    {
        if (mHandle != null)
        {
            mHandle.gameObject.SetActive(isShow);
        }
    }

    private Vector2 GetValue(PointerEventData eventData)
    {
        // Compares the pointer's screen position with transform.position, so the object must be
        // placed in screen pixels.
        Vector2 offset = eventData.position - (Vector2)transform.position;
        if ((activatedAxis & Direction.Horizontal) == 0)
        {
            offset.x = 0;
        }
        if ((activatedAxis & Direction.Vertical) == 0)
        {
            offset.y = 0;
        }
        // mRadius must be above 0. Example: with radius 100, offset (300, 400) gives (3, 4),
        // length 5, clamped to (0.6, 0.8), and offset (50, 0) gives (0.5, 0). With Vertical off,
        // (300, 400) becomes (3, 0) and then (1, 0).
        offset = offset / mRadius;
        return offset.magnitude > 1f ? offset.normalized : offset;
    }

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        mValue = GetValue(eventData);
        OnPointerDown.Invoke(mValue);
        OnValueChanged.Invoke(mValue);
    }

    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        mValue = GetValue(eventData);
        OnPointDrag.Invoke(mValue);
        OnValueChanged.Invoke(mValue);
    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        // The last value goes out before it is cleared; OnValueChanged then receives zero.
        OnPointerUp.Invoke(mValue);
        mValue = Vector2.zero;
        OnValueChanged.Invoke(mValue);
    }
}

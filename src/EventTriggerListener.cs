using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Relays pointer clicks and drag ends on its GameObject to delegates. With enablePass a click is
/// also passed on to the object underneath.
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IEndDragHandler
{
    public delegate void EventDelegate(GameObject go, BaseEventData eventData);

    public EventDelegate onClick;
    public EventDelegate onEndDrag;
    public bool enablePass;

    public static EventTriggerListener GetListener(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        onClick?.Invoke(gameObject, eventData);
        if (enablePass)
        {
            UnityHelper.PassEvent<IPointerClickHandler>(eventData, (handler, data) => handler.OnPointerClick((PointerEventData)data));
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        onEndDrag?.Invoke(gameObject, eventData);
    }
}

// Stand-in for UnityEngine.UI controls: Selectable, Button, Toggle, ScrollRect, CanvasScaler.
// ScrollRect moves its content by drag deltas and reports the normalized position.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Only interactable is checked; Unity's Button also ignores non-left clicks and clicks
            // while the component is inactive or disabled.
            if (interactable)
            {
                onClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        bool mIsOn = true;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get { return mIsOn; }
            set
            {
                if (mIsOn == value) return;
                mIsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public void SetIsOnWithoutNotify(bool value) { mIsOn = value; }
    }

    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        Vector2 Hidden()
        {
            RectTransform view = viewport != null ? viewport : transform as RectTransform;
            Vector2 viewSize = view != null ? view.rect.size : Vector2.zero;
            Vector2 size = content != null ? content.sizeDelta : Vector2.zero;
            return new Vector2(Math.Max(0f, size.x - viewSize.x), Math.Max(0f, size.y - viewSize.y));
        }

        public Vector2 normalizedPosition
        {
            get
            {
                if (content == null) return Vector2.zero;
                Vector2 hidden = Hidden();
                Vector2 pos = content.anchoredPosition;
                return new Vector2(hidden.x > 0f ? -pos.x / hidden.x : 0f, hidden.y > 0f ? 1f - pos.y / hidden.y : 1f);
            }
            set
            {
                if (content == null) return;
                Vector2 hidden = Hidden();
                SetContentPosition(new Vector2(-Mathf.Clamp01(value.x) * hidden.x, (1f - Mathf.Clamp01(value.y)) * hidden.y));
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return normalizedPosition.x; }
            set { normalizedPosition = new Vector2(value, normalizedPosition.y); }
        }

        public float verticalNormalizedPosition
        {
            get { return normalizedPosition.y; }
            set { normalizedPosition = new Vector2(normalizedPosition.x, value); }
        }

        void SetContentPosition(Vector2 position)
        {
            Vector2 hidden = Hidden();
            Vector2 old = content.anchoredPosition;
            // The position is always hard-clamped to the content's range; Unity's default elastic
            // mode lets content overshoot while dragging and springs back.
            position = new Vector2(horizontal ? Mathf.Clamp(position.x, -hidden.x, 0f) : old.x, vertical ? Mathf.Clamp(position.y, 0f, hidden.y) : old.y);
            if (position == old) return;
            content.anchoredPosition = position;
            onValueChanged.Invoke(normalizedPosition);
        }

        public void StopMovement() { velocity = Vector2.zero; }

        public virtual void OnBeginDrag(PointerEventData eventData) { StopMovement(); }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content != null && isActiveAndEnabled)
            {
                SetContentPosition(content.anchoredPosition + eventData.delta);
            }
        }

        /// <summary>
        /// velocity is only stored, so nothing moves content after a drag; Unity's ScrollRect, with
        /// inertia on by default, keeps scrolling and slows down.
        /// </summary>
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }

    public class CanvasScaler : MonoBehaviour
    {
        /// <summary>
        /// Unity's default is 800 by 600.
        /// </summary>
        public Vector2 referenceResolution { get; set; } = new Vector2(1080, 1920);
        public float matchWidthOrHeight { get; set; }
    }
}

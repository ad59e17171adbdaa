/*
 * Turns pointer events on a UI Image into click, long-press, release, enter and exit events,
 * swapping the Image between the normal and pressed sprites. Pointer down schedules OnLongPress
 * after holdTime through Invoke, and pointer up cancels it. Pointer up then reads the held flag
 * that OnLongPress set to choose between onClick and onUpPress. Enter and exit only act when their
 * event has Inspector listeners, and they set isEnter, which holds back onUpPress.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ButtonLongPress : MonoBehaviour, IPointerEnterHandler,IEventSystemHandler, IPointerClickHandler,
    IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{

    [Tooltip("How long must pointer be down on this object to trigger a long press")]
    [SerializeField]
    private float holdTime = 0.02f;

    [Tooltip("点击事件")]
    public UnityEvent onClick = new UnityEvent();

    [Tooltip("长按事件")]
    public UnityEvent onLongPress = new UnityEvent();

    [Tooltip("抬起事件")]
    public UnityEvent onUpPress = new UnityEvent();

    [Tooltip("进入事件")]
    public UnityEvent onEnterEvent = new UnityEvent();

    [Tooltip("出去事件")]
    public UnityEvent onExitEvent = new UnityEvent();

    private bool held = false;
    private bool isEnter = false;
    public Sprite mNormalSprite;
    public Sprite mPressedSprite;
    private Image mButtonImage;

    public void Start()
    {
        // Every sprite swap below goes through this Image, taken from the same object.
        mButtonImage = GetComponent<Image>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        mButtonImage.sprite = mPressedSprite;

        held = false;
        Invoke("OnLongPress", holdTime);
    }


    public void OnPointerUp(PointerEventData eventData)
    {
        CancelInvoke("OnLongPress");

        mButtonImage.sprite = mNormalSprite;
        // held is true only if OnLongPress ran before release; a long press released while isEnter
        // is set raises neither event.
        if (!held)
        {
            onClick?.Invoke();
        }
        else {
            if (!isEnter) {
                onUpPress?.Invoke();
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // GetPersistentEventCount counts only listeners set in the Inspector, so listeners added
        // in code with AddListener do not make this branch run.
        if (onExitEvent.GetPersistentEventCount() > 0)
        {
            mButtonImage.sprite = mNormalSprite;
            isEnter = false;
            onExitEvent?.Invoke();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (onEnterEvent.GetPersistentEventCount() > 0)
        {
            mButtonImage.sprite = mPressedSprite;
            isEnter = true;
            onEnterEvent?.Invoke();
        }
    }

    //如果使用OnPointerClick 函数里面， eventData有许多参数，参考UnityEngine.EventSystems.PointerEventData
    //   而且mouseUp, ，PointerDown等等多个事件发生后，最后才是click事件，
    //   和OnPointerDown相比较有延时
    public void OnPointerClick(PointerEventData eventData)
    {
    }

    /// <summary>
    /// This function is called when the delay time has been reached
    /// </summary>
    private void OnLongPress()
    {
        mButtonImage.sprite = mPressedSprite;
        held = true;
        onLongPress?.Invoke();
    }

    public void SetHoldTime(float delayTime)
    {
        holdTime = delayTime;
    }
}

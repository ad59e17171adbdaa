/*
 * Persists across scene loads and turns Unity focus changes into show and hide messages sent
 * through MessageManager; OnGameQuit emits a quit message but is not called from this class.
 */
using UnityEngine;

public class CommonEvent : CustomBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    void OnGameShow()
    {
        Debug.Log("游戏进入前台");

        MessageManager.Instance.EmitMessage(CommonEventType.COMMON_EVENT_TYPE_GAME_SHOW);
    }

    void OnGameHide()
    {
        Debug.Log("游戏进入后台");
        MessageManager.Instance.EmitMessage(CommonEventType.COMMON_EVENT_TYPE_GAME_HIDE);
    }

    void OnGameQuit()
    {
        Debug.Log("游戏进入后台");

        MessageManager.Instance.EmitMessage(CommonEventType.COMMON_EVENT_TYPE_GAME_QUIT);
    }

    /// <summary>
    /// Unity passes true when the app gains focus and false when it loses it.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            OnGameShow();
        }
        else
        {
            OnGameHide();
        }
    }
}

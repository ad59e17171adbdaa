/*
 * A text label meant to follow language changes. It updates once in Start, then subscribes to the
 * language-change message and runs UpdateText again on each one. OnDestroy unsubscribes this
 * component.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Custom/TranslationText (UI)"), RequireComponent(typeof(Text)), DisallowMultipleComponent]
public class TranslationTextComponent : MonoBehaviour, IMessageHandler
{
    public string TextID;

    // Use this for initialization
    void Start()
    {
        UpdateText();
        MessageManager.Instance.AddListener(Constant.MSG_CHANGE_LANGUAGE, this);
    }

    void OnDestroy()
    {
        MessageManager.Instance.RemoveListener(Constant.MSG_CHANGE_LANGUAGE, this);
    }

    public void MessageCallbackHandler(string route, object msg0, object msg1, object msg2)
    {
        if (route == Constant.MSG_CHANGE_LANGUAGE)
        {
            UpdateText();
        }
    }

    private void UpdateText()
    {
        
    }
}

/*
 * Fades a panel in or out by easing a CanvasGroup's alpha toward targetAlpha in FixedUpdate, and
 * adds the CanvasGroup on first use. ShowByFade and HideByFade set the start alpha, the target and
 * the callback. isUpdate gates FixedUpdate until the alpha comes within 0.01 of the target, and a
 * finished fade-out deactivates the object.
 */
using UnityEngine;
using System;

public class UIFadeInFadeOut : MonoBehaviour {

    public float alphaSpeed = 2;
    public float targetAlpha;

    private CanvasGroup canvasGroup;

    private Action callBack;

    private bool isUpdate;
    void Start ()
	{
        // Starts with a fade-out, so the panel hides itself shortly after it loads, unless a fade
        // was already asked for before Start.
        if (!isUpdate)
            HideByFade(null);
    }

    void FixedUpdate()
    {
        if (canvasGroup == null)
            return;

        if (!isUpdate)
            return;

        if (targetAlpha != canvasGroup.alpha)
        {
            // Each step closes alphaSpeed × fixedDeltaTime of the gap: at speed 2 and 0.02 s that
            // is 4%, so about 113 steps, about 2.3 seconds, bring it within 0.01.
            canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha, targetAlpha, alphaSpeed * Time.fixedDeltaTime);
            if (Mathf.Abs(targetAlpha - canvasGroup.alpha) <= 0.01f)
            {
                canvasGroup.alpha = targetAlpha;
                isUpdate = false;
                callBack?.Invoke();

                if (targetAlpha == 0)
                    this.transform.gameObject.SetActive(false);
            }
        }
    }

    public void ShowByFade(Action cb)
    {
        if (canvasGroup == null)
            canvasGroup = this.gameObject.AddComponent<CanvasGroup>();

        targetAlpha = 1.0f;
        canvasGroup.alpha = 0;
        this.transform.gameObject.SetActive(true);
        // Raycasts are blocked while showing but not while hiding, so input passes through a panel
        // that is fading out.
        canvasGroup.blocksRaycasts = true;
        callBack = cb;
        isUpdate = true;
    }

    public void HideByFade(Action cb)
    {
        if (canvasGroup == null)
            canvasGroup = this.gameObject.AddComponent<CanvasGroup>();

        targetAlpha = 0;
        canvasGroup.alpha = 1;
        this.transform.gameObject.SetActive(true);
        canvasGroup.blocksRaycasts = false;
        callBack = cb;
        isUpdate = true;
    }

}

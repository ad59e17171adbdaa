/*
 * Base for dialogs that DialogManager opens and closes. It holds the parameter dictionary passed
 * at creation, a destroyed flag, and the handle of a delayed hide from the inherited scheduler.
 * Hide, Show and SetDestroy each cancel any pending hide before acting, so at most one hide is
 * pending at a time.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseDialog : CustomBehaviour
{
    /// <summary>
    /// When true, DialogManager hides the dialogs beneath this one when it is created, and stops
    /// re-showing dialogs below it when one above is destroyed.
    /// </summary>
    public bool mHideLowerDialog = false;
    /// <summary>
    /// When false, a full-screen dialog opened above leaves this one visible.
    /// </summary>
    public bool mHideEnable = true;
    private Dictionary<string, object> parameters;
    /// <summary>
    /// Returns null both when no dictionary was set and when the key is absent.
    /// </summary>
    protected object GetParameter(string key)
    {
        if (parameters == null || !parameters.ContainsKey(key))
            return null;
        return parameters[key];
    }

	public void SetParameter(Dictionary<string, object> parameters)
	{
        this.parameters = parameters;
	}

    private bool isDestroy = false;
    public void SetDestroy(bool isDestroy)
    {
        this.isDestroy = isDestroy;
        if (mHideTimer > 0)
        {
            RemoveScheduler(mHideTimer);
        }
        mHideTimer = -1L;
    }

    public bool GetDestroy()
    {
        return isDestroy;
    }

    /// <summary>
    /// -1 means no hide is pending; positive values are scheduler handles.
    /// </summary>
    private long mHideTimer = -1L;
    public void Hide(float delay = 1)
    {
        if (mHideTimer > 0)
        {
            RemoveScheduler(mHideTimer);
        }
        mHideTimer = -1L;
        if (delay > 0)
        {
            mHideTimer = StartSchedulerOnce(() =>
            {
                if (this.gameObject == null)
                    return;
                this.gameObject.SetActive(false);
            }, delay);
        }
    }

    public void Show()
    {
        if (mHideTimer > 0)
        {
            RemoveScheduler(mHideTimer);
        }
        mHideTimer = -1L;
        if (this.gameObject == null)
        {
            return;
        }
        this.gameObject.SetActive(true);
    }
}

/*
 * Opens, stacks and closes dialog prefabs as children of this object, where the last child is on
 * top. CreateDialog loads a prefab through ResourceManager, caching it per key. It then
 * instantiates the prefab, finds the BaseDialog component named after the file, registers it in
 * createdDialogs and, for full-screen dialogs, hides the ones below. DestroyDialog unregisters and
 * marks the dialog, then destroys it, after an out animation if it has a DialogActionComponent. It
 * then re-shows the dialogs below it, down to the next full-screen one. Pop-ups, tips and the
 * loading indicator are forwarded to their own components.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the last instance to wake is the one used.
    /// </summary>
    public static DialogManager Instance;
    public Canvas UI_CANVAS;

    private Dictionary<string, BaseDialog> createdDialogs = new Dictionary<string, BaseDialog>();
    private Dictionary<string, GameObject> loadedDialogPrefabs = new Dictionary<string, GameObject>();

    private GameObject dialogNode = null;

    void Awake()
    {
        Instance = this;
        // Dialogs are parented here, so this must run before any CreateDialog.
        dialogNode = this.gameObject;
    }

    public void CreateDialog(string dialogRes, Dictionary<string, object> parameters = null, string customKey = null)
    {
        if (dialogRes.Length == 0) 
        {
            Debug.LogError("invail dialog res:" + dialogRes);
            return;
        }
        
        // Takes the file name without extension as the component type name, e.g.
        // "UI/Shop/ShopDialog.prefab" gives "ShopDialog".
        string[] strs = dialogRes.Split('/');
        string dialogName = strs[strs.Length - 1].Split('.')[0];
        // Both caches are keyed by the custom key when one is given, else by the path.
        string dialogKey = customKey ?? dialogRes;

        // A dialog already open under this key is moved to the top and given the new parameters
        // instead of a second copy.
        if (createdDialogs.ContainsKey(dialogKey))
        {
            Debug.LogError("dialog exist:" + dialogRes);
            BaseDialog handlerExist = createdDialogs[dialogKey];
            handlerExist.transform.SetAsLastSibling();
            handlerExist.SetParameter(parameters);
            return;
        }

        GameObject dialogObj = null;
        // The cache holds the prefab asset, not an instance; every creation instantiates it anew.
        if (loadedDialogPrefabs.ContainsKey(dialogKey))
        {
            dialogObj = loadedDialogPrefabs[dialogKey];
        }
        else
        {
            dialogObj = ResourceManager.Instance.LoadResource<GameObject>(dialogRes);
            if (customKey == null)
            {
                loadedDialogPrefabs.Add(dialogRes, dialogObj);
            }
            else
            {
                loadedDialogPrefabs.Add(customKey, dialogObj);
            }
        }


        if (!dialogObj)
        {
            Debug.LogError("invail dialog res:" + dialogRes);
            return;
        }
        dialogObj = Instantiate(dialogObj);
        // GetComponent with a string looks a component up by its type name, so the dialog script's
        // class must match the file name.
        BaseDialog baseDialog = dialogObj.GetComponent(dialogName) as BaseDialog;
        if (!baseDialog)
        {
            Debug.LogError("not find dialog script:" + dialogRes);
            return;
        }

        baseDialog.SetParameter(parameters);

        // Passing false keeps the prefab's local layout, and the new dialog becomes the last
        // child, i.e. on top.
        baseDialog.transform.SetParent(dialogNode.transform, false);
        if (customKey != null)
        {
            createdDialogs.Add(customKey, baseDialog);
        }
        else
        {
            createdDialogs.Add(dialogRes, baseDialog);
        }

        if (baseDialog.mHideLowerDialog)
        {
            //全屏显示隐藏底下的界面
            for (int i = 0; i < dialogNode.transform.childCount - 1; i++)
            {
                // The loop stops one short of childCount to skip the dialog just added as the last
                // child. Every child is expected to carry a BaseDialog. Dialogs already marked
                // destroyed but still animating out are left alone, and the rest are hidden with
                // Hide's default delay of 1.
                BaseDialog tmpDialog = dialogNode.transform.GetChild(i).GetComponent<BaseDialog>();
                if (!tmpDialog.GetDestroy() && tmpDialog.mHideEnable)
                {
                    tmpDialog.Hide();
                }
            }
        }

        Debug.Log("create dialog:" + dialogRes);
    }

    /// <summary>
    /// Finds the dialog's key by a linear scan of createdDialogs. An unregistered dialog is still
    /// destroyed and still triggers the re-show pass. Returns true for any dialog, including null.
    /// </summary>
    public bool DestroyDialog(BaseDialog baseDialog, bool isClearPrefabs = false)
    {
        if (!baseDialog)
        {
            return true;
        }

        string dialogRes = null;
        foreach (var item in createdDialogs)
        {
            if (item.Value == baseDialog)
            {
                dialogRes = item.Key;
                break;
            }
        }
        if (dialogRes == null)
        {
            Debug.LogWarning("destroy dialog not find");
        }
        // Marking it first cancels its pending hide and lets CreateDialog skip it while an out
        // animation keeps it in the hierarchy.
        baseDialog.SetDestroy(true);

        if (dialogRes != null)
        {
            createdDialogs.Remove(dialogRes);
        }
        if (isClearPrefabs && dialogRes != null)
        {
            // Dropping the cached prefab makes the next CreateDialog load it again through
            // ResourceManager.
            loadedDialogPrefabs.Remove(dialogRes);
        }

        Debug.Log("destroy dialog:" + dialogRes);
        DialogActionComponent dialogActionComponent = baseDialog.GetComponent<DialogActionComponent>();
        if (dialogActionComponent != null)
        {
            // The object is destroyed only when DialogOut invokes this callback.
            dialogActionComponent.DialogOut(() =>
            {
                UnityEngine.Object.Destroy(baseDialog.gameObject);
            });
        }
        else
        {
            UnityEngine.Object.Destroy(baseDialog.gameObject);
        }

        // Walks from the top child down, re-showing each remaining dialog until one that hides
        // those below; e.g. with A (full), B, C (full) from bottom to top, destroying C shows B,
        // then A, and stops at A. Show also cancels any hide still pending on them.
        for (int i = dialogNode.transform.childCount - 1; i >= 0; i--)
        {
            Transform childTransform = dialogNode.transform.GetChild(i);
            if (childTransform.gameObject != baseDialog.gameObject)
            {
                BaseDialog tmpDiadlog = childTransform.GetComponent<BaseDialog>();
                tmpDiadlog.Show();
                if (tmpDiadlog.mHideLowerDialog)
                {
                    break;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Looks up by the key used at creation, which is the custom key or the path; logs and returns
    /// false when absent.
    /// </summary>
    public bool DestroyDialog(string dialogRes, bool isClearPrefabs = false)
    {
        BaseDialog baseDialog;
        createdDialogs.TryGetValue(dialogRes, out baseDialog);
        if (!baseDialog)
        {
            Debug.LogError("not find dialog:" + dialogRes);
            return false;
        }
        return DestroyDialog(baseDialog, isClearPrefabs);
    }

    public void DestroyAllDialog(string[] exceptArr = null, bool isClearPrefabs = false)
    {
        // Iterates a copy because DestroyDialog removes entries; exceptArr holds keys to keep.
        foreach (var item in new Dictionary<string, BaseDialog>(createdDialogs))
        {
            if (exceptArr == null || Array.IndexOf(exceptArr, item.Key) == -1)
            {
                DestroyDialog(item.Value, isClearPrefabs);
            }
        }
    }

    /// <summary>
    /// ShowAllDialog and HideAllDialog set the active state directly, leaving pending hide timers
    /// and destroyed flags untouched.
    /// </summary>
    public void ShowAllDialog()
    {
        foreach (var item in createdDialogs)
        {
            item.Value.gameObject.SetActive(true);
        }
    }
    public void HideAllDialog()
    {
        foreach (var item in createdDialogs)
        {
            item.Value.gameObject.SetActive(false);
        }
    }

    public bool IsDialogExist()
    {
        return createdDialogs.Count > 0;
    }

    public bool IsDialogExist(string dialogRes)
    {
        return createdDialogs.ContainsKey(dialogRes);
    }

    /// <summary>
    /// True when any dialog whose own active flag is set is full-screen; dialogs already hidden by
    /// Hide are ignored.
    /// </summary>
    public bool IsExitFullScreenDialog()
    {
        foreach (var item in createdDialogs)
        {
            if (item.Value.gameObject.activeSelf && item.Value.mHideLowerDialog)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The remaining methods forward unchanged to singleton components.
    /// </summary>
    public void AddLoadingCricle(float delay = 0)
    {
        LoadingCricleComponent.GetInstance().AddLoadingCricle(delay);
    }

    public void RemoveLoadingCricle()
    {
        LoadingCricleComponent.GetInstance().RemoveLoadingCricle();
    }

    public void AddPopDialog(string content, Action cbOK = null, Action cbCancel = null)
    {
        PopComponent.GetInstance().AddPopDialog(content, cbOK, cbCancel);
    }

    public void AddTipDialog(string content)
    {
        TipComponent.GetInstance().AddTip(content);
    }
}

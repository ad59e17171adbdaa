/*
 * Purchase stub that never succeeds: Purchase logs a warning and calls only the fail callback if
 * one is given. IsIAPEnabled always returns false.
 */
using System;
using UnityEngine;

public class IAPManager
{
    public IAPManager()
    {
    }

    private Action successCallback;
    private Action failCallback;
    /// <summary>
    /// Only set here, so IsIAPEnabled is always false.
    /// </summary>
    private bool IAP_ENBALED = false;

    private static IAPManager instance;

    public static IAPManager GetInstance()
    {
        if (instance == null)
        {
            instance = new IAPManager();
        }

        return instance;
    }

    public void Init()
    {
    }

    public void DeInit()
    {
    }

    public void Purchase(string productId, Action success = null, Action fail = null)
    {
        Debug.LogWarning("当前平台不支持内购");
        if (fail != null)
        {
            fail();
        }
    }

    public bool IsIAPEnabled()
    {
        return IAP_ENBALED;
    }
}

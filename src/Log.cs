/*
 * Thin static forwarders to UnityEngine.Debug, one per severity; the Exception overload uses
 * LogException, so the exception object itself is logged.
 */
using System;
using UnityEngine;

public static class Log
{
    public static void Debug(string log)
    {
        UnityEngine.Debug.Log(log);
    }

    public static void Warning(string log)
    {
        UnityEngine.Debug.LogWarning(log);
    }

    public static void Error(string log)
    {
        UnityEngine.Debug.LogError(log);
    }

    public static void Error(Exception e)
    {
        UnityEngine.Debug.LogException(e);
    }
}

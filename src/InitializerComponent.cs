/*
 * Applies app-wide settings once at startup, turns logging off outside debug builds, and keeps
 * this object alive across scene loads.
 */
using UnityEngine;

public class InitializerComponent : MonoBehaviour
{
    void Start()
    {
        Application.targetFrameRate = 60;
        Input.multiTouchEnabled = false;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        if (!Debug.isDebugBuild)
        {
            Debug.unityLogger.logEnabled = false;
        }

        DontDestroyOnLoad(this.gameObject);
    }
}

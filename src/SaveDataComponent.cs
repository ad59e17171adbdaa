/*
 * Survives scene loads and hands SaveGameData to StartScheduler with 60 seconds. SaveGameData
 * emits MSG_SAVE_DATA, and the game hide and quit messages run it and then call
 * PlayerPrefsEx.Save.
 */
using UnityEngine;

public class SaveDataComponent : CustomBehaviour, IMessageHandler
{
	void Start ()
	{
	    DontDestroyOnLoad(gameObject);

		StartScheduler(SaveGameData, 60f, -1);

        MessageManager.Instance.AddListener(CommonEventType.COMMON_EVENT_TYPE_GAME_HIDE, this);
        MessageManager.Instance.AddListener(CommonEventType.COMMON_EVENT_TYPE_GAME_QUIT, this);
	}

    void SaveGameData()
    {
        MessageManager.Instance.EmitMessage(Constant.MSG_SAVE_DATA, null, null, null);
    }



    public void MessageCallbackHandler(string route, object msg0, object msg1, object msg2)
    {
        if (route == CommonEventType.COMMON_EVENT_TYPE_GAME_HIDE
            || route == CommonEventType.COMMON_EVENT_TYPE_GAME_QUIT)
        {
            SaveGameData();
            PlayerPrefsEx.Save(); 
        }
    }
}

/*
 * Lazily created singleton for saved games, achievements and leaderboards. Every method here has
 * an empty body, so calls have no effect and the callbacks passed to the report methods are never
 * invoked. IsInitialized always returns false, so callers that check it skip save work.
 */
using System;
using UnityEngine;

public class GameSavemanager
{
    private static GameSavemanager instance;

    public static GameSavemanager GetInstance()
    {
        if (instance == null)
        {
            instance = new GameSavemanager();
        }

        return instance;
    }

    public void Init()
    {
        
    }

    public void DeInit()
    {
    }

    void OnUserLoginSucceeded()
    {
        Debug.Log("User logged in successfully.");
    }

    void OnUserLoginFailed()
    {
        Debug.Log("User login failed.");
    }

    /// <summary>
    /// Hard-coded to false.
    /// </summary>
    public bool IsInitialized()
    {
        return false;
    }

    void OpenSavedGame()
    {
    }

    void FetchSavedGames()
    {
        
    }

    #region 成就

    public static void ShowAchievementsUI()
    {
       
    }

    public static void GetAchevements()
    {
        
    }

    /// <summary>
    /// callback is never called, so a caller waiting on it gets no result.
    /// </summary>
    public static void ReportAchievementProgress(string achievementID, double progress, Action<bool> callback)
    {
        
    }

    #endregion

    #region 排行榜

    public static void ShowLeaderboardUI()
    {
    }

    public static void ReportLeaderboardScore(long score, string leaderboardName, Action<bool> callback = null)
    {
        
    }

    #endregion
}

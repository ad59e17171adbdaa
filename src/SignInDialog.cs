/*
 * Fills the day cells with one seven-day page of sign-in data, chosen from the user's current day
 * index; cells whose day has no entry are not initialized.
 */
using UnityEngine;
using System.Collections.Generic;

public class SignInDialog : BaseDialog
{
    public List<SignInDayItem> mSignInDays = new List<SignInDayItem>();

    void Start()
    {
        InitUI();
    }

    private void InitUI()
    {
        // Day 9 gives page (9-1)/7 = 1, so start is 8; if day 8 has no entry, start falls back to
        // Count - 6.
        int index = (UserModel.Instance.mSignInDayIndex - 1) / 7;
        int start = 1 + index * 7;
        Dictionary<int, Static_SignIn_t> allSign = StaticDataInterface.SignIn.GetAllData();
        if (!allSign.ContainsKey(start))
        {
            start = allSign.Count - 7 + 1;
        }

        for (int i = 0; i < mSignInDays.Count; i++)
        {
            int day = i + start;
            if (allSign.ContainsKey(day))
            {
                mSignInDays[i].InitItem(allSign[day]);
            }
        }
    }

    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();

        if (parameter == "close")
        {
            DialogManager.Instance.DestroyDialog(this);
        }
    }
}

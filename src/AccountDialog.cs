/*
 * Fills an account panel with the player's level, experience progress and audio switches, and
 * handles its buttons. Start builds the display from the current level's table row, then copies
 * the audio manager's flags into the toggles. The toggle handlers write the flags back, and the
 * close button calls SetMusicVoice before the dialog is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AccountDialog : BaseDialog
{
    public NumberWidget mLevelCtrl;
    
    public Text mUserExp;
    public Image mExpSlider;

    public Toggle mSound;
    public Toggle mMusic;

    void Start()
    {
        InitUI();
        mSound.isOn = AudioManager.Instance.mSoundEnable;
        mMusic.isOn = AudioManager.Instance.mBgmEnable;
    }

    void InitUI()
    {
        // The row for the current level supplies the experience cap used both in the label and in
        // the fill ratio.
        Static_Account_t AccountKV = StaticDataInterface.Account.GetAccount(UserModel.Instance.mUserLevel);

        mLevelCtrl.InitNumber(UserModel.Instance.mUserLevel);

        mUserExp.text = UserModel.Instance.mUserExp.ToString() + "/" + AccountKV.Exp.ToString();
        // Both operands are cast to float so the ratio keeps its fraction: 30 of 120 gives a fill
        // of 0.25, where integer division would give 0.
        mExpSlider.fillAmount = (float)UserModel.Instance.mUserExp / (float)AccountKV.Exp;
    }

    public void SoundEvent(bool isOn)
    {
        AudioManager.Instance.mSoundEnable = mSound.isOn;
    }

    public void MusicEvent(bool isOn)
    {
        AudioManager.Instance.mBgmEnable = mMusic.isOn;
    }

    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();
        switch (parameter)
        {
            case "close":
                AudioManager.Instance.SetMusicVoice();
                DialogManager.Instance.DestroyDialog(this);
                break;
            case "yinsi":
                MelravanHelper.OpenPersonalPrivacySettingWindow();
                break;
            case "yhxy":
                MelravanHelper.OpenUserProtocol();
                break;
            default:
                break;
        }
    }

    public void GM_ButtonClick(string parameter)
    {
    }
}

/*
 * Drives the catch main screen. It shows the player's catch energy, the star level of the current
 * catch level and the energy cost of one catch, and it hands off to the catch dialog when a catch
 * starts. Start registers for the catch-level upgrade message, picks which of the two canvas
 * groups is visible, fills the widgets and then refreshes the energy once a second. The upgrade
 * message re-runs InitUI, and OnDestroy removes the listener. StartCatch checks energy locally and
 * asks the server; on success it fades this screen out, raises the scene background and fades the
 * catch dialog in.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CatchMainUI : BaseDialog, IMessageHandler
{
    public Text mEnergyValue;
    public Image mEnergySlider;
    public Text mCostEnergy;
    public Image mRecoverEnergy;
    public StarLevelWidget mStarLevelWidget;
    public GameObject mButtonUpLevel;
    public CatchDialog mCatchDialog;
    public Transform mSceneBgRoot;

    // Use this for initialization
    void Start () {
        MessageManager.Instance.AddListener(Constant.MSG_UPGRADE_LEVEL_CATCH, this);

        var catchMain = this.gameObject.GetComponent<CanvasGroup>();
        var catchgacha = this.mCatchDialog.GetComponent<CanvasGroup>();
        // Until the start guide group is finished, the catch dialog is visible at once and this
        // screen is transparent. Otherwise this screen shows and the background is lowered by 4
        // units, which StartCatch later moves back up by the same 4.
        if (!UserModel.Instance.mFinishedGuideGroupList.Contains(StaticDataInterface.Guide.GetStartGuideGroupID()))
        {
            catchMain.alpha = 0;
            catchgacha.alpha = 1;
        }
        else
        {
            catchMain.alpha = 1;
            catchgacha.alpha = 0;
            this.mSceneBgRoot.position -= new Vector3(0, 4, 0);
        }

        this.InitUI();

        // Repeats every 1 second with no end (count -1), so the energy bar and recovery ring
        // follow the user model's values.
        this.StartScheduler(() => {
            this.RefreshEnergy();
        }, 1f, -1);
    }

    private void OnDestroy()
    {
        MessageManager.Instance.RemoveListenerAll(this);
    }

    private void InitUI()
    {
        // Also reached from MessageCallbackHandler after an upgrade, so the star widget and the
        // energy limit follow the new catch level.
        this.RefreshEnergy();
        Static_Catch_t catchItem = StaticDataInterface.Catch.GetCatch(UserModel.Instance.mCatchLevel);
        if (catchItem != null)
        {
            this.mStarLevelWidget.InitItem(catchItem.Star);
        }
        // The cost is shown as the raw config string, while StartCatch reads the same config key
        // as a long for its check.
        this.mCostEnergy.text = StaticDataInterface.Configs.GetDataById("CatchCockCostEnergy");
    }

    public void MessageCallbackHandler(string route, object msg0, object msg1, object msg2)
    {
        if (route == Constant.MSG_UPGRADE_LEVEL_CATCH)
        {
            this.InitUI();
        }
    }

    private void RefreshEnergy()
    {
        Static_Catch_t catchItem = StaticDataInterface.Catch.GetCatch(UserModel.Instance.mCatchLevel);
        if (catchItem == null)
        {
            return;
        }
        // Example: 30 energy with a limit of 60 gives a fill of 0.5 and the text "30/60".
        this.mEnergySlider.fillAmount = (float)UserModel.Instance.mCatchEnergy / (float)catchItem.EnergyLimit;
        this.mEnergyValue.text = UserModel.Instance.mCatchEnergy.ToString() + "/" + catchItem.EnergyLimit.ToString();

        if (UserModel.Instance.mCatchEnergy >= catchItem.EnergyLimit)
        {
            this.mRecoverEnergy.fillAmount = 1;
        }
        else
        {
            // The recovery ring shows how far the current countdown has run. A total of 300 with
            // 120 remaining gives (300 - 120) / 300 = 0.6.
            int totalDownTime = StaticDataInterface.Configs.GetIntDataById("CatchEnergyRecoverDownTime");
            this.mRecoverEnergy.fillAmount = ((float)(totalDownTime - UserModel.Instance.mCatchEnergyDownTime)) / ((float)totalDownTime);
        }
    }

    private void StartCatch()
    {
        // The check is local only; the server is asked only when the model holds at least the
        // configured cost.
        long costEnergy = StaticDataInterface.Configs.GetLongDataById("CatchCockCostEnergy");
        if (UserModel.Instance.mCatchEnergy < costEnergy)
        {
            DialogManager.Instance.CreateDialog(Constant.CatchEnergyNotEnoughDialog);
            return;
        }
        ApiHelper.EntryCatch((errCode) => {
            if (errCode != (int)ReturnType.SUCCESS)
            {
                return;
            }
            // The first callback starts the fade and the 4-unit background move together. The
            // interval waits out their 0.5 seconds. The second callback then deactivates this
            // screen, fades the catch dialog in and starts the catch.
            var seq = DOTween.Sequence();
            seq.AppendCallback(()=> {
                this.gameObject.GetComponent<CanvasGroup>().DOFade(0, 0.5f);
                this.mSceneBgRoot.DOMoveY(this.mSceneBgRoot.transform.position.y + 4f, 0.5f);
            });
            seq.AppendInterval(0.5f);
            seq.AppendCallback(()=> {
                this.gameObject.SetActive(false);
                this.mCatchDialog.GetComponent<CanvasGroup>().DOFade(1, 0.5f);
                this.mCatchDialog.StartCatchCock();
            });
        });

    }

    /// <summary>
    /// Parameter strings come from the button bindings; an unknown string only plays the click
    /// sound.
    /// </summary>
    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();
        switch (parameter)
         {
            case "close":
                DialogManager.Instance.DestroyAllDialog();
                UnityHelper.LoadSceneAsync(Constant.MainScene);
                break;
            case "upgradeLevelCatch":
                DialogManager.Instance.CreateDialog(Constant.CacthUpgradeLevelDialog);
                break;
            case "startCatch":
                this.StartCatch();
                break;
            case "unlockTip":
                DialogManager.Instance.CreateDialog(Constant.CatchUnlockCockDialog);
                break;
        }
    }

    public void GMButtonClick(string parameter)
    {
    }
}

/*
 * Drives the loading screen through a static Instance set in Awake. Callers push tip text and
 * progress values, and the progress value is forwarded to the progress bar. LoadFinish then swaps
 * the bar for an entry button and stores a callback. Button clicks arrive as string keys in
 * ButtonClickEvent; the "enterGame" key runs that stored callback.
 */
using UnityEngine.UI;
using UnityEngine;
using System;

public class LoadingComponent : MonoBehaviour
{
    public ProgressBarComponent mProgress;          //进度条
    public Text mTipText;                           //进度条文字提示
    public Text mVersionText;                       //版本号
    public GameObject mRootNode;                     //LoadingSceneRoot
    public static LoadingComponent Instance;        //单例
    public Button mEntryButton;                    //点击开始游戏按钮
    /// <summary>
    /// Set only by LoadFinish, so an "enterGame" click before loading finishes invokes nothing.
    /// </summary>
    Action mClickEvent;                             //点击开始游戏按钮后执行的回调

    /// <summary>
    /// 初始化LoadingQQScene
    /// </summary>
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        mVersionText.text = Application.version;

        mProgress.gameObject.SetActive(true);

        mEntryButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// 进度条文字提示
    /// </summary>
    /// <param name="text"></param>
    public void SetTip(string text)
    {
        mTipText.text = text;
    }

    /// <summary>
    /// The last value passed to the bar. AddProgress builds on it, so every change to the bar goes
    /// through SetProgress to keep the two in step.
    /// </summary>
    private float mCurProgress;

    /// <summary>
    /// 进度条进度
    /// </summary>
    /// <param name="progress"></param>
    public void SetProgress(float progress)
    {
        mCurProgress = MathHelper.CompareNumber(0, 1, progress);
        mProgress.SetProgress(mCurProgress);
    }
    /// <summary>
    /// 增加一些进度条进度
    /// </summary>
    /// <param name="addProgress"></param>
    public void AddProgress(float addProgress)
    {
        SetProgress(mCurProgress + addProgress);
    }
    /// <summary>
    /// 显示进度条界面
    /// </summary>
    public void Show(bool showLoading = false)
    {
        mRootNode.SetActive(true);
    }
    /// <summary>
    /// 隐藏进度条界面
    /// </summary>
    public void Hide()
    {
        mRootNode.SetActive(false);
        // Resets the stored value as well as the bar, so a later AddProgress starts from zero
        // instead of the old total.
        SetProgress(0);
    }
    /// <summary>
    /// 加载完成后在UI界面显示开始游戏按钮
    /// </summary>
    /// <param name="callBack"></param>
    public void LoadFinish(Action callBack)
    {
        mClickEvent = callBack;
        mEntryButton.gameObject.SetActive(true);
        // Reverses the state set in Start: the button is shown and the bar is hidden.
        mProgress.gameObject.SetActive(false);
    }
    /// <summary>
    /// 点击开始游戏按钮，直接进入游戏
    /// </summary>
    public void ButtonClickEvent(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();
        // Any other key plays only the click sound.
        switch (parameter)
        {
            case "ageTip":          //游戏适合年龄提醒
                DialogManager.Instance.CreateDialog(Constant.SuitableAgeDialog);
                break;
            case "questionTip":     //为了公平，出题人疑问提示
                DialogManager.Instance.CreateDialog(Constant.FeedBackQuestionDialog);
                break;
            case "enterGame":
                //点击进入游戏
                mClickEvent?.Invoke();
                break;
        }
    }
}

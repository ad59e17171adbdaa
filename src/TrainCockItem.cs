/*
 * Drives one cock walking around the training area, inside the rectangle handed in by its creator.
 * InitCockItem records the borders, finds the user's training record for the cock, spawns its
 * model with an entry effect, and hands off to InitCockAi. InitCockAi either marks the cock tired
 * and idles it, or starts a DOTween loop. Each loop moves in a straight line to a random point,
 * plays a random jump, waits two seconds, and calls InitCockAi again, so the tired check reruns
 * after every trip. Clicking asks the server for exp, and success reawakens a tired cock.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class TrainCockItem : BaseDialog
{
    public Transform mCockRoot;

    private long mCockID;
    private Animator mAnimator;
    private TrainCockInfo mTrainCockInfo;
    /// <summary>
    /// The limit is read from config TrainCockMaxTotalTime. Once the record's normalSpeedTime
    /// reaches it, the cock tires unless the double-speed countdown is running.
    /// </summary>
    private long mMaxTime;
    /// <summary>
    /// Every loop adds one sequence here, so the list grows until StopDoTween kills and clears them
    /// all. OnDestroy calls StopDoTween so no tween keeps moving this transform after destruction.
    /// </summary>
    private List<Sequence> mSeqs = new List<Sequence>();
    private bool mIsTired;
    private float mLeftBorder;
    private float mRightBorder;
    private float mTopBorder;
    private float mBottomBorder;
    /// <summary>
    /// Speed in world units per second: a 1.5-unit trip lasts 1.5 / 0.3 = 5 seconds.
    /// </summary>
    private float mMoveSpeed = 0.3f;
    private bool mIsDestroy;
    /// <summary>
    /// The base scale; StartExecAi multiplies it by a signed x to face the cock left or right.
    /// </summary>
    private float mScale = 0.35f;
    private Vector2 TargetPoint
    {
        get;
        set;
    }

    void Start()
    {

    }

    void OnDestroy()
    {
        StopDoTween();
    }

    private void StopDoTween()
    {
        for (int i = 0; i < mSeqs.Count; i++)
        {
            mSeqs[i].Kill();
        }

        mSeqs.Clear();
    }

    override protected void Update()
    {
        base.Update();

        var tmpPos = transform.position;
        // Copies y into z every frame, so the item's depth follows its height on screen.
        transform.position = new Vector3(tmpPos.x, tmpPos.y, tmpPos.y);
    }

    public void InitCockItem(long cockUID, float leftBorder, float rightBorder, float topBorder, float bottonBorder)
    {
        mCockID = cockUID;
        mLeftBorder = leftBorder;
        mRightBorder = rightBorder;
        mTopBorder = topBorder;
        mBottomBorder = bottonBorder;

        mMaxTime = StaticDataInterface.Configs.GetLongDataById("TrainCockMaxTotalTime");

        // An unknown cock, or one with no training record, returns before anything is spawned or
        // animated.
        if (!UserModel.Instance.mCocks.ContainsKey(mCockID))
        {
            return;
        }

        foreach (var tmp in UserModel.Instance.mTrainCocks)
        {
            if (tmp.Value.cockUID == cockUID)
            {
                mTrainCockInfo = tmp.Value;
                break;
            }
        }

        if (mTrainCockInfo == null)
        {
            return;
        }

        // Order matters: InitCock must assign mAnimator before PlayCockAnim and InitCockAi can
        // drive it.
        InitCock();

        //入场动画
        PlayCockAnim(0);

        InitCockAi();
    }

    private void InitCock()
    {
        //实例化模型
        var cockInfo = UserModel.Instance.mCocks[mCockID];
        var cockCsv = StaticDataInterface.Cocks.GetCock(cockInfo.ID);

        var obj = UnityEngine.Object.Instantiate(ResourceManager.Instance.LoadResource<GameObject>($"Prefab/Cock/{cockCsv.Model}"));
        obj.transform.SetParent(mCockRoot);
        obj.transform.localPosition = Vector3.zero;

        //进场特效
        var effect = UnityEngine.Object.Instantiate(Resources.Load<GameObject>($"Prefab/Effect/ShanXian"));
        effect.transform.SetParent(mCockRoot);
        var pos = obj.transform.position;
        pos.z = -1;
        effect.transform.position = pos;
        effect.transform.localScale = Vector3.one;

        // The entry effect is removed by a one-shot scheduled callback, so it does not stay under
        // mCockRoot.
        StartSchedulerOnce(() =>
        {
            UnityEngine.Object.Destroy(effect);
        }, 1);

        //获取动画组件
        mAnimator = obj.GetComponent<Animator>();

        // The first random point doubles as the spawn position; InitCockAi picks a fresh one
        // before walking.
        SetTargetPoint();

        //初始化位置和缩放
        transform.position = new Vector3(TargetPoint.x, TargetPoint.y, 0);
        transform.localScale = Vector3.one * mScale;
    }

    private void InitCockAi()
    {
        var trainCsv = StaticDataInterface.Train.GetTrain(UserModel.Instance.mTrainLevel);

        // Without a training row for the user's training level, nothing changes, and a loop that
        // called here ends.
        if (trainCsv == null)
        {
            return;
        }

        //公鸡疲劳状态
        var cockInfo = UserModel.Instance.mCocks[mTrainCockInfo.cockUID];
        // A cock at or above the training level's CockMaxLevel is always tired. Below that level,
        // a running double-speed countdown keeps it moving; otherwise it moves only while
        // normalSpeedTime is under mMaxTime. For example, 3599 against 3600 keeps moving, while
        // 3600 tires.
        if (cockInfo.level >= trainCsv.CockMaxLevel)
        {
            StopDoTween();
            mIsTired = true;
            PlayCockAnim(-1);
        }
        else
        {
            if (UserModel.Instance.mTrainDoubleDownTime > 0)
            {
                mIsTired = false;
                SetTargetPoint();
                StartExecAi();
            }
            else if (mTrainCockInfo.normalSpeedTime < mMaxTime)
            {
                mIsTired = false;
                SetTargetPoint();
                StartExecAi();
            }
            else
            {
                StopDoTween();
                mIsTired = true;
                PlayCockAnim(-1);
            }
        }
    }

    private void SetTargetPoint()
    {
        float x = RandomHelper.RandomRange(mLeftBorder, mRightBorder);
        float y = RandomHelper.RandomRange(mBottomBorder, mTopBorder);
        TargetPoint = new Vector3(x, y, 0);
    }

    private void StartExecAi()
    {
        //移动动画
        PlayCockAnim(1);

        //左右翻转
        var x = TargetPoint.x > transform.position.x ? -1 : 1;
        // Faces the target: a point to the right gives x of -1, which mirrors the model.
        transform.localScale = new Vector3(x, 1, 1) * mScale;

        float duration = Vector2.Distance(TargetPoint, transform.position) / mMoveSpeed;
        var seq = DOTween.Sequence();
        seq.Append(transform.DOMove(TargetPoint, duration).SetEase(Ease.Linear));

        // RandomHelper picks the animation index. Values 2 and 3 are the jump triggers; any other
        // value falls to PlayCockAnim's idle branch.
        seq.AppendCallback(() =>
        {
            //降智、攻击动画
            PlayCockAnim(RandomHelper.RandomRange(2, 4));
        });

        // A two-second pause after the jump before the state is checked again.
        seq.AppendInterval(2);

        seq.AppendCallback(() =>
        {
            InitCockAi();
        });

        mSeqs.Add(seq);
    }

    private void PlayCockAnim(int index)
    {
        // Index 0 is the entry fight pose, 1 is moving, and 2 and 3 are one-shot jump triggers.
        // Any other index, such as -1 when tired, clears both bools.
        if (index == 0)
        {
            mAnimator.SetBool("Fighting", true);
        }
        else if (index == 1)
        {
            mAnimator.SetBool("Moving", true);
        }
        else if (index == 2)
        {
            mAnimator.SetTrigger("JumpBack");
        }
        else if (index == 3)
        {
            mAnimator.SetTrigger("JumpAttack");
        }
        else
        {
            mAnimator.SetBool("Fighting", false);
            mAnimator.SetBool("Moving", false);
        }
    }

    public long GetTrainCockUID()
    {
        return mCockID;
    }

    /// <summary>
    /// Only a tired cock restarts, and TargetPoint is not renewed. It therefore first makes a
    /// zero-length move to the point it already stands on, jumps, and pauses; InitCockAi then
    /// decides whether it stays awake.
    /// </summary>
    public void ActiveCock()
    {
        if (!mIsTired)
        {
            return;
        }

        mIsTired = false;

        StartExecAi();
    }

    public void SetIsInvalid()
    {
        mIsDestroy = true;
    }

    //点击事件
    public void ClickEvent()
    {
        // Items flagged by SetIsInvalid no longer send exp requests.
        if (mIsDestroy)
        {
            return;
        }

        ApiHelper.ReceiveTrainCockExp(mCockID, (errCode, addExp) =>
        {
            // On a failed request the cock stays as it is and no message goes out.
            if (errCode != (int)ReturnType.SUCCESS)
            {
                return;
            }

            ActiveCock();

            //刷新直升列表
            MessageManager.Instance.EmitMessage(Constant.MSG_ADD_COCK_EXP_NOTIFY, mCockID, addExp);
        });
    }
}

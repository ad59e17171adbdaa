/*
 * One egg target in the catch game, set up in one of three ways. An ads egg sits at a fixed point.
 * A guide egg carries a selection flag. A running egg has its type drawn by weight from the
 * current catch level. A running egg enters from beyond the left or right screen edge and runs
 * between free end points under PointRoot. At each stop it plays a random idle or jump animation,
 * and after two or three stops it runs off the nearer edge and destroys itself. Its DOTween
 * sequences pause and resume on the catch pause and play messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CatchCockItem : BaseDialog, IMessageHandler
{
    private float mMoveSpeed = 1.5f;
    /// <summary>
    /// The distance beyond the screen edge at which an egg spawns and exits.
    /// </summary>
    private float mMoveOffX = 2f;

    public GameObject mEggRoot;
    public GameObject mSelectObj;

    public Transform mLeftPoint;
    public Transform mRightPoint;
    public Transform mTopPoint;
    public Transform mBottomPoint;

    private AnimatorHelper mAnimatorHelper;
    private List<string> mAnimNames = new List<string>() { "Idle", "Jump" };

    private Transform PointRoot;
    private Transform CockRoot;

    public int EggID
    {
        get; set;
    }

    private int mChangeAiTimes;

    private float mMinY;
    private float mMaxY;

    /// <summary>
    /// Every movement sequence is kept here so that pause, play and destroy reach all of them;
    /// finished sequences are not removed.
    /// </summary>
    private List<Sequence> mSeqs = new List<Sequence>();
    private float mScale = 0.8f;

    public Vector2 TargetPoint
    {
        get; set;
    }

    public Quaternion mCockRotation
    {
        get
        {
            return mCockIconSprite.transform.rotation;
        }
    }

    public SpriteRenderer mCockIconSprite
    {
        get; set;
    }

    private void Start()
    {

    }

    /// <summary>
    /// Only eggs set up through InitItem register for these messages. The calls go through
    /// mAnimatorHelper, which CreateEgg adds only when the egg sprite has an Animator.
    /// </summary>
    public void MessageCallbackHandler(string route, object msg0, object msg1, object msg2)
    {
        if (route == Constant.MSG_NOFITY_CATCH_COCK_ITEM_PAUSE)
        {
            for (int i = 0; i < mSeqs.Count; i++)
            {
                mSeqs[i].Pause();
            }
            mAnimatorHelper.Pause();
        }
        else if (route == Constant.MSG_NOFITY_CATCH_COCK_ITEM_PLAY)
        {
            for (int i = 0; i < mSeqs.Count; i++)
            {
                mSeqs[i].Play();
            }
            mAnimatorHelper.GoOnPlay();
        }
    }

    private void OnDestroy()
    {
        for (int i = 0; i < mSeqs.Count; i++)
        {
            mSeqs[i].Kill(false);
        }
        mSeqs.Clear();
        MessageManager.Instance.RemoveListenerAll(this);
    }

    protected override void Update()
    {
        base.Update();
        Vector3 pos = transform.position;
        // Copying y into z gives lower eggs a smaller z. For example, y = -1 gives z = -1, which
        // puts the egg nearer a camera looking along +z than an egg at y = 2.
        transform.position = new Vector3(pos.x, pos.y, pos.y);
    }

    public void InitAdsEgg()
    {
        // The ads egg always uses this fixed spawn point and the gold egg id and prefab, and it
        // plays an appear flash.
        transform.position = new Vector3(0, 2.72f, 0);
        EggID = Constant.Gold_Egg_ID;
        CreateEgg("Prefab/Egg/GoldEgg/GoldEgg");
        mAnimatorHelper.Play("Idle");
        PlayAppearEffect();
    }

    public void InitGuideEgg(int showEggID, int guideEggID)
    {
        // In guide mode EggID holds the guide egg's own id; the show id only picks the prefab.
        EggID = guideEggID;
        CreateEgg(String.Format("Prefab/Egg/{0}/egg{1}", showEggID, showEggID));
        CreateSelectFlag();
        mAnimatorHelper.Play("Idle");
    }

    public void InitCockItem(Transform pointRoot, Transform cockRoot, float bornMinY, float bornMaxY)
    {
        InitItem(pointRoot, cockRoot, bornMinY, bornMaxY);

        List<int> cockEggs = new List<int>();
        List<int> eggWeight = new List<int>();
        foreach (int eggID in StaticDataInterface.Catch.GetCatchEggs(UserModel.Instance.mCatchLevel))
        {
            Static_Egg_t eggData = StaticDataInterface.Egg.GetEgg(eggID);
            if (eggData != null)
            {
                cockEggs.Add(eggID);
                eggWeight.Add(eggData.Weight);
            }
        }

        // Only eggs with data are kept, each id beside its weight.
        EggID = RandomHelper.RandomItemByWeights(cockEggs, eggWeight);

        // If the drawn id has no data, the method returns before any prefab, animation or movement
        // is set up, although the egg is already placed and listening.
        if (null == StaticDataInterface.Egg.GetEgg(EggID))
            return;

        CreateEgg(String.Format("Prefab/Egg/{0}/Egg{1}", EggID, EggID));

        mAnimatorHelper.Play("Run");
        InitCockAi();
    }

    private void InitItem(Transform pointRoot, Transform cockRoot, float bornMinY, float bornMaxY)
    {
        MessageManager.Instance.AddListener(Constant.MSG_NOFITY_CATCH_COCK_ITEM_PAUSE, this);
        MessageManager.Instance.AddListener(Constant.MSG_NOFITY_CATCH_COCK_ITEM_PLAY, this);

        PointRoot = pointRoot;
        CockRoot = cockRoot;

        // With the upper bound excluded, this draws 0 to 99, so half of the values pick the left
        // side.
        bool isLeft = (UnityHelper.RandomRange(0, 100) >= 50);
        float rangeY = UnityHelper.RandomRange(bornMinY, bornMaxY);

        if (isLeft)
        {
            // Viewport (0,0) maps to the bottom-left world corner and (1,1) to the top-right, so
            // the egg starts mMoveOffX beyond one side at a random height in the spawn band.
            Vector3 leftBottom = Camera.main.ViewportToWorldPoint(Vector2.zero);
            transform.position = new Vector3(leftBottom.x - mMoveOffX, rangeY, 0);
        }
        else
        {
            Vector3 rightTop = Camera.main.ViewportToWorldPoint(Vector2.one);
            transform.position = new Vector3(rightTop.x + mMoveOffX, rangeY, 0);
        }

        // The stop counter and the y band are kept for EndExecAi, which picks the exit height from
        // the same band.
        mChangeAiTimes = 0;
        mMinY = bornMinY;
        mMaxY = bornMaxY;
    }

    private void InitCockAi()
    {
        // All end points are gathered, then every point another egg under CockRoot is heading to
        // is dropped. If this egg is itself under CockRoot, its own last point is dropped too, so
        // it moves somewhere new.
        List<Vector2> endPointList = new List<Vector2>();
        foreach (Transform endPoint in PointRoot)
        {
            endPointList.Add(new Vector2(endPoint.position.x, endPoint.position.y));
        }

        foreach (Transform item in CockRoot)
        {
            CatchCockItem cockItem = item.gameObject.GetComponent<CatchCockItem>();
            if (cockItem == null)
                continue;

            if (endPointList.Contains(cockItem.TargetPoint))
            {
                endPointList.Remove(cockItem.TargetPoint);
            }
        }

        // RandomRange excludes its upper bound, so every free end point can be picked.
        TargetPoint = endPointList[UnityHelper.RandomRange(0, endPointList.Count)];

        StartExecAi();
    }

    private void StartExecAi()
    {
        mAnimatorHelper.Play("Run");

        float rightX = TargetPoint.x > transform.position.x ? -1 : 1;
        // The x scale is -0.8 when the target lies to the right and 0.8 otherwise, mirroring the
        // egg by direction of travel. IsHitRange reads this sign.
        transform.localScale = new Vector3(rightX, 1, 1) * mScale;

        // Duration is distance at 1.5 units per second, so a 3-unit run takes 2 s at constant
        // speed.
        float time = Vector2.Distance(TargetPoint, transform.position) / mMoveSpeed;

        Sequence seq = DOTween.Sequence();

        seq.Append(transform.DOMove(TargetPoint, time).SetEase(Ease.Linear));
        seq.AppendCallback(() =>
        {
            // The counter rises at each stop, and the threshold is drawn fresh each time as 2 or
            // 3. So the first stop never ends the run, the second ends it depending on the draw,
            // and the third always does.
            mChangeAiTimes++;
            // The random animation's completion callback starts the next leg, so the egg stands
            // still until the animation reports that it is done.
            mAnimatorHelper.Play(mAnimNames[UnityHelper.RandomRange(0, mAnimNames.Count)], () =>
            {
                if (mChangeAiTimes >= UnityHelper.RandomRange(2, 4))
                {
                    EndExecAi();
                }
                else
                {
                    InitCockAi();
                }
            });
        });

        mSeqs.Add(seq);
    }

    private void EndExecAi()
    {
        Vector3 leftBottom = Camera.main.ViewportToWorldPoint(Vector2.zero);
        Vector3 rightTop = Camera.main.ViewportToWorldPoint(Vector2.one);

        // The exit heads to the nearer side. With edges at -5 and 5 and the egg at x = 1, disLeft
        // is 6 and disRight is 4, so it runs right to x = 7.
        float disLeft = transform.position.x - leftBottom.x;
        float disRight = rightTop.x - transform.position.x;

        float rangeY = UnityHelper.RandomRange(mMinY, mMaxY);

        if (disLeft < disRight)
        {
            TargetPoint = new Vector2(leftBottom.x - mMoveOffX, rangeY);
        }
        else
        {
            TargetPoint = new Vector2(rightTop.x + mMoveOffX, rangeY);
        }

        mAnimatorHelper.Play("Run");

        float rightX = TargetPoint.x > transform.position.x ? -1 : 1;
        transform.localScale = new Vector3(rightX, 1, 1) * mScale;

        float time = Vector2.Distance(TargetPoint, transform.position) / mMoveSpeed;

        Sequence seq = DOTween.Sequence();

        seq.Append(transform.DOMove(TargetPoint, time).SetEase(Ease.Linear));
        seq.AppendCallback(() =>
        {
            // Reaching the off-screen point destroys the egg; its OnDestroy then kills the
            // sequences and removes the listeners.
            RemoveCock();
        });

        mSeqs.Add(seq);
    }

    private void CreateEgg(string eggPath)
    {
        GameObject eggObj = GameObject.Instantiate(ResourceManager.Instance.LoadResource<GameObject>(eggPath));
        eggObj.transform.SetParent(mEggRoot.transform);
        eggObj.transform.localScale = Vector3.one;
        eggObj.transform.localPosition = Vector3.zero;
        // The first SpriteRenderer found in the prefab becomes the egg's icon, and mCockRotation
        // reads it. Without one, no AnimatorHelper is added.
        mCockIconSprite = eggObj.GetComponentInChildren<SpriteRenderer>();
        if (mCockIconSprite == null)
            return;
        
        Animator animator = mCockIconSprite.GetComponent<Animator>();
        if (animator != null)
        {
            // The AnimatorHelper is added only when the icon also carries an Animator; every Play,
            // Pause and GoOnPlay call in this class goes through it.
            mAnimatorHelper = animator.gameObject.AddComponent<AnimatorHelper>();
        }
    }

    private void CreateSelectFlag()
    {
        GameObject selectObj = GameObject.Instantiate(mSelectObj);
        selectObj.transform.SetParent(mEggRoot.transform);
        selectObj.transform.localScale = Vector3.one;
        // The flag sits 1.2 above the egg root and 0.1 lower in z.
        selectObj.transform.localPosition = new Vector3(0, 1.2f, -0.1f);
    }

    private void PlayAppearEffect()
    {
        GameObject effect = GameObject.Instantiate(Resources.Load<GameObject>("Prefab/Effect/ShanXian"));
        effect.transform.SetParent(mEggRoot.transform);
        // The flash is placed in world space one unit below the egg at z = -1, and a one-shot
        // scheduler destroys it after a delay of 1.
        effect.transform.position = new Vector3(transform.position.x, transform.position.y - 1, -1);
        effect.transform.localScale = Vector3.one;
        StartSchedulerOnce(() =>
        {
            Destroy(effect);
        }, 1);
    }

    public IEnumerator Hited()
    {
        // Hit handling is removal only; Destroy takes effect at the end of the frame.
        RemoveCock();
        yield break;
    }

    public bool IsHitRange(Vector3 pos)
    {
        // A positive x scale means the egg is not mirrored, so the left marker holds the smaller
        // x. When mirrored, the markers swap sides, so the bounds swap too. If the markers sit at
        // x = 2 and x = 4, then x = 3 passes either way.
        if (transform.localScale.x > 0)
        {
            if (pos.x < mLeftPoint.position.x)
                return false;
            if (pos.x > mRightPoint.position.x)
                return false;
        }
        else
        {
            if (pos.x < mRightPoint.position.x)
                return false;
            if (pos.x > mLeftPoint.position.x)
                return false;
        }

        // Unlike the x test, the y test does not depend on mirroring.
        if (pos.y < mBottomPoint.position.y)
            return false;
        if (pos.y > mTopPoint.position.y)
            return false;

        return true;
    }

    private void RemoveCock()
    {
        Destroy(gameObject);
    }
}

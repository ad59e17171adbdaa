/*
 * Runs one shot of the catch game. EmitBullet aims the bullet, pauses the round and broadcasts a
 * pause. NearCamera then tweens the bullet and the main camera to the target while a scheduler
 * halves the orthographic size. On arrival the hit effect plays, and the optional callback
 * receives the target, the zoom factor and FarCamera as its continuation; without a callback,
 * FarCamera runs directly. FarCamera returns the camera to the origin and its stored size, then
 * resumes play and allows the next shot. InitBullet should precede EmitBullet so that
 * mOriginalSize holds the unzoomed size.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletController : BaseDialog
{
    private float mBulletSpeed = 15f;
    private float mCameraSizeScale = 0.5f;
    /// <summary>
    /// Every tween started here is stored so that ClearTweener can kill them all on reset or
    /// destroy.
    /// </summary>
    private List<Tweener> mTweenerList = new List<Tweener>();

    public GameObject mHitEffect;

    public SpriteRenderer mBulletIcon;

    private Vector3 mTargetPosition;

    private float mOriginalSize;

    /// <summary>
    /// False from the start of a flight until FarCamera finishes restoring the camera.
    /// </summary>
    private bool mIsCanEmit;

    private Action<Vector3, float, Action> mCallBack;

    private void Start()
    {
        mIsCanEmit = true;
    }

    private void OnDestroy()
    {
        ClearTweener();
    }

    private void ClearTweener()
    {
        for (int i = 0; i < mTweenerList.Count; i++)
        {
            if (mTweenerList[i] != null)
            {
                mTweenerList[i].Kill(false);
            }
        }
        mTweenerList.Clear();
    }

    public bool IsCanEmit()
    {
        if (RunningManager.Instance.mCatchProgressType != CatchProgressType.Playing)
            return false;

        return mIsCanEmit;
    }

    public void InitBullet()
    {
        gameObject.SetActive(true);
        mBulletIcon.color = new Color(1, 1, 1, 1);
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localScale = Vector3.one;
        // Captured before any zoom. Both NearCamera and FarCamera scale from this value, so
        // capturing it mid-zoom would record a shrunken size.
        mOriginalSize = Camera.main.orthographicSize;
        ClearTweener();
    }

    public void EmitBullet(Vector3 targetPosition, Action<Vector3, float, Action> callBack = null)
    {
        mCallBack = callBack;
        // The target keeps the bullet's own z so that the angle and the flight stay in the
        // bullet's plane.
        mTargetPosition = new Vector3(targetPosition.x, targetPosition.y, transform.position.z);
        // Vector3.Angle is unsigned, from 0 to 180, so it is negated for targets to the right. A
        // target up and to the right at 45 degrees gives -45, which turns the bullet clockwise
        // toward it.
        float angle = Vector3.Angle(Vector3.up, mTargetPosition - transform.position);
        if (mTargetPosition.x > transform.position.x)
            angle = -angle;
        transform.localEulerAngles = new Vector3(0, 0, angle);
        RunningManager.Instance.mCatchProgressType = CatchProgressType.Pause;
        MessageManager.Instance.EmitMessage(Constant.MSG_NOFITY_CATCH_COCK_ITEM_PAUSE);

        NearCamera();

        //统计-点击次数统计
        DataAnalyticsManager.Instance.CatchData(1);
        //音效-小工具射击
        AudioManager.Instance.PlaySound("Sound/Shoot");
    }

    private void NearCamera()
    {
        mIsCanEmit = false;
        // Flight time is distance over speed, so a target 7.5 units away takes 0.5 s at speed 15.
        // The camera move and the zoom share this time, so all three end together.
        float time = Vector3.Distance(mTargetPosition, transform.position) / mBulletSpeed;
        Tweener tweener = transform.DOMove(new Vector3(mTargetPosition.x, mTargetPosition.y, transform.position.z), time).SetEase(Ease.Linear);
        mTweenerList.Add(tweener);

        Tweener cameraTweener = Camera.main.transform.DOMove(new Vector3(mTargetPosition.x, mTargetPosition.y, Camera.main.transform.position.z), time).SetEase(Ease.Linear);
        mTweenerList.Add(cameraTweener);

        float curSize = mOriginalSize;
        float tarSize = mOriginalSize * mCameraSizeScale;

        // With an original size of 5, the target size is 2.5; over 0.5 s the size drops by 5 per
        // second, applied each frame by the scheduler.
        float speed = (curSize - tarSize) / time;
        long scheduleID = 0;
        scheduleID = StartScheduler(() =>
        {
            curSize -= speed * Time.deltaTime;
            // On reaching the target size, the size is snapped to it exactly, the hit sequence
            // starts, and the closure removes its own scheduler through the captured scheduleID.
            if (curSize <= tarSize)
            {
                Camera.main.orthographicSize = tarSize;
                StartCoroutine(Arrived());
                RemoveScheduler(scheduleID);
            }
            else
            {
                Camera.main.orthographicSize = curSize;
            }
        });
    }

    private void FarCamera()
    {
        float time = 0.5f;
        Tweener cameraTweener = Camera.main.transform.DOMove(new Vector3(0, 0, Camera.main.transform.position.z), time).SetEase(Ease.Linear);
        mTweenerList.Add(cameraTweener);

        // The zoom-out speed is computed from the current size so that it spans the same 0.5 s as
        // the camera's move back to the origin.
        float speed = (mOriginalSize - Camera.main.orthographicSize) / time;

        float curSize = Camera.main.orthographicSize;

        long scheduleID = 0;
        scheduleID = StartScheduler(() =>
        {
            curSize += speed * Time.deltaTime;
            if (curSize >= mOriginalSize)
            {
                Camera.main.orthographicSize = mOriginalSize;
                // Play resumes only here: the state returns to Playing, the eggs are told to
                // resume, and IsCanEmit can return true again.
                RunningManager.Instance.mCatchProgressType = CatchProgressType.Playing;
                MessageManager.Instance.EmitMessage(Constant.MSG_NOFITY_CATCH_COCK_ITEM_PLAY);
                mIsCanEmit = true;
                RemoveScheduler(scheduleID);
            }
            else
            {
                Camera.main.orthographicSize = curSize;
            }
        });
    }

    private IEnumerator Arrived()
    {
        mBulletIcon.DOFade(0, 0.5f);
        AudioManager.Instance.PlaySound("Sound/Hit");
        GameObject effectObj = Instantiate(mHitEffect);
        effectObj.transform.SetParent(transform);
        effectObj.transform.localPosition = Vector3.zero;
        effectObj.transform.localScale = Vector3.one;
        AnimatorHelper animatorHelper = effectObj.AddComponent<AnimatorHelper>();
        yield return StartCoroutine(animatorHelper.PlayCoroutine("GongJi"));
        Destroy(effectObj);

        // The callback gets the zoom factor 1/0.5 = 2 and FarCamera to run when it is done;
        // without a callback, the camera returns at once.
        if (mCallBack != null)
            mCallBack(mTargetPosition, 1 / mCameraSizeScale, FarCamera);
        else
            FarCamera();
    }
}

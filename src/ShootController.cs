/*
 * Slingshot input for the catch game. Pointer down and drag move the leather pad to the pointer,
 * clamped by three limit markers. From there the code places an aim dot projected from the pad,
 * stretches and rotates the two band sprites, and turns the pad toward the dot. Pointer up resets
 * the pad and, unless a guide step is active or a shot cannot be made, fires the bullet at the
 * last aim point. During a guide, EndGuideIndex fires instead for selected step names. The
 * bullet's arrival is forwarded to CatchDialog.ShootCallBack along with the camera continuation.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class ShootController : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{

    public CatchDialog mCatchDialog;
    public BulletController mBulletController;

    public GameObject mAimDot;
    public GameObject mFirstLine;

    public SpriteRenderer mLeather;

    /// <summary>
    /// The pad's rest position, restored on release so that the bands snap back.
    /// </summary>
    private Vector3 mLeatherInitPosition;

    public SpriteRenderer mLeftLine;
    public SpriteRenderer mRightLine;

    public GameObject mLeftLineStartPoint;
    public GameObject mRightLineStartPoint;

    public GameObject mLeftLineEndPoint;
    public GameObject mRightLineEndPoint;

    public GameObject mLeftLimitAngle;
    public GameObject mRightLimitAngle;
    public GameObject mTopLimitAngle;

    public GameObject mInitForcePoint;

    /// <summary>
    /// The aim point captured on each press or drag; pointer up and guide steps fire at it.
    /// </summary>
    private Vector3 mTargetPoint;

    //LeatherPoint + mPowerFix + ((ForceOrigin-LeatherPoint) * mPowerScale)
    private Vector2 mPowerFix = Vector2.up * 6.5f;
    private float mPowerScale = 2.5f;

    void Start()
    {
        mAimDot.SetActive(false);
        mLeatherInitPosition = mLeather.transform.position;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (RunningManager.Instance.mCatchProgressType != CatchProgressType.Playing)
            return;

        if (!mBulletController.IsCanEmit())
            return;

        mAimDot.SetActive(true);
        mBulletController.InitBullet();
        Vector3 pos = Camera.main.ScreenToWorldPoint(eventData.position);
        // ScreenToWorldPoint keeps the camera's depth, so z is replaced with the pad's z to keep
        // the pad in its own plane.
        pos.z = mLeather.transform.position.z;
        UpdateLine(pos);
        mTargetPoint = mAimDot.transform.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (RunningManager.Instance.mCatchProgressType != CatchProgressType.Playing)
            return;

        if (!mBulletController.IsCanEmit())
            return;

        mAimDot.SetActive(true);

        Vector3 pos = Camera.main.ScreenToWorldPoint(eventData.position);
        pos.z = mLeather.transform.position.z;
        UpdateLine(pos);
        mTargetPoint = mAimDot.transform.position;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        mAimDot.SetActive(false);
        // The visual reset happens before any checks, so the pad snaps back even when firing is
        // then refused.
        mLeather.transform.rotation = Quaternion.Euler(0, 0, 0);
        UpdateLine(mLeatherInitPosition);

        // While a guide step is active, release does not fire; EndGuideIndex fires when that step
        // ends.
        if (GuideManager.Instance != null && GuideManager.Instance.GetCurGuideItem() != null)
            return;

        // Only End is checked here, but IsCanEmit below also requires Playing.
        if (RunningManager.Instance.mCatchProgressType == CatchProgressType.End)
            return;

        if (!mBulletController.IsCanEmit())
            return;

        mBulletController.EmitBullet(mTargetPoint, EmitCallBack);
        // After the reset, the aim dot reflects the pad at rest, so the stored target falls back
        // to the rest aim.
        mTargetPoint = mAimDot.transform.position;
    }

    public void EndGuideIndex(string parametr)
    {
        switch (parametr)
        {
            // Only these three step names fire; any other name does nothing. The shot uses the
            // last stored aim and does not check IsCanEmit or the progress state.
            case "guide102":
            case "guide105":
            case "guide807":
                mBulletController.EmitBullet(mTargetPoint, EmitCallBack);
                mAimDot.SetActive(false);
                mLeather.transform.rotation = Quaternion.Euler(0, 0, 0);
                UpdateLine(mLeatherInitPosition);

                break;
        }       
    }

    private void EmitCallBack(Vector3 pos, float cameraScale, Action callBack)
    {
        mCatchDialog.ShootCallBack(pos, cameraScale, callBack);
    }

    private void UpdateLine(Vector3 pos)
    {
        // The pad's x is held between the left and right markers, and its y is held no higher than
        // the top marker. There is no lower bound on y.
        if (pos.x < mLeftLimitAngle.transform.position.x)
        {
            pos.x = mLeftLimitAngle.transform.position.x;
        }
        if (pos.x > mRightLimitAngle.transform.position.x)
        {
            pos.x = mRightLimitAngle.transform.position.x;
        }
        if (pos.y > mTopLimitAngle.transform.position.y)
        {
            pos.y = mTopLimitAngle.transform.position.y;
        }

        mLeather.transform.position = pos;

        UpdateDots();

        // Each band's distance is divided by 3.24 times the parent's x scale and written as the
        // sprite's y size. With a parent scale of 1, a distance of 6.48 gives a size of 2.
        float itemLength = 3.24f * mLeftLine.transform.parent.localScale.x;

        float leftLineDis = Vector2.Distance(mLeftLineEndPoint.transform.position, mLeftLineStartPoint.transform.position);
        float rightLineDis = Vector2.Distance(mRightLineEndPoint.transform.position, mRightLineStartPoint.transform.position);

        mLeftLine.size = new Vector2(mLeftLine.size.x, leftLineDis / itemLength);
        mRightLine.size = new Vector2(mRightLine.size.x, rightLineDis / itemLength);

        Vector3 leftLineForward = mLeftLineStartPoint.transform.position - mLeftLineEndPoint.transform.position;
        leftLineForward.z = 0;
        // SignedAngle about the forward axis gives the counter-clockwise angle from up, so the
        // band's up axis points from its end point to its start point.
        mLeftLine.transform.rotation = Quaternion.Euler(0, 0, Vector3.SignedAngle(Vector3.up, leftLineForward, Vector3.forward));

        Vector3 rightLineForward = mRightLineStartPoint.transform.position - mRightLineEndPoint.transform.position;
        rightLineForward.z = 0;
        mRightLine.transform.rotation = Quaternion.Euler(0, 0, Vector3.SignedAngle(Vector3.up, rightLineForward, Vector3.forward));
    }

    private void UpdateDots()
    {
        Vector2 forceOrigin = mInitForcePoint.transform.position;
        Vector2 leatherPoint = mLeather.transform.position;

        float dis = Vector2.Distance(forceOrigin, leatherPoint);

        // The normalized direction times the distance is just the raw offset forceOrigin -
        // leatherPoint.
        Vector2 forceDir = (forceOrigin - leatherPoint).normalized * dis;

        // Example: with the origin at (0,0) and the pad at (0,-1), the offset (0,1) times 2.5 is
        // (0,2.5). Adding the fix (0,6.5) gives (0,9), so the dot lands at (0,8).
        Vector2 forceFinal = mPowerFix + forceDir * mPowerScale;

        float posX = leatherPoint.x + forceFinal.x;
        float posY = leatherPoint.y + forceFinal.y;

        mAimDot.transform.position = new Vector3(posX, posY, mAimDot.transform.position.z);

        Vector3 leatherForward = mAimDot.transform.position - mLeather.transform.position;
        leatherForward.z = 0;
        // The pad is then turned so that its up axis points at the aim dot.
        mLeather.transform.rotation = Quaternion.Euler(0, 0, Vector3.SignedAngle(Vector3.up, leatherForward, Vector3.forward));
    }
}

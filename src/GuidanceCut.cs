/*
 * Positions a highlight cutout over a target UI image and then shrinks it each frame toward that
 * target's size. Init reads the target's world corners and converts them into the local space of
 * the object named "Canvas". It centres the mask there, offsets the background against it and
 * records a padded goal size. Update then eases the mask's sizeDelta from its 1500×1500 start
 * toward that goal with SmoothDamp, keeping the damping velocities in the two fields between
 * frames.
 */
using UnityEngine;
using UnityEngine.UI;
public class GuidanceCut : MonoBehaviour
{
    protected Vector3[] corners = new Vector3[4];
    public Image mMaskImage;
    public GameObject mBg;
    private float mShrinkTime = 0.3f;
    private Vector2 mTargetSize;

    private float shrinkVelocityX, shrinkVelocityY;
    private Vector2 mStartSize;
    protected Vector4 center;
    void Start()
    {

    }
    public void Init(Image target, GuideShape guideShape, bool isShowMask = true)
    {

        // With no target the cutout is only hidden; the tint, position and goal size stay as they
        // were.
        if (target == null)
        {
            mMaskImage.enabled = false;
            return;
        }
        else
        {
            mMaskImage.enabled = true;
        }
        // Black at 0.6 alpha when the mask is shown, fully transparent otherwise.
        mBg.GetComponent<Image>().color = isShowMask ? new Color(0,0,0,0.6f) : new Color(0,0,0,0);
        GuidanceEventPenetrate penetrate  = GetComponentInChildren<GuidanceEventPenetrate>();
        if (penetrate != null)
        {
            penetrate.SetTargetImage(target);
        }
        Canvas canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        target.rectTransform.GetWorldCorners(corners);
        // GetWorldCorners returns bottom-left, top-left, top-right, bottom-right, so corners 0→3
        // give the width and corners 0→1 give the height.
        var width = Vector2.Distance(WorldToCanvasPos(canvas, corners[0]), WorldToCanvasPos(canvas, corners[3]));
        var height = Vector2.Distance(WorldToCanvasPos(canvas, corners[0]), WorldToCanvasPos(canvas, corners[1]));
        float centerX = corners[0].x + ((corners[3].x - corners[0].x) / 2);
        float centerY = corners[0].y + ((corners[1].y - corners[0].y) / 2);
        Vector3 conercenter = new Vector3(centerX, centerY, 0);
        Vector2 unipos = WorldToCanvasPos(canvas, conercenter);
        mMaskImage.rectTransform.anchoredPosition = unipos;
        // The background gets the negated local position of the mask, so it moves opposite to the
        // cutout's offset.
        mBg.transform.localPosition = -mMaskImage.rectTransform.localPosition;
        if(guideShape == GuideShape.Rect)
        {
            mTargetSize = new Vector2(width, height);
            mMaskImage.rectTransform.sizeDelta = new Vector2(1500, 1500);
        }
        else
        {
            // Any shape other than Rect uses a square of the larger side, e.g. 200×80 becomes
            // 200×200.
            var max = Mathf.Max(width,height);
            mTargetSize = Vector2.one * max;
            mMaskImage.rectTransform.sizeDelta = new Vector2(1500, 1500);
        }
               
        // Adds 50 units of padding on each axis, so 200×200 becomes 250×250.
        mTargetSize+=Vector2.one*50;
    }

    void Update()
    {
        // Only x is compared, so once x reaches the goal, y stops being updated as well.
        if (Mathf.Approximately(mMaskImage.rectTransform.sizeDelta.x, mTargetSize.x))
        {
            return;
        }
        var valueX = Mathf.SmoothDamp(mMaskImage.rectTransform.sizeDelta.x, mTargetSize.x, ref shrinkVelocityX, mShrinkTime);
        var valueY = Mathf.SmoothDamp(mMaskImage.rectTransform.sizeDelta.y, mTargetSize.y, ref shrinkVelocityY, mShrinkTime);
        if (!Mathf.Approximately(valueX, mTargetSize.x))
        {
            mMaskImage.rectTransform.sizeDelta = new Vector2(valueX, valueY);
        }
    }

    ///根据target相对于整个Canvas的坐标
    private Vector2 WorldToCanvasPos(Canvas canvas, Vector3 world)
    {
        Vector2 localPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, world, canvas.GetComponent<Camera>(), out localPos);
        return localPos;
    }
}

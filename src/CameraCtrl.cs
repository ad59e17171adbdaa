/*
 * Keeps the main camera framing every unit of both teams while the battle runs. Each frame,
 * UpdateCameraTarget finds the lowest and highest unit x, aims at their midpoint and derives an
 * orthographic size from the spread. Update then moves x and size toward those targets using
 * BattleContext's time delta, snapping to them when within one frame's step.
 */
using IXNOVIA.Combat;
using UnityEngine;
public class CameraCtrl : MonoBehaviour
{
    private static float CameraMoveSpeed = 3;

    private static float CameraMoveSpeedMax = 10;

    private static float CameraSizeChangeSpeed = 5;

    private float mCenterX;

    private float mCameraSize;


    private float mCameraFixSize = 1f;

    // Start is called before the first frame update
    void Start()
    {
        var canvasRectTransform = GetComponent<Canvas>().transform as RectTransform;

        var screenSize = canvasRectTransform.sizeDelta;

        if (screenSize.y > 1920)
        {
            mCameraFixSize = screenSize.y / 1920;
        }

        // The size scale is the screen's height-to-width ratio; a portrait 1080 by 1920 screen
        // gives about 1.78.
        mCameraFixSize = Screen.height * 1f / Screen.width;
    }

    // Update is called once per frame
    void Update()
    {
        if (BattleContext.Instance == null)
        {
            return;
        }

        // 已停止
        if (!BattleContext.Instance.mIsRunning)
        {
            return;
        }

        UpdateCameraTarget();

        var realPosition = Camera.main.transform.position;

        var diff1 = mCenterX - realPosition.x;
        var diff1Speed = CameraMoveSpeed * BattleContext.Instance.mTimeDelta;

        if (Mathf.Abs(diff1) <= diff1Speed)
        {
            realPosition.x = mCenterX;
        }
        else
        {
            // Farther targets are chased faster: the speed is twice the gap, so a gap of 4 gives
            // 8, passed through MathHelper.CompareNumber with CameraMoveSpeed and
            // CameraMoveSpeedMax.
            var newSpeed = Mathf.Abs(diff1) * 2;
            newSpeed = MathHelper.CompareNumber(CameraMoveSpeed, CameraMoveSpeedMax, newSpeed);
            realPosition.x += (diff1 / Mathf.Abs(diff1)) * newSpeed* BattleContext.Instance.mTimeDelta;
        }

        Camera.main.transform.position = realPosition;

        var diff2 = mCameraSize - Camera.main.orthographicSize;
        var diff2Speed = CameraSizeChangeSpeed * BattleContext.Instance.mTimeDelta;

        if (Mathf.Abs(diff2) <= diff2Speed)
        {
            Camera.main.orthographicSize = mCameraSize;
        }
        else
        {
            // Size changes at a constant rate of CameraSizeChangeSpeed per second, unlike the
            // distance-based x movement.
            Camera.main.orthographicSize += (diff2 / Mathf.Abs(diff2)) * diff2Speed;
        }
    }

    private void UpdateCameraTarget()
    {
        float maxX = float.MinValue;

        float minX = float.MaxValue;

        foreach (var unit in BattleContext.Instance.mSelfTeamList)
        {
            if (unit.mPosition.x > maxX)
            {
                maxX = unit.mPosition.x;
            }

            if (unit.mPosition.x < minX)
            {
                minX = unit.mPosition.x;
            }
        }

        foreach (var unit in BattleContext.Instance.mEnemyTeamList)
        {
            if (unit.mPosition.x > maxX)
            {
                maxX = unit.mPosition.x;
            }

            if (unit.mPosition.x < minX)
            {
                minX = unit.mPosition.x;
            }
        }

        mCenterX = (maxX + minX) / 2;

        // Spread plus a margin of 4, halved and scaled: units at -3 and 5 with a ratio of 1 give
        // (8 + 4) * 0.5 = 6, which is then passed to MathHelper.CompareNumber with 9.6 and 20.
        mCameraSize = (maxX - minX + 4f) * 0.5f * mCameraFixSize;
        mCameraSize = MathHelper.CompareNumber(9.6f, 20, mCameraSize);
    }
}

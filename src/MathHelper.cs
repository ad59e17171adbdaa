/*
 * Static math for Unity transforms and gameplay rules. It converts between directions and angles
 * in degrees, reads and writes Euler angles on a GameObject, and flattens vectors onto a plane. It
 * also compares or combines floats by a JudgeType or OperatorType, clamps numbers, and wraps
 * angles into 0 to 360.
 */
using UnityEngine;

public class MathHelper
{
    /// <summary>
    /// 通过方向向量获取物体旋转
    /// </summary>
    /// <param name="direction"></param>
    /// <returns></returns>
    public static float GetRotationByDirection(Vector3 direction)
    {
        // Vector3.Angle is unsigned, 0 to 180, and measures in the XY plane from up, with z
        // dropped. Negating for positive x and then wrapping spreads the result over 0 to 360:
        // (1,0,0) gives 90, then -90, then 270, while (-1,0,0) stays 90.
        float angel = Vector3.Angle(new Vector3(direction.x, direction.y, 0), Vector3.up);
        if (direction.x > 0)
        {
            angel *= -1;
        }

        return MathHelper.FixAngle(angel);
    }
    
    /// <summary>
    /// 根据角度获取方向向量
    /// </summary>
    /// <param name="rotation"></param>
    /// <returns></returns>
    public static Vector3 GetDirectionByRotation(float rotation)
    {
        // Rotates forward about the Y axis, so 0 gives (0,0,1) and 90 gives (1,0,0); this works in
        // the XZ plane, while GetRotationByDirection reads the XY plane.
        return Quaternion.Euler(new Vector3(0, rotation, 0)) * Vector3.forward;
    }

    public static void SetRotation(GameObject gameObject, float angel)
    {
        // Only the yaw changes; the x and z Euler angles are kept as read back from the current
        // quaternion.
        var vector = gameObject.transform.rotation.eulerAngles;
        vector.y = angel;
        gameObject.transform.rotation = Quaternion.Euler(vector);
    }

    public static float GetRotation(GameObject gameObject)
    {
        return gameObject.transform.rotation.eulerAngles.y;
    }

    public static void Fix2DRotation(GameObject gameObject)
    {
        var v3 = gameObject.transform.rotation.eulerAngles;
        // Forces the pitch to 90 while keeping the y and z Euler angles.
        v3.x = 90;
        gameObject.transform.rotation = Quaternion.Euler(v3);
    }

    /// <summary>
    /// 转换Vector3为平面向量->XZ
    /// </summary>
    /// <param name="vector"></param>
    /// <returns></returns>
    public static Vector3 ConvertFlatVectorXZ(Vector3 vector)
    {
        vector.y = 0;
        return vector;
    }

    /// <summary>
    /// 转换Vector3为平面向量->XY
    /// </summary>
    /// <param name="vector"></param>
    /// <returns></returns>
    public static Vector3 ConvertFlatVectorXY(Vector3 vector)
    {
        vector.z = 0;
        return vector;
    }

    /// <summary>
    /// 计算水平方向上的距离
    /// </summary>
    /// <param name="point1"></param>
    /// <param name="point2"></param>
    /// <returns></returns>
    public static float Vector3DistanceXZ(Vector3 point1, Vector3 point2)
    {
        return Vector3.Distance(new Vector3(point1.x, 0, point1.z), new Vector3(point2.x, 0, point2.z));
    }

    public static bool IsJudgeTrue(float left, float right, JudgeType judgeType)
    {
        switch (judgeType)
        {
            case JudgeType.GT:
                return left > right;
            case JudgeType.LT:
                return left < right;
            case JudgeType.E:
                return left == right;
            case JudgeType.GTE:
                return left >= right;
            case JudgeType.LTE:
                return left <= right;
            case JudgeType.NE:
                return left != right;
        }

        // Any JudgeType not listed above gives false.
        return false;
    }

    public static float GetOperatorResult(float oldValue, float operatorValue, OperatorType operatorType)
    {
        switch (operatorType)
        {
            case OperatorType.Increase:
                oldValue += operatorValue;
                break;
            case OperatorType.Reduce:
                oldValue -= operatorValue;
                break;
            case OperatorType.Multiply:
                oldValue *= operatorValue;
                break;
            case OperatorType.Divide:
                // This is float division, so dividing by zero yields infinity or NaN rather than
                // throwing; an unlisted OperatorType returns oldValue unchanged.
                oldValue /= operatorValue;
                break;
            case OperatorType.Equal:
                oldValue = operatorValue;
                break;
            case OperatorType.Modulo:
                oldValue %= operatorValue;
                break;
        }

        return oldValue;
    }

    /// <summary>
    /// Clamps num into [min, max]: min 0, max 10 and num 12 give 10. The min test runs first, so if
    /// min exceeds max, a low num gets min.
    /// </summary>
    public static float CompareNumber(float min, float max, float num)
    {
        if (num < min)
        {
            return min;
        }

        if (num > max)
        {
            return max;
        }

        return num;
    }

    public static int CompareNumber(int min, int max, int num)
    {
        if (num < min)
        {
            return min;
        }

        if (num > max)
        {
            return max;
        }

        return num;
    }

    public static long CompareNumber(long min, long max, long num)
    {
        if (num < min)
        {
            return min;
        }

        if (num > max)
        {
            return max;
        }

        return num;
    }

    public static float FixAngle(float angle)
    {
        // Adds 360 until the angle is non-negative, then takes the remainder: -30 gives 330, 725
        // gives 5 and 360 gives 0.
        while (angle < 0)
        {
            angle += 360;
        }

        return angle % 360;
    }

    public static bool IsVectorEqual(Vector3 v1, Vector3 v2)
    {
        // Compares x and y exactly, as floats, and ignores z.
        return v1.x == v2.x && v1.y == v2.y;
    }
}

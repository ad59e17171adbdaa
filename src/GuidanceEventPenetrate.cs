/*
 * Acts as a raycast filter that blocks input on this object everywhere except inside a target
 * image's rectangle.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 引导点击穿透脚本
/// </summary>
public class GuidanceEventPenetrate : MonoBehaviour, ICanvasRaycastFilter
{
    private Image targetImage;

    public void SetTargetImage(Image target)
    {
        this.targetImage = target;
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        // With no target set, the whole area blocks.
        if (targetImage == null) return true;
        return !RectTransformUtility.RectangleContainsScreenPoint(targetImage.rectTransform, sp, eventCamera);
    }
}

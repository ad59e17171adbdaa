// Stand-in for UnityEngine.Transform (hierarchy, TRS maths through the parent chain), RectTransform
// (stored layout values, rect from size and pivot) and RectTransformUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform mParent;
        [NonSerialized] internal readonly List<Transform> mChildren = new List<Transform>();
        Vector3 mLocalPosition;
        Quaternion mLocalRotation = Quaternion.identity;
        Vector3 mLocalScale = Vector3.one;

        public Vector3 localPosition
        {
            get { return mLocalPosition; }
            set { mLocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return mLocalRotation; }
            set { mLocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return mLocalScale; }
            set { mLocalScale = value; }
        }

        public Vector3 position
        {
            get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
            set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
            set { mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return mLocalRotation.eulerAngles; }
            set { mLocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale => mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale);

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value, true); }
        }

        /// <summary>
        /// Internal in this stub, whereas Unity's Transform.root is public.
        /// </summary>
        internal Transform root => mParent == null ? this : mParent.root;

        public int childCount => mChildren.Count;

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = mLocalPosition + mLocalRotation * Vector3.Scale(mLocalScale, p);
            return mParent == null ? local : mParent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (mParent != null)
            {
                p = mParent.InverseTransformPoint(p);
            }
            var v = Quaternion.Inverse(mLocalRotation) * (p - mLocalPosition);
            return new Vector3(Div(v.x, mLocalScale.x), Div(v.y, mLocalScale.y), Div(v.z, mLocalScale.z));
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == mParent)
            {
                return;
            }
            for (var p = parent; p != null; p = p.mParent)
            {
                if (p == this)
                {
                    Debug.LogError("SetParent: a transform cannot be its own ancestor.");
                    return;
                }
            }
            var go = gameObject;
            bool was = go.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            mParent?.mChildren.Remove(this);
            mParent = parent;
            parent?.mChildren.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = parent == null ? Vector3.one : parent.lossyScale;
                mLocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool now = go.activeInHierarchy;
            if (was != now)
            {
                Engine.OnActiveChanged(go, now);
            }
        }

        public Transform GetChild(int index) => mChildren[index];

        /// <summary>Finds a descendant by a name path ("a/b/c"), one direct child per segment.</summary>
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (var c in t.mChildren)
                {
                    if (c.name == part && !c.mDead)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        /// <summary>
        /// With no parent, this stub does nothing, whereas Unity moves a root object to the end of
        /// its scene's root order.
        /// </summary>
        public void SetAsLastSibling()
        {
            if (mParent != null)
            {
                mParent.mChildren.Remove(this);
                mParent.mChildren.Add(this);
            }
        }

        public void DetachChildren()
        {
            foreach (var c in mChildren.ToArray())
            {
                c.SetParent(null, true);
            }
        }

        public IEnumerator GetEnumerator() => mChildren.ToArray().GetEnumerator();
    }

    public sealed class RectTransform : Transform
    {
        Vector2 mAnchorMin = new Vector2(0.5f, 0.5f);
        Vector2 mAnchorMax = new Vector2(0.5f, 0.5f);
        Vector2 mSizeDelta = new Vector2(100f, 100f);
        Vector2 mPivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin
        {
            get { return mAnchorMin; }
            set { mAnchorMin = value; }
        }

        public Vector2 anchorMax
        {
            get { return mAnchorMax; }
            set { mAnchorMax = value; }
        }

        public Vector2 sizeDelta
        {
            get { return mSizeDelta; }
            set { mSizeDelta = value; }
        }

        public Vector2 pivot
        {
            get { return mPivot; }
            set { mPivot = value; }
        }

        Vector2 AnchorReference()
        {
            if (!(parent is RectTransform p))
            {
                return Vector2.zero;
            }
            var pr = p.rect;
            var a = new Vector2(mAnchorMin.x + (mAnchorMax.x - mAnchorMin.x) * mPivot.x, mAnchorMin.y + (mAnchorMax.y - mAnchorMin.y) * mPivot.y);
            return new Vector2(pr.x + pr.width * a.x, pr.y + pr.height * a.y);
        }

        public Vector2 anchoredPosition
        {
            get
            {
                var r = AnchorReference();
                return new Vector2(localPosition.x - r.x, localPosition.y - r.y);
            }
            set
            {
                var r = AnchorReference();
                localPosition = new Vector3(value.x + r.x, value.y + r.y, localPosition.z);
            }
        }

        public Rect rect
        {
            get
            {
                var size = mSizeDelta;
                if (parent is RectTransform p && (mAnchorMin.x != mAnchorMax.x || mAnchorMin.y != mAnchorMax.y))
                {
                    var ps = p.rect.size;
                    size = new Vector2(size.x + ps.x * (mAnchorMax.x - mAnchorMin.x), size.y + ps.y * (mAnchorMax.y - mAnchorMin.y));
                }
                return new Rect(-mPivot.x * size.x, -mPivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get
            {
                var a = anchoredPosition;
                return new Vector2(a.x - mSizeDelta.x * mPivot.x, a.y - mSizeDelta.y * mPivot.y);
            }
            set
            {
                var o = offsetMin;
                var d = new Vector2(value.x - o.x, value.y - o.y);
                mSizeDelta = new Vector2(mSizeDelta.x - d.x, mSizeDelta.y - d.y);
                var a = anchoredPosition;
                anchoredPosition = new Vector2(a.x + d.x * (1 - mPivot.x), a.y + d.y * (1 - mPivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get
            {
                var a = anchoredPosition;
                return new Vector2(a.x + mSizeDelta.x * (1 - mPivot.x), a.y + mSizeDelta.y * (1 - mPivot.y));
            }
            set
            {
                var o = offsetMax;
                var d = new Vector2(value.x - o.x, value.y - o.y);
                mSizeDelta = new Vector2(mSizeDelta.x + d.x, mSizeDelta.y + d.y);
                var a = anchoredPosition;
                anchoredPosition = new Vector2(a.x + d.x * mPivot.x, a.y + d.y * mPivot.y);
            }
        }

        /// <summary>Corners in world space: bottom-left, top-left, top-right, bottom-right.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            // A null array, or one shorter than four, throws here when a corner is stored, whereas
            // Unity logs an error and leaves the array as it was.
            var r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0));
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The point is put at the rectangle's z depth, not where the screen ray meets the
        /// rectangle's plane as in Unity, so a rectangle turned out of the screen plane gives a
        /// different point here.
        /// </summary>
        static Vector3 ScreenToWorld(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            if (cam == null)
            {
                return new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            }
            return cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z - cam.transform.position.z));
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = ScreenToWorld(rect, screenPoint, cam);
            // Always true in this stub, whereas Unity returns false when the screen ray does not
            // meet the rectangle's plane.
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            var local = rect.InverseTransformPoint(ScreenToWorld(rect, screenPoint, cam));
            localPoint = new Vector2(local.x, local.y);
            // Always true here, as above, where Unity can return false.
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var local);
            return rect.rect.Contains(local);
        }
    }
}

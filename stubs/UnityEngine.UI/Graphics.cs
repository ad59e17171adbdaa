// Stand-in for UnityEngine.UI graphics: Graphic, MaskableGraphic, Image, Text (value holders, no
// rendering). Values are properties so the engine's field fill leaves them alone.
using System;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        Color mColor = Color.white;

        public virtual Color color { get { return mColor; } set { mColor = value; } }
        public bool raycastTarget { get; set; } = true;
        public Material material { get; set; }
        public Canvas canvas => GetComponentInParent<Canvas>();
        public RectTransform rectTransform => transform as RectTransform;

        /// <summary>
        /// Does nothing here; Unity's Image resizes its rect to the sprite's pixel size.
        /// </summary>
        public virtual void SetNativeSize() { }
        public virtual void SetAllDirty() { }
    }

    public class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
    }

    public class Image : MaskableGraphic
    {
        Sprite mOverrideSprite;
        float mFillAmount = 1f;

        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get { return mOverrideSprite != null ? mOverrideSprite : sprite; } set { mOverrideSprite = value; } }
        public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
        public bool preserveAspect { get; set; }
    }

    public class Text : MaskableGraphic
    {
        string mText = "";

        public virtual string text { get { return mText; } set { mText = value ?? ""; } }
        public int fontSize { get; set; } = 14;
    }
}

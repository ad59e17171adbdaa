using UnityEngine;

public class SafeAreaFitter : MonoBehaviour
{
    void Awake () {

	}

    void Start()
    {
        if (PlatformHelper.IsNotch())
        {
            RectTransform tRreTrans = this.GetComponent<RectTransform>();
            Vector2 tMin = tRreTrans.offsetMin;
            Vector2 tMax = tRreTrans.offsetMax;

            // Lowers the top edge by 70 on notched devices.
            tRreTrans.offsetMax = new Vector2(tMax.x, tMax.y - 70);
        }
    }

    // Update is called once per frame
    void Update ()
    {
    }
}

/*
 * Adapts a camera designed for a 1080x1920 portrait screen to the device's aspect ratio once in
 * Awake, and rescales an optional background Transform to match. FixScreen picks the orthographic
 * or perspective path from the camera's projection. Only the Portrait case changes the camera,
 * while the background is rescaled for every orientation. The area and position helpers use the
 * camera that FixScreen stores, so they rely on Awake having run.
 */
using UnityEngine;

public class CameraAutoFix : MonoBehaviour {
	[SerializeField]
	private Transform background;//背景

    private float designOrthographicSize;
    private float designHeight ;
    private float designWidth ;
    private float designAspect;

    private Camera _camera;

	public void Awake()
	{
		FixScreen();
	}

    private void FixScreen()
    {
        ScreenOrientation designAutoRotation = Screen.orientation;

        _camera = this.gameObject.GetComponent<Camera>();
        bool isCamereOrthographic = _camera.orthographic;
        float screenAspect = (float)Screen.width / (float)Screen.height;

        designHeight = 1920.0f;
        designWidth = 1080.0f;
        // Design aspect is width over height: 1080 / 1920 = 0.5625.
        designAspect = designWidth / designHeight;
        if (isCamereOrthographic)
            OrthographicFix(designAutoRotation, screenAspect);
        else
            PerspectiveFix(designAutoRotation, screenAspect);
    }

    private void OrthographicFix(ScreenOrientation designAutoRotation , float aspect)
    {
        designOrthographicSize = 9.6f;
        float w = designOrthographicSize * designAspect;
        switch (designAutoRotation)
        {
            case ScreenOrientation.Portrait:
                {
                    if (aspect < designAspect)
                    {
                        // A narrower screen keeps the design width visible: for 1080x2340, aspect
                        // ≈ 0.4615 and w = 9.6 × 0.5625 = 5.4, so the size becomes 5.4 / 0.4615 ≈
                        // 11.7. Equal aspects leave the size set in the scene.
                        _camera.orthographicSize = w / aspect;
                    }
                    if (aspect > designAspect)
                    {
                        // A wider screen keeps the design half-height of 9.6 and shows extra width
                        // at the sides.
                        _camera.orthographicSize = designOrthographicSize;
                    }
                }
                break;
            case ScreenOrientation.PortraitUpsideDown:
                {

                }
                break;
            case ScreenOrientation.LandscapeLeft:
                {

                }
                break;
            case ScreenOrientation.LandscapeRight:
                {

                }
                break;
            case ScreenOrientation.AutoRotation:
                {

                }
                break;
        }

        if (background)
        {
            Vector3 s = background.localScale;
            // x and y grow by the ratio of the aspects; z is kept.
            float temp = designAspect / aspect;
            // At aspect 0.4615 the factor is 0.5625 / 0.4615 ≈ 1.219; on a wider screen it falls
            // below 1.
            background.localScale = new Vector3(s.x * temp, s.y * temp, s.z);
        }
    }

	private void PerspectiveFix(ScreenOrientation designAutoRotation, float aspect)
    {
        float designFOV = 10.0f;

        switch (designAutoRotation)
        {
            case ScreenOrientation.Portrait:
                {
                    if (aspect < designAspect)
                    {
                        // At aspect 0.4615 the design 10 degrees becomes about 12.19 degrees;
                        // wider screens keep the field of view set in the scene.
                        _camera.fieldOfView = designFOV * (designAspect / aspect);
                    }
                }
                break;

            case ScreenOrientation.PortraitUpsideDown:
                {

                }
                break;
            case ScreenOrientation.LandscapeLeft:
                {

                }
                break;
            case ScreenOrientation.LandscapeRight:
                {

                }
                break;
            case ScreenOrientation.AutoRotation:
                {

                }
                break;
        }

        if (background)
        {
            Vector3 s = background.localScale;
            // Both axes are then multiplied by how much the field of view grew, and y is further
            // divided by the screen aspect.
            float temp = s.x * (aspect / designAspect);
            background.localScale = new Vector3(
                temp * (_camera.fieldOfView / designFOV),
                temp / aspect * (_camera.fieldOfView / designFOV),
                s.z);
        }
    }

    /// <summary>
    /// 根据距离 获取当前相机的可视面积
    /// </summary>
    /// <param name="distance">摄像机距离某平面的距离</param>
    /// <returns></returns>
    public CamereArea GetCameraAreaWithDistance(float distance)
	{
		// Half the vertical field of view in radians, so the results are half extents: half the
		// visible height and half the visible width at that distance.
		float angle = _camera.fieldOfView * Mathf.Deg2Rad * 0.5f;
		float cameraAspecr = _camera.aspect;
		
		float height = distance * Mathf.Tan(angle);
        float width = height * cameraAspecr;

        CamereArea area = new CamereArea (){
            height = height,
            width = width
        };
        return area;
	}

	public Vector3 ConvertWordPositionToCameraPosition(Vector3 wordPosition, float aimZ)
	{
		// x and y are scaled by the ratio of visible extents at aimZ and at the point's own depth,
		// and z is kept; a target twice as far away doubles x and y.
		CamereArea currentCameraCameraArea = this.GetCameraAreaWithDistance(wordPosition.z - this._camera.transform.position.z);
		CamereArea destCameraArea = this.GetCameraAreaWithDistance(aimZ - this._camera.transform.position.z);

		float ratioHeight = destCameraArea.height / currentCameraCameraArea.height;
		float ratioWidth = destCameraArea.width / currentCameraCameraArea.width;

		float posX = wordPosition.x * ratioWidth;
		float posY = wordPosition.y * ratioHeight;

		return new Vector3(posX, posY, wordPosition.z);
	}

	public struct CamereArea
	{
		public float height;
		public float width;
        public override string ToString()
        {
            return "(height:" + height + ";width:" + width +")";
        }
    }
}

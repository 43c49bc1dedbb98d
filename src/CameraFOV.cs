using UnityEngine;

/// <summary>
/// Keeps the horizontal view of the design aspect ratio. Beyond the tolerance band it letterboxes
/// or pillarboxes the viewport.
/// </summary>
public class CameraFOV : MonoBehaviour
{
    private float designTimeVerticalFieldOfView = 37f;  // 纵向视野，度为单位

    public int manualWidth = 1024;
    public int manualHeight = 768;
    public float fOffsetMinus = 0.133334f;  //偏差常量
    public float fOffsetPlus = 0.133334f;   //偏差常量

    private bool bSetup = false;
    private float hFOVInRads;   // 横向视野。弧度为单位
    void Start()
    {
        Setup(manualWidth, manualHeight, fOffsetMinus, fOffsetPlus);
    }

    /// <summary>
    /// Runs once. The camera's current fieldOfView becomes the design vertical FOV, so this must
    /// run before anything else changes it.
    /// </summary>
    public void Setup(int nWidth, int nHeight, float fOffsetMinus, float fOffsetPlus)
    {
        if (bSetup)
            return;

        bSetup = true;

        designTimeVerticalFieldOfView = GetComponent<Camera>().fieldOfView;
        Update();
    }

    int prevWidth, prevHeight, prevManualWidth, prevManualHeight;
    void Update()
    {
        bool recalc = false;
        // Recalculates only when the design size or the screen size changes.
        if (prevManualWidth != manualWidth || prevManualHeight != manualHeight)
        {
            prevManualWidth = manualWidth;
            prevManualHeight = manualHeight;
            recalc = true;
        }
        if (Screen.width != prevWidth || Screen.height != prevHeight)
        {
            prevWidth = Screen.width;
            prevHeight = Screen.height;
            recalc = true;
        }
        if (!recalc)
            return;

        float designRatio = (float)manualWidth / manualHeight; //原本长宽比
        float currentRatio = (float)Screen.width / Screen.height; //当前长宽比

        bool adjustFOV = false;
        // With 1024x768 and 0.133334 offsets, the design ratio 1.3333 has a band of 1.2 to 1.4667.
        float minimumRatio = designRatio - fOffsetMinus;
        float maximumRatio = designRatio + fOffsetPlus;

        // Between the design ratio and the maximum, the FOV is adjusted. Between the minimum and
        // the design ratio, it stays as designed and the sides are cropped.
        if (currentRatio < minimumRatio || (currentRatio > designRatio && currentRatio < maximumRatio))   // narrower design-time aspect ratios simply crop on wide screens,
            adjustFOV = true;

        //如果小屏幕按照原本长宽比进行缩放
        if (currentRatio < minimumRatio)
        {
            currentRatio = designRatio;
            float designScreenHeight = manualHeight * currentRatio;
            Rect newRect = new Rect();

            // compute height the new rectangle needs. Then 'undo' that after geting the normalized rectangle.
            float adjustedRectHeight = ((float)Screen.width * manualHeight / designScreenHeight) / Screen.height;
            newRect.Set(0, 0.5f - adjustedRectHeight * 0.5f, 1, adjustedRectHeight);
            GetComponent<Camera>().rect = newRect;
        }
        else if (currentRatio > maximumRatio)
        {
            currentRatio = designRatio;
            Rect newRect = new Rect();

            // compute width the new rectangle needs. Then 'undo' that after geting the normalized rectangle.
            float adjustedRectWidth = ((float)Screen.height * manualWidth / manualHeight / Screen.width);
            newRect.Set(0.5f - adjustedRectWidth * 0.5f, 0, adjustedRectWidth, 1);
            GetComponent<Camera>().rect = newRect;
        }
        else
        {
            // full-screen rect. might be cropping, might be distorting the aspect ratio
            GetComponent<Camera>().rect = Rect.MinMaxRect(0, 0, 1, 1);
        }

        // vertical FOV's do not adapt to aspect ratio, but rather 'maintain height'
        float v_FOV_in_rads = designTimeVerticalFieldOfView * ((float)System.Math.PI / 180);
        // A vertical FOV of 37° at ratio 1.3333 gives a horizontal FOV of about 48.1°.
        hFOVInRads = 2 * Mathf.Atan(Mathf.Tan(v_FOV_in_rads / 2) * designRatio);

        // cropped narrow aspect ratio. Change FOV while maintaining perfect horizontal FOV
        if (adjustFOV)
        { 
            // At ratio 1.4 the vertical FOV becomes about 35.4°. After letterboxing, currentRatio
            // equals the design ratio, so the design FOV returns.
            v_FOV_in_rads = 2 * Mathf.Atan(Mathf.Tan(hFOVInRads / 2) / currentRatio);	// NOTE: need to use currentRatio here, not designRatio!
            GetComponent<Camera>().fieldOfView = v_FOV_in_rads * Mathf.Rad2Deg;
        }
        else
        { 
            GetComponent<Camera>().fieldOfView = designTimeVerticalFieldOfView;	// return to design-time value
        }
    }
}
